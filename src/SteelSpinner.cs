/*
 * An enemy that drives forward and orbits the player, grinding on whatever player-layer collider
 * lies along its down axis. On a hit it damages a ColorArc at damageRate per second, orbits at
 * melee speed and shows sparks. The static countOnBase is shared by all instances and counts
 * spinners in contact. Update never calls base.Update, so it does the death check and colour
 * refresh itself.
 */
using UnityEngine;

public class SteelSpinner : Enemy
{
    [Header("Spinner Data")]
    public float meleeAngularSpeed;
    public float meleeAttackSpeed;
    public float distanceThreshold;
    public LayerMask playerLayer;
    public float damageRate;
    public float raycastDist;
    public ParticleSystem sparks;

    private bool hasHit = false;
    public static int countOnBase = 0;

    public override void Start()
    {
        base.Start();
    }

    protected override void Initialize()
    {
        base.Initialize();
    }

    protected override void Reset()
    {
        base.Reset();
    }

    public override void Update()
    {
        var distance = Vector2.Distance(transform.position, Common.playerController.transform.position);

        rb.AddRelativeForce(localPropulsingForce * Time.deltaTime);
        // Casts from its centre along -transform.up for raycastDist, against playerLayer only.
        RaycastHit2D hit = Physics2D.Raycast(transform.position, -transform.up, raycastDist, playerLayer);

        if (hit)
        {
            var arc = hit.collider.gameObject.GetComponent<ColorArc>();

            if (arc != null)
                arc.TakeDamage(damageRate * Time.deltaTime);

            transform.RotateAround(Common.playerController.transform.position,
                Vector3.forward,
                meleeAngularSpeed * Time.deltaTime
            );

            if (sparks.isStopped)
                sparks.Play();

            // With hasHit from last frame, the count rises on the first contact frame and drops on
            // the first frame without contact. Hits on frames 1 to 3 give +1 at frame 1 and -1 at
            // frame 4.
            if (!hasHit)
                countOnBase += 1;


        } else
        {
            if (sparks.isPlaying)
                sparks.Stop();

        }

        // Orbits at circlingAngularSpeed only beyond raycastDist + 1.5. With raycastDist 2, that
        // is past 3.5 units.
        if (distance > raycastDist + 1.5f)
        {
            transform.RotateAround(Common.playerController.transform.position,
                Vector3.forward,
                circlingAngularSpeed * Time.deltaTime
            );
        }
        if (!hit && hasHit)
            countOnBase -= 1;

        hasHit = hit ? true : false;

        transform.SmoothLookAt2D(Common.playerController.transform.position, angularSpeed, angleSubstract);
        
        // A health of zero or less calls Death(true) each frame until the object stops updating.
        if (health <= 0)
            Death(true);

        UpdateColor();
    }
}
