/*
 * A projectile that flies along its right axis and can home on and circle around the player. When
 * it hits anything other than its ignore object, it damages a player's ColorArc, emits impact
 * particles in its color and destroys itself. Start copies the sprite color to its particles and
 * emits one muzzle flash.
 */
using UnityEngine;

public class Bolt : MonoBehaviour
{
    public float velocity;
    public float angularSpeed;
    public float circlingAngularSpeed;
    public float damage;
    public float muzzleFlashScale;
    public ParticleSystem[] colorVFX;
    public bool delayParticleDie;

    [HideInInspector]
    public GameObject ignore;
    public Color color;
    protected Rigidbody2D rb;
    protected SpriteRenderer sr;

    protected virtual void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        sr = GetComponent<SpriteRenderer>();
        color = sr.color;
        foreach (ParticleSystem ps in colorVFX)
        {
            ps.ChangeColor(color);
        }
        rb.velocity = velocity * transform.right;
        // The result of Extensions.Draw decides whether this bolt's circling direction is
        // reversed.
        circlingAngularSpeed *= Extensions.Draw(0.5f) ? -1 : 1;
        var e = new ParticleSystem.EmitParams()
        {
            startSize = muzzleFlashScale * Common.muzzleFlashVFX.main.startSize.constant,
            position = transform.position,
            startColor = color
        };
        Common.muzzleFlashVFX.Emit(e, 1);
    }

    protected virtual void Update()
    {
        if (angularSpeed != 0)
        {
            // Turns toward the player and orbits around them, then re-aims the velocity along the
            // new facing so the motion follows the rotation.
            transform.SmoothLookAt2D(Common.playerController.transform.position, angularSpeed);
            transform.RotateAround(Common.playerController.transform.position, Vector3.forward, circlingAngularSpeed * Time.deltaTime);
            rb.velocity = velocity * transform.right;
        }
    }

    protected virtual void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject != ignore)
        {
            if (other.tag == "Player")
            {
                ColorArc col = other.gameObject.GetComponent<ColorArc>();
                col.TakeDamage(damage);
            }
            Common.SMGBoltDestroyVFX.ChangeColor(color);
            Common.SMGBoltDestroyVFX.EmitAt(3, transform.position);
            if (delayParticleDie)
            {
                foreach (ParticleSystem ps in colorVFX)
                {
                    // Detaching the trails lets them outlive the bolt for two seconds. Their scale
                    // is reset because they no longer inherit the parent's scale.
                    ps.transform.parent = null;
                    ps.transform.localScale = Vector3.one;
                    Destroy(ps.gameObject, 2);
                }
            }
            Destroy(gameObject);
        }
    }
}
