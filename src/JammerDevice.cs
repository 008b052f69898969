/*
 * A hazard that turns on one random glitch effect when initialized and turns it off on death. Each
 * frame it moves along its right axis at initialVelocity until it is within range of the player,
 * then stops, while orbiting the player and facing it.
 */
using UnityEngine;

public class JammerDevice : Hazard
{
    [Header ("JammerData")]
    public float range; //Stop zone from the player
    public float circlingAngularSpeed; //self-explanatory

    protected override void Initialize()
    {
        base.Initialize();
        Common.IFXManager.ActivateRandomGlitchFX();
    }

    public override void Update()
    {
        base.Update();

        //Navigation
        if (Vector2.Distance(transform.position, Common.playerController.transform.position) > range)
        {
            rb.velocity = (transform.right * initialVelocity);
        }
        else
        {
            rb.velocity = Vector2.zero;
        }

        //Circling around
        transform.RotateAround(Common.playerController.transform.position, Vector3.forward, circlingAngularSpeed * Time.deltaTime);
        transform.LookAt2D(Common.playerController.transform.position);
    }

    public override void Death(bool addScore = true)
    {
        base.Death(addScore);
        // Runs after base Death has already deactivated the object.
        Common.IFXManager.DeactivateRandomGlitchFX();
    }
}
