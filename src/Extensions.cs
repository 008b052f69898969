using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using XInputDotNetPure;

/// <summary>
/// Helpers shared by the scripts: gamepad button edges, colours, particles, sound, 2D aiming (each
/// turns the transform's right axis toward the target, less an offset in degrees), delayed
/// activation, random draws and time conversion.
/// </summary>
public static class Extensions
{
    public static bool HasInternet()
    {
        return Application.internetReachability != NetworkReachability.NotReachable;
    }

    public static bool isPressed(this ButtonState button)
    {
        return button == ButtonState.Pressed;
    }

    /// <summary>
    /// True on the frame the button goes down: pressed now, released in the older state.
    /// </summary>
    public static bool isPressedFirst(this ButtonState button, ButtonState oldButton)
    {
        return button == ButtonState.Pressed && oldButton == ButtonState.Released;
    }

    /// <summary>
    /// The nearest of up, down, left and right; zero for a stick at rest.
    /// </summary>
    public static Vector2 ClosestDirection(this Vector2 v)
    {
        if (v == Vector2.zero)
            return Vector2.zero;
        if (Mathf.Abs(v.x) > Mathf.Abs(v.y))
            return v.x > 0 ? Vector2.right : Vector2.left;
        return v.y > 0 ? Vector2.up : Vector2.down;
    }

    /// <summary>
    /// Sets the start colour, so only particles emitted from now on take it.
    /// </summary>
    public static void ChangeColor(this ParticleSystem ps, Color color)
    {
        var main = ps.main;
        main.startColor = color;
    }

    public static void ChangeColor(this Button button, Color color)
    {
        ColorBlock colors = button.colors;
        colors.normalColor = color;
        button.colors = colors;
    }

    public static void EmitAt(this ParticleSystem ps, int count, Vector3 position)
    {
        var emitParams = new ParticleSystem.EmitParams();
        emitParams.position = position;
        ps.Emit(emitParams, count);
    }

    /// <summary>
    /// Plays a one-shot at the given pitch; the source keeps that pitch afterwards.
    /// </summary>
    public static void PlayOneShot(this AudioSource source, AudioClip clip, float volumeScale, float pitch)
    {
        source.pitch = pitch;
        source.PlayOneShot(clip, volumeScale);
    }

    public static Color SetAlpha(this Color color, float alpha)
    {
        return new Color(color.r, color.g, color.b, alpha);
    }

    public static bool FastApproximately(this float a, float b, float threshold)
    {
        return Mathf.Abs(a - b) <= threshold;
    }

    /// <summary>
    /// The mouse position on the main camera's orthographic view, at z 0.
    /// </summary>
    public static Vector3 GetMouseWorldPos()
    {
        Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        return new Vector3(pos.x, pos.y, 0);
    }

    public static void LookAt2D(this Transform transform, Vector3 target, float offset = 0)
    {
        transform.rotation = RotationToward(target - transform.position, offset);
    }

    public static void LookAtDir2D(this Transform transform, Vector3 direction, float offset = 0)
    {
        transform.rotation = RotationToward(direction, offset);
    }

    /// <summary>
    /// Eases the rotation toward the target by speed times deltaTime of the remaining angle.
    /// </summary>
    public static void SmoothLookAt2D(this Transform transform, Vector3 target, float speed, float offset = 0)
    {
        transform.rotation = Quaternion.Lerp(transform.rotation, RotationToward(target - transform.position, offset), speed * Time.deltaTime);
    }

    /// <summary>
    /// Turns toward the target by at most speed degrees per second.
    /// </summary>
    public static void HardLookAt2D(this Transform transform, Vector3 target, float speed, float offset = 0)
    {
        transform.HardLookAtDir2D(target - transform.position, speed, offset);
    }

    public static void HardLookAtDir2D(this Transform transform, Vector3 direction, float speed, float offset = 0)
    {
        transform.rotation = Quaternion.RotateTowards(transform.rotation, RotationToward(direction, offset), speed * Time.deltaTime);
    }

    static Quaternion RotationToward(Vector3 direction, float offset)
    {
        return Quaternion.Euler(0, 0, Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg - offset);
    }

    /// <summary>
    /// Sets the behaviour's object active or inactive after delay seconds, scaled unless
    /// unscaledTime; a coroutine of the behaviour, so it is dropped if the object turns off first.
    /// </summary>
    public static void SetActiveDelayed(this MonoBehaviour behaviour, float delay, bool active = false, bool unscaledTime = false)
    {
        behaviour.StartCoroutine(SetActiveAfter(behaviour.gameObject, delay, active, unscaledTime));
    }

    static IEnumerator SetActiveAfter(GameObject gameObject, float delay, bool active, bool unscaledTime)
    {
        if (unscaledTime)
            yield return new WaitForSecondsRealtime(delay);
        else
            yield return new WaitForSeconds(delay);
        gameObject.SetActive(active);
    }

    public static T RandomElementInArray<T>(this T[] array)
    {
        return array[UnityEngine.Random.Range(0, array.Length)];
    }

    /// <summary>
    /// True with the given probability, from 0 (never) to 1.
    /// </summary>
    public static bool Draw(float probability)
    {
        return UnityEngine.Random.value < probability;
    }

    /// <summary>
    /// The world area the orthographic camera shows, at the screen's aspect ratio.
    /// </summary>
    public static Bounds OrthographicBounds(Camera camera)
    {
        float height = camera.orthographicSize * 2;
        float width = height * Screen.width / Screen.height;
        return new Bounds(camera.transform.position, new Vector3(width, height, 0));
    }

    /// <summary>
    /// Seconds since 1970-01-01 UTC as a UTC date.
    /// </summary>
    public static DateTime FromUnixTime(this uint unixTime)
    {
        return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(unixTime);
    }
}
