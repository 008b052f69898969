/*
 * Lets the second player aim and fire missiles in coop: a cursor, moved by pad two's left stick or
 * by the mouse when there is no second pad, sets each missile's target. The base turns to face the
 * current color key. Fired missiles take that color, or its complement while the player is
 * confused, and their damage scales with the matching arc's health. It also counts key changes and
 * can heal the arcs around its color.
 */
using UnityEngine;
using XInputDotNetPure;

public class MissileBaseController : MonoBehaviour
{

    public Transform missileBase;
    public float angularSpeed;
    public float cursorSensitivity;
    public float fireRate;
    public float missileDamage;

    public Transform[] spawns;

    public Spawner missileSpawner;

    public SpriteRenderer[] colorSprites;

    [Header("VFX")]
    public ParticleSystem[] explosionSpawnVFX;
    public ParticleSystem[] colorVFX;

    public GameObject cursor;

    public float key;
    public int colorIndex;

    public Color color;

    [HideInInspector]
    public int colorChangesCount;
    float oldKey;

    Timer fireRateTimer;

    int spawnIndex;

    /// <summary>
    /// Null when Common finds no second controller, which switches input to the mouse.
    /// </summary>
    GamePadState? gamePadState;
    GamePadState? oldGamePadState;

    void Start()
    {
        cursor.SetActive(Common.settings && Common.settings.isCoop);

        // Outside coop, or with no settings, the whole object disables itself.
        transform.gameObject.SetActive(Common.settings && Common.settings.isCoop);
        
        if(Common.settings && Common.settings.isCoop)
        {
            Invoke("ShowCoopTip", 8f);
        }

        // The interval is 1/fireRate seconds; a fireRate of 4 gives one missile every 0.25 s.
        fireRateTimer = new Timer(1f / fireRate,false,true,false);
    }

    void Update()
    {
        Common.PassCorrController(2, out gamePadState);
        Common.PassCorrOldController(2, out oldGamePadState);


        // Color indices are 1-based and 36 degrees apart, so index 1 faces 0 degrees and index 3
        // faces 72; ten indices fill a full turn.
        float targetRotation = (ColorManager.KeyToColorIndex(key) - 1) * 36f;

        //missile launch base logic
        if(!Common.gameManager.isPaused && !Common.playerController.isDead)
        {

            fireRateTimer.Update();

            // angularSpeed is in degrees per frame, not per second.
            missileBase.localRotation = Quaternion.RotateTowards(missileBase.localRotation, Quaternion.Euler(0, 0, -targetRotation), angularSpeed);

            if (gamePadState != null)
            {
                Vector2 input = new Vector2(gamePadState.Value.ThumbSticks.Left.X, gamePadState.Value.ThumbSticks.Left.Y);
                cursor.transform.position += (Vector3)input * cursorSensitivity * Time.deltaTime;

                // Sets the cursor to the bounds of the camera
                {
                    // Clamped to the main camera's orthographic view so the cursor cannot leave
                    // the screen.
                    Vector2 newPos = cursor.transform.position;
                    Bounds b = Extensions.OrthographicBounds(Camera.main);
                    newPos.x = Mathf.Clamp(newPos.x, b.min.x, b.max.x);
                    newPos.y = Mathf.Clamp(newPos.y, b.min.y, b.max.y);
                    cursor.transform.position = newPos;
                }

                if (fireRateTimer.isFinished)
                {
                    // Holding A keeps firing at the timer's rate.
                    if (gamePadState.Value.Buttons.A.isPressed())
                    {
                        fireRateTimer.Reset();
                        FireMissile();
                    }
                }
            }
            else
            {
                cursor.transform.position = Extensions.GetMouseWorldPos();

                if (fireRateTimer.isFinished && Input.GetMouseButton(0))
                {
                    fireRateTimer.Reset();
                    FireMissile();
                }
            }
            UpdateColors();
        }
    }

    void LateUpdate()
    {
        // Compared after all Updates, so a key change from any script this frame counts once.
        if(oldKey != key)
        {
            colorChangesCount++;
        }
        oldKey = key;
    }

    void FireMissile()
    {
        // Spawn points are used in turn, wrapping to the first after the last.
        Missile m = missileSpawner.SpawnAt(spawns[spawnIndex].position, spawns[spawnIndex].rotation.eulerAngles.z).GetComponent<Missile>();

        if (Common.playerController.isConfused)
        {
            float compKey;
            Color compColor = ColorManager.GetComplementaryColor(key, out compKey);
            m.Colorize(compColor, compKey);
        }
        else
        {
            m.Colorize(color, key);
        }

        // The target is the cursor position at launch; the missile does not follow later cursor
        // moves.
        m.target = cursor.transform.position;
        // Example: missileDamage 10, arc health 0.5 and exponent 2 give 10 × 0.25 = 2.5.
        m.damage = missileDamage * Mathf.Pow(Common.playerController.arcs[colorIndex - 1].healthPurcent,Common.playerController.arcHealthDamageExponent);

        explosionSpawnVFX[spawnIndex].Emit(20);

        spawnIndex++;

        if (spawnIndex >= spawns.Length)
            spawnIndex = 0;
    }

    void UpdateColors()
    {
        foreach (var item in colorSprites)
            item.color = color;
        foreach (var item in colorVFX)
            item.ChangeColor(color);
    }

    public void ChangeKey(float newKey)
    {
        key = newKey;
        colorIndex = ColorManager.KeyToColorIndex(key);
        // The color is read from the arc sprite that matches the new 1-based index.
        color = Common.playerController.arcs[colorIndex - 1].sr.color;
    }

    /// <summary>
    /// Heals this color's arc and its two neighbours, each by (1 − ratio)² × healRate × deltaTime,
    /// so a ratio of 0 heals fully and a ratio of 1 not at all.
    /// </summary>
    public void HealNearArcs(float healRate, float key)
    {
        Common.playerController.arcs[colorIndex - 1].HealDamage(Mathf.Pow(1 - ColorManager.ComplementarityRatio(this.key, key), 2) * healRate * Time.deltaTime);

        int nextIndex = colorIndex + 1;
        if (nextIndex > Common.playerController.arcs.Length)
            nextIndex = 1;
        Common.playerController.arcs[nextIndex - 1].HealDamage(Mathf.Pow(1 - ColorManager.ComplementarityRatio(ColorManager.ColorIndexToKey(nextIndex - 1), key), 2) * healRate * Time.deltaTime);

        int prevIndex = colorIndex - 1;
        // Index 1 wraps back to 10.
        if (prevIndex <= 0)
            prevIndex = 10;
        Common.playerController.arcs[prevIndex - 1].HealDamage(Mathf.Pow(1 - ColorManager.ComplementarityRatio(ColorManager.ColorIndexToKey(prevIndex - 1), key), 2) * healRate * Time.deltaTime);

        Common.playerController.healParticles.Play();
    }

    void ShowCoopTip()
    {
        Common.tipManager.QueueTip("P2 can launch powerful Missiles ! Try to predict the next hazard position and fire with your cursor using the opposite color", 7f);
        Common.tipManager.QueueTip("Work together and try to sync your color swaps !", 5f);
    }
}
