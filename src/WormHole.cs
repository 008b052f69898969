/*
 * Boss hazard that circles the player and warps global game speed. While farther than minDistance
 * it moves along its facing direction; inside that distance it stops. While alive and the game is
 * running, it grows steadily and oscillates Time.timeScale between minTimeScale and maxTimeScale.
 * After Death it shrinks toward zero while easing timeScale back to 1. OnDisable forces timeScale
 * to 1, so the slowdown cannot outlive the object.
 */
using UnityEngine;

public class WormHole : Hazard {

    [Header ("WormHoleData")]
    public float minDistance;
    public float timeScaleAccel;
    public float maxTimeScale;
    public float minTimeScale;
    public float circlingAngularSpeed;
    public float growingRate;
    public float minimizingRate;
    public SpriteRenderer distorsion;
    public ParticleSystem[] spears;
    Vector3 initialLocalScale;
    /// <summary>
    /// Growth multiplier on initialLocalScale; Reset returns it to 1.
    /// </summary>
    float factor = 1f;
    public override bool HasColor{
        get{
            return false;
        }
    }
    protected override void Initialize ()
    {
        // Aims at the player's position, optionally jittered on each axis, then normalizes so
        // initialVelocity alone sets the speed.
        var vel = (Vector2)(Common.playerController.transform.position - transform.position);
        if(isRandomized){
            vel += Vector2.right * randVelRange.RandomNumberInRange() + Vector2.up * randVelRange.RandomNumberInRange();
        }
        rb.velocity = initialVelocity * vel.normalized;
        foreach (ParticleSystem spear in spears){
            spear.Play();
        }
        initialHealth = health;
        // Captured here as the baseline for both growth and Reset.
        initialLocalScale = transform.localScale;
        isDead = false;
    }
    protected override void Reset(){
        health = initialHealth;
        rb.velocity = Vector2.zero;
        rb.angularVelocity = 0;
        transform.localScale = initialLocalScale;
        factor = 1f;
    }
    void OnDisable () {
        Time.timeScale = 1f;
    }
    protected override void UpdateColor ()
    {
    }

    public override void Update(){
        base.Update();
        if(Vector2.Distance(transform.position, Common.playerController.transform.position) > minDistance){
            // transform.right has unit length, so this overrides the initial velocity with a fixed
            // speed of 1 unit per second.
            rb.velocity = transform.right;
        }
        else{
            rb.velocity = Vector2.zero;
        }
        transform.RotateAround(Common.playerController.transform.position, Vector3.forward, circlingAngularSpeed * Time.deltaTime);
        transform.LookAt2D(Common.playerController.transform.position);
        if(!Common.gameManager.gameOver && !Common.gameManager.isPaused){
            if(isDead){
                // Because t is deltaTime/minimizingRate, a larger minimizingRate makes the shrink
                // slower.
                transform.localScale = Vector3.Lerp(transform.localScale, Vector3.zero, Time.deltaTime / minimizingRate);
                Time.timeScale = Mathf.Lerp(Time.timeScale, 1f, Time.deltaTime);
            }
            else if(!Common.gameManager.isPaused){
                // Uses unscaled time so the timeScale oscillation below does not change the growth
                // speed.
                factor += growingRate * Time.unscaledDeltaTime;
                transform.localScale = initialLocalScale * factor;
                // Example: with min 0.5 and max 1.5, PingPong over a range of 1 sweeps timeScale
                // from 0.5 to 1.5 and back, once every 2/timeScaleAccel unscaled seconds.
                Time.timeScale = Mathf.PingPong(Time.unscaledTime * timeScaleAccel, maxTimeScale - minTimeScale) + minTimeScale;
            }
        }

    }

    public override void Death(bool addScore = true){
        isDead = true;
        Common.genericHazardDeathVFX.ChangeColor(color);
        Common.genericHazardDeathVFX.EmitAt(26, transform.position);
        if(addScore)
            Common.scoreManager.AddScore(points);
        this.SetActiveDelayed(1f/minimizingRate);//no pooling for boss
        // Stop halts new emission, and particles already emitted are left to finish.
        foreach (ParticleSystem spear in spears){
            spear.Stop();
        }
    }

}
