/*
 * A hazard that starts heading toward the player, then circles the player each frame while
 * spinning. It is pulled back toward the player whenever it drifts beyond minDistance. Initialize
 * aims it, starts the spear particles, saves health and scale for Reset, and schedules TimedDeath
 * after lifeTime. Death, reached through damage or that timer, cancels the timer and plays the
 * shared death effect. It also sets isDead, so Update shrinks the hazard and eases Time.timeScale
 * back to 1 until the object is deactivated 1/minimizingRate seconds later.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Handles the supernova behaviour
/// </summary>
public class Supernova : Hazard
{
    [Header("SupernovaData")]
    public float pepertualTorque;
    public float lifeTime;
    public float minDistance;
    public float circlingAngularSpeed;
    public float minimizingRate;
    public SpriteRenderer distorsion;
    public ParticleSystem[] spears;
    public ParticleSystem distorsionExplosion;
    public static bool hasPlayerDodged;
    private Vector3 initialLocalScale;
    private float lastTimeScale;

    public override bool HasColor
    {
        get
        {
            return false;
        }
    }

    protected override void Initialize()
    {
        Vector2 direction = (Common.playerController.transform.position - transform.position);

        if (isRandomized)
        {
            // Independent random offsets on x and y are added before normalizing, so randomization
            // changes only the launch direction, not its speed.
            direction += Vector2.right * randVelRange.RandomNumberInRange() + Vector2.up * randVelRange.RandomNumberInRange();
        }

        rb.velocity = initialVelocity * direction.normalized;

        foreach (ParticleSystem s in spears)
        {
            s.Play();
        }

        initialHealth = health;

        initialLocalScale = transform.localScale;

        isDead = false;

        transform.rotation = Quaternion.Euler(0, 0, Random.Range(0f, 360f));

        // The method is scheduled by name, and Death cancels it by the same name, so a hazard
        // killed early does not die a second time.
        Invoke("TimedDeath", lifeTime);
    }

    /// <summary>
    /// Resets the current object to prepare for another use
    /// </summary>
    protected override void Reset()
    {
        // Restores the health and scale saved in Initialize and stops all motion so a reused
        // object starts from rest.
        health = initialHealth;

        rb.velocity = Vector2.zero;
        rb.angularVelocity = 0;

        transform.localScale = initialLocalScale;
    }

    private void OnDisable()
    {
        // Forces normal game speed whenever the object is deactivated, so a slowed Time.timeScale
        // is not left behind if it is disabled mid-recovery.
        Time.timeScale = 1;
    }

    protected override void UpdateColor()
    {
    }

    public override void Update()
    {
        base.Update();

        // Moves the position around the player on the z axis by circlingAngularSpeed degrees per
        // second, independent of the rigidbody velocity.
        transform.RotateAround(Common.playerController.transform.position, Vector3.forward, circlingAngularSpeed * Time.deltaTime);

        rb.AddTorque(pepertualTorque * Time.deltaTime);

        if(isDead)
        {
            // Each frame the scale closes deltaTime/minimizingRate of its remaining gap to zero;
            // at 60 fps with minimizingRate 0.5 that is about 3.3% per frame.
            transform.localScale = Vector3.Lerp(transform.localScale, Vector3.zero, Time.deltaTime / minimizingRate);
            // Moves timeScale a deltaTime fraction of the way back to 1 on each frame of the dying
            // phase.
            Time.timeScale = Mathf.Lerp(Time.timeScale, 1, Time.deltaTime);
        }
    }

    private void LateUpdate()
    {
        if (Vector2.Distance(transform.position, Common.playerController.transform.position) > minDistance)
        {
            // Sets a unit-length velocity pointing at the player, replacing whatever velocity
            // Initialize gave it.
            rb.velocity = -(transform.position - Common.playerController.transform.position).normalized;
        }
        else
        {
            rb.velocity = Vector2.zero;
        }
    }

    public override void Death(bool addScore = true)
    {
        isDead = true;
        CancelInvoke("TimedDeath");

        Extensions.ChangeColor(Common.genericHazardDeathVFX, color);
        // Recolours the shared death effect with this hazard's colour, then emits 26 particles at
        // its position.
        Extensions.EmitAt(Common.genericHazardDeathVFX, 26, transform.position);

        if (addScore)
        {
            Common.scoreManager.AddScore(points);
        }

        // Uses the same time constant as the shrink in Update; minimizingRate 0.5 gives a 2-second
        // delay before deactivation.
        this.SetActiveDelayed(1 / minimizingRate, false, false);

        foreach (ParticleSystem s in spears)
        {
            s.Stop();
        }
    }

    private void TimedDeath()
    {
        // A death caused by lifeTime running out awards no score.
        Death(false);
    }
}
