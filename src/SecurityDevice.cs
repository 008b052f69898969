/*
 * Runs a hazard that takes its colour from a set of poles, approaches the player until the poles
 * are gone, and orbits the player the whole time. Initialize turns each pole on and builds a
 * gradient from their colours. UpdateColor samples that gradient. Update steers and rotates, then
 * latches hasNoPoleLeft once every pole is inactive, which reverses the movement from the next
 * frame.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SecurityDevice : Hazard
{
    public float time;
    public float distance;
    public ColorPole[] poles;

    private Timer timer;
    private Gradient gradient;
    public float circlingAngularSpeed;
    private bool hasNoPoleLeft;

    protected override void Initialize()
    {

        gradient = new Gradient();
        List<GradientColorKey> colorKeys = new List<GradientColorKey>();
        float index = 0;

        foreach(ColorPole cp in poles)
        {
            index += 1;
            cp.gameObject.SetActive(true);
            cp.Start();
            // Key times run index / poles.Length with index counted from 1, so four poles give
            // keys at 0.25, 0.5, 0.75 and 1.0.
            colorKeys.Add(new GradientColorKey(cp.color, index / poles.Length));
        }
        
        // Only the colour keys are replaced. The alpha keys the gradient already holds are passed
        // back unchanged.
        gradient.SetKeys(colorKeys.ToArray(), gradient.alphaKeys);

        base.Initialize();
    }

    protected override void UpdateColor()
    {
        // PingPong on Time.time goes 0 to 1 and back, so the colour sweeps the gradient once every
        // two seconds.
        color = gradient.Evaluate(Mathf.PingPong(Time.time, 1));
        
        base.UpdateColor();
    }

    public override void Update()
    {
        base.Update();

        if (!hasNoPoleLeft)
        {
            // The normalized direction gives unit speed. Closer than distance the device stops,
            // but the orbit below still moves it.
            if (Vector2.Distance(transform.position, Common.playerController.transform.position) > distance)
                rb.velocity = (Common.playerController.transform.position - transform.position).normalized;
            else
                rb.velocity = Vector2.zero;
        }
        else
            rb.velocity = -(Common.playerController.transform.position - transform.position).normalized;

        transform.RotateAround(Common.playerController.transform.position,
            Vector3.forward,
            circlingAngularSpeed * Time.deltaTime
        );
        if (!poles.Any(cp => cp.gameObject.activeSelf))
            hasNoPoleLeft = true;
    }
}
