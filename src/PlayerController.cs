/*
 * Drives the player's ring of colored arcs and its laser. Each Update reads gamepad state through
 * Common and turns colorBase toward the stick or the mouse. While fire is held, it raycasts along
 * the aim and damages or pushes what it hits, with damage weighted by the firing arc's health and
 * by color complementarity. A lens on the beam path can override the laser color through ChangeKey
 * and swappedColor. Health is the sum of arc healths: at zero, Death runs once and GameOver
 * follows after a delay. LateUpdate counts key changes.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using XInputDotNetPure;

public class PlayerController : MonoBehaviour
{
    [Header("Base and colors")]
    public Transform colorBase;
    public float arcHealth;
    public Transform healthBar;
    public float baseAngularSpeed;
    public float controllerBaseAngularSpeed;
    public float controllerSlowBaseAngularSpeed;
    public float arcAngle; // 360 / 10
    public ColorArc[] arcs;
    public ParticleSystem corePulseVFX;
    public ParticleSystem corePixelsVFX;
    public ParticleSystem healParticles;
    public ParticleSystem confuseVFX;
    public GameObject coreCover;
    public Material coreStripes;
    public Animator deathAnimation;
    public float timeBeforeGameOver;

	[Header("Laser")]
    public float damageRate;
    public float laserForce;
    public float spinnerForceMultiplier;
    public float maxLaserDistance;
    public float arcHealthDamageExponent;
    public LineRenderer laserLR;
    public LineRenderer lenNormalLaserLR;
    public ParticleSystem laserBeam;
    public SpriteRenderer pointer;
    public LayerMask lenLayer;
    public float lenFracMultiplier;
    public Image DPSBar;

    public GameObject cursor;
	
	[HideInInspector]
    public float totalHealthPurcent;
    /// <summary>
    /// The current color key. colorIndex is derived from it and is 1-based, hence the colorIndex -
    /// 1 array indexing throughout.
    /// </summary>
    public float key;
    public int colorIndex;
    public Color color;
    [HideInInspector]
    public int colorChangesCount;
    [HideInInspector]
    public bool isDead;
    [HideInInspector]
    public bool isConfused;
    public float confuseAngle;
    public float confuseAngularSpeedMultiplier;

    public bool simulateDeath;

    /// <summary>
    /// Sampled every half second by CollectAccuracy with the current DPS ratio.
    /// </summary>
    public ProgressiveAverage accuracy;
	
    private bool hasTriggeredDeath;
    private bool isShooting = false;
    private float currentDPSRatio;
    private float healthRatio;
    private float initialTotalHealth;
    private Gradient coreCoverGradient;
    /// <summary>
    /// True while the beam passes through a lens. swappedKey is that lens's approximated key, and
    /// it replaces key in the damage calculations.
    /// </summary>
    private bool swappedColor = false;
    private float swappedKey;
    /// <summary>
    /// Last frame's key, compared in LateUpdate.
    /// </summary>
    private float oldKey;
    private GamePadState? gamePadState;
    private GamePadState? oldGamePadState;

    private void Start()
    {
        Cursor.visible = false;
        coreCoverGradient = coreCover.GetComponent<SpriteGradient>().gradient;
        // Sets the starting color while swappedColor is still false, so the color comes from the
        // arc's sprite.
        ChangeKey(0);
        totalHealthPurcent = 1;

        // The module accessor writes through to the particle system, so setting collidesWith on
        // the local copy still takes effect.
        var ps = laserBeam.collision;
        ps.collidesWith = Common.enemyLayers;

        StartCoroutine(CollectAccuracy());

        foreach (var arc in arcs)
        {
            arc.initialHealth = arc.health = arcHealth;
        }
        // Total health is counted as ten times the first arc's starting health; with arcHealth 100
        // that is 1000.
        initialTotalHealth = 10 * arcs[0].health;
        
        if (Common.settings && Common.settings.p1UsesGP)
        {
            cursor.SetActive(false);
        }
    }

    private IEnumerator CollectAccuracy()
    {
        // Stops sampling once the player is dead or the game is over.
        while (!isDead && !Common.gameManager.gameOver)
        {
            yield return new WaitForSeconds(0.5f);
            // Ratios of exactly 0.5 are skipped; 0.5 is the fixed ratio given to colorless hazards
            // and damageable projectiles, so those hits do not count toward accuracy.
            if (currentDPSRatio > 0 && currentDPSRatio != 0.5f) accuracy.Add(currentDPSRatio);
        }
        yield break;
    }

    private void Update()
    {
        // Aim offset through the selected arc: arcAngle * (3 - colorIndex). Example: with arcAngle
        // 36, colorIndex 1 gives 72 degrees and colorIndex 3 gives 0.
        float offsetAngle = arcAngle * (2 + 1 - ColorManager.KeyToColorIndex(key));

        // A null state selects mouse aiming and mouse firing below.
        Common.PassCorrController(1, out gamePadState);
        Common.PassCorrOldController(1, out oldGamePadState);

        // Confusion shifts the aim by confuseAngle; the speed multiplier only affects mouse
        // turning.
        if(isConfused)
        {
            offsetAngle -= confuseAngle;
            if (confuseVFX.isStopped) confuseVFX.Play();
        }
        else if (confuseVFX.isPlaying) confuseVFX.Stop();

		// Keyboard and mouse movement
		if (!Common.gameManager.isPaused)
		{
		    // Both sticks can act in the same frame; the slower right-stick turn is applied after
		    // the left one.
		    if (gamePadState != null)
		    {
		        Vector2 dir;

		        // Handle the joysticks movements
		        // Left joystick -> move rapidly
		        dir = new Vector2(gamePadState.Value.ThumbSticks.Left.X, gamePadState.Value.ThumbSticks.Left.Y);
		        if (dir != Vector2.zero) colorBase.HardLookAtDir2D(dir, controllerBaseAngularSpeed, offsetAngle);

		        // Right joystick -> move slowly
		        dir = new Vector2(gamePadState.Value.ThumbSticks.Right.X, gamePadState.Value.ThumbSticks.Right.Y);
		        if (dir != Vector2.zero) colorBase.HardLookAtDir2D(dir, controllerSlowBaseAngularSpeed, offsetAngle);
		    }
		    else colorBase.HardLookAt2D(Extensions.GetMouseWorldPos(), baseAngularSpeed * (isConfused ? confuseAngularSpeedMultiplier : 1), offsetAngle);
		}

        // The cursor tracks the mouse even in gamepad mode, where Start has hidden it.
        cursor.transform.position = Extensions.GetMouseWorldPos();
        pointer.transform.parent.LookAtDir2D(Quaternion.Euler(0, 0, offsetAngle) * colorBase.right);

        if (!Common.gameManager.isPaused)
        {
            // Once death has triggered, firing is blocked. The mouse button only counts when no
            // gamepad state is present.
            if (!hasTriggeredDeath && ((Input.GetMouseButton(0) && gamePadState == null) || (gamePadState != null && gamePadState.Value.Buttons.A.isPressed())))
            {
                // Player is shooting
                if (!isShooting)
                {
                    laserLR.enabled = true;
                    laserBeam.Play();
                }
                // Default endpoint at twice maxLaserDistance for a miss; a hit shortens it further
                // down.
                laserLR.SetPosition(1, maxLaserDistance * 2 * (Quaternion.Euler(0, 0, offsetAngle) * colorBase.right));
                RaycastHit2D hit = Physics2D.Raycast(transform.position, Quaternion.Euler(0, 0, offsetAngle) * colorBase.right, maxLaserDistance, Common.enemyLayers);
                // Stays infinite on a miss, so the lens raycast below is then unbounded.
                float hitDist = float.PositiveInfinity;
                if (hit)
                {
                    hitDist = hit.distance;

                    // Weight is the firing arc's health fraction raised to
                    // arcHealthDamageExponent, for example 0.5 with an exponent of 2 gives 0.25.
                    // Through a lens, the arc is picked from UIColorSelector.computedKey instead.
                    healthRatio = Mathf.Pow((swappedColor ? arcs[ColorManager.KeyToColorIndex(UIColorSelector.computedKey) - 1].healthPurcent : arcs[colorIndex - 1].healthPurcent), arcHealthDamageExponent);
                    // Damage for this frame only, hence Time.deltaTime.
                    float DPS = damageRate * healthRatio * Time.deltaTime;
                    int currentHitLayer = hit.collider.gameObject.layer;

                    // Hazard
                    if (currentHitLayer == LayerMask.NameToLayer("Hazard") || currentHitLayer == LayerMask.NameToLayer("BlackHole") || currentHitLayer == LayerMask.NameToLayer("NonBlockingHazard"))
                    {
                        var haz = hit.collider.gameObject.GetComponent<Hazard>();

                        // Non-metallic hazards take damage scaled by complementarity; colorless
                        // ones take a fixed half.
                        if (!haz.isMetallic)
                        {
                            if (haz.HasColor)
                            {
                                currentDPSRatio = ColorManager.ComplementarityRatio((swappedColor ? swappedKey : key), haz.colorKey);
                                haz.TakeDamage(DPS * currentDPSRatio);
                            }
                            else
                            {
                                currentDPSRatio = 0.5f;
                                haz.TakeDamage(DPS * currentDPSRatio);
                            }
                        }
                        else
                        {
                            currentDPSRatio = 0;
                            // Metallic hazards are pushed, except a Crystal: it takes the laser
                            // color and stops being metallic, so later frames damage it.
                            if(!haz.name.Contains("Crystal")) haz.rb.AddForceAtPosition(laserBeam.transform.up * laserForce * Time.deltaTime, hit.point);
                            else
                            {
                                haz.Colorize(color, swappedColor ? swappedKey : key);
                                haz.isMetallic = false;
                            }
                        }

                        // A Supernova sets the reported ratio to 0 after any damage above, and
                        // gets 2% of the laser force as a push.
                        if (haz.name.Contains("Supernova"))
                        {
                            currentDPSRatio = 0;
                            haz.rb.AddForceAtPosition(laserBeam.transform.up * laserForce * Time.deltaTime * 0.02f, hit.point);
                        }
                    }
                    // Enemy
                    else if (currentHitLayer == LayerMask.NameToLayer("Enemy"))
                    {
                        var enemy = hit.collider.gameObject.GetComponent<Enemy>();
                        currentDPSRatio = ColorManager.ComplementarityRatio((swappedColor ? swappedKey : key), enemy.colorKey);
                        enemy.TakeDamage(DPS * currentDPSRatio);
                    }
                    else if (currentHitLayer == LayerMask.NameToLayer("EnemyShield"))
                    {
                        var shield = hit.collider.gameObject.GetComponent<EnemyShield>();
                        // Shields use the squared ratio, so a ratio of 0.5 becomes 0.25.
                        currentDPSRatio = Mathf.Pow(ColorManager.ComplementarityRatio((swappedColor ? swappedKey : key), shield.colorKey), 2);
                        shield.TakeDamage(DPS * currentDPSRatio);
                    }
				    // Heal source
				    else if(currentHitLayer == LayerMask.NameToLayer("Heal"))
				    {
                        var healSource = hit.collider.gameObject.GetComponent<HealSource>();
                        // DropHealth is called on every frame the beam stays on the source.
                        healSource.DropHealth();
                    }
                    else if (currentHitLayer == LayerMask.NameToLayer("EnemyDamageableProjectile"))
                    {
                        var rp = hit.collider.gameObject.GetComponent<IDamageable>();
                        currentDPSRatio = 0.5f;
                        rp.TakeDamage(DPS * currentDPSRatio);
                    }
                    // Metal
                    else if (currentHitLayer == LayerMask.NameToLayer("Metal"))
                    {
                        // The force goes to the parent's Rigidbody2D, along that body's own up
                        // axis.
                        var rb = hit.collider.transform.parent.gameObject.GetComponent<Rigidbody2D>();
                        rb.AddRelativeForce(Vector2.up * laserForce * spinnerForceMultiplier * Time.deltaTime);

                        currentDPSRatio = 0;
                    }

                    // Hit
                    laserLR.SetPosition(1, hit.distance * (Quaternion.Euler(0, 0, offsetAngle) * colorBase.right));

                }
                else
                {
                    currentDPSRatio = 0;
                }

                // Width eases toward 0.15 + 0.23 * ratio * healthRatio, so full ratio and full
                // health target 0.38 and a miss targets 0.15.
                float lerpedWidth = Mathf.Lerp(laserLR.widthMultiplier, currentDPSRatio * healthRatio * 0.23f + 0.15f, Time.deltaTime * 10);

                lenNormalLaserLR.widthMultiplier = laserLR.widthMultiplier = lerpedWidth;

                // Setup the len color switching lasers
                var lenHits = Physics2D.RaycastAll(transform.position, Quaternion.Euler(0, 0, offsetAngle) * colorBase.right, hitDist, lenLayer).OrderByDescending(r => r.distance).ToArray();
                if (lenHits.Length > 0)
                {
                    // Find len, color the laser like this len and set it accordingly to the pointed len
                    var pole = lenHits[0].collider.transform.parent.GetComponent<ColorPole>();

                    // ChangeKey runs before swappedColor is set, so on the first frame through a
                    // lens it still uses the unswapped color branch.
                    ChangeKey(ColorManager.ApproximateKey(pole.colorKey));
				    swappedColor = true;
                    swappedKey = ColorManager.ApproximateKey(pole.colorKey);

                    lenNormalLaserLR.enabled = true;
                    lenNormalLaserLR.SetPosition(1, lenHits[0].distance * (Quaternion.Euler(0, 0, offsetAngle) * colorBase.right));
                }
                else
                {
                    swappedColor = false;
                    lenNormalLaserLR.enabled = false;
                }

                // Always display laser start effect
                laserBeam.transform.LookAtDir2D(Quaternion.Euler(0, 0, offsetAngle - 90) * colorBase.right);
                laserBeam.ChangeColor(color);

                isShooting = true;
            }
            else if (isShooting)
            {
                // Player just stopped shooting
                laserLR.enabled = false;
                laserBeam.Stop();
                lenNormalLaserLR.enabled = false;
                isShooting = false;
                currentDPSRatio = 0;
            }
        }
		
		// Computing health , death
		float h = 0;
        foreach(var a in arcs) h += a.health;
        totalHealthPurcent = h / initialTotalHealth;
        // simulateDeath forces the death path whatever the health.
        if(totalHealthPurcent <= 0 || simulateDeath)
		{
			if (!hasTriggeredDeath)
            {
                hasTriggeredDeath = true;
				Death();
                // Invoked by name after the delay; GameOver sets isDead, which also ends
                // CollectAccuracy.
                Invoke("GameOver", timeBeforeGameOver);
            }
        }

        // The bar eases toward ratio * health weight at six times deltaTime per frame.
        DPSBar.fillAmount = Mathf.Lerp(DPSBar.fillAmount, (currentDPSRatio * healthRatio), Time.deltaTime * 6);
    }

    private void LateUpdate()
    {
        // Runs after every Update, so all key changes made during a frame count as one change.
        if(oldKey != key) {
            colorChangesCount++;
        }

        oldKey = key;
    }

    public void ChangeKey(float newKey)
    {
        key = newKey;
        colorIndex = ColorManager.KeyToColorIndex(key);
        // Without a lens, the color comes straight from the arc sprite. With a lens, it blends the
        // gray of the computedKey arc, clamped to 0..9, toward the current arc's initial color by
        // that arc's health fraction.
        if (!swappedColor)
            color = arcs[colorIndex - 1].sr.color;
        else
        {
            int computedIndex = Mathf.Clamp(ColorManager.KeyToColorIndex(UIColorSelector.computedKey) - 1, 0, 9);
            color = Color.Lerp(arcs[computedIndex].gray, arcs[colorIndex - 1].initialColor, arcs[computedIndex].healthPurcent);
            lenNormalLaserLR.material.color = Color.Lerp(arcs[computedIndex].gray, arcs[computedIndex].initialColor, arcs[computedIndex].healthPurcent);
        }
        laserLR.sharedMaterial.color = color;

        // colorKeys returns a copy, so the edited array must be written back with SetKeys; the
        // gradient needs at least two color keys.
        var gradient = coreCoverGradient.colorKeys;
        gradient[1].color = color;
        coreCoverGradient.SetKeys(gradient, coreCoverGradient.alphaKeys);

        corePixelsVFX.ChangeColor(color);

        coreStripes.SetColor("_TintColor", color);
    }

    public void DamageAllArcs(float totalDamage)
    {
        foreach (var a in arcs)
        {
            // Each arc takes a tenth of the total, so a total of 50 deals 5 to each.
            a.TakeDamage(totalDamage / 10);
        }
    }

    public void HealNearArcs(float healRate, float key)
    {
        // Heal affinity is 1 minus complementarity, and it is also shown on the DPS bar.
        currentDPSRatio = 1 - ColorManager.ComplementarityRatio(this.key, key);

        // The current arc heals by squared affinity; the two neighbours below heal by their own
        // squared affinity with the source key.
        arcs[colorIndex - 1].HealDamage(Mathf.Pow(1 - ColorManager.ComplementarityRatio(this.key, key), 2) * healRate * Time.deltaTime);

        int nextColorIndex = colorIndex + 1;
        // Wraps around the ring: the last index is followed by 1.
        if (nextColorIndex > arcs.Length) nextColorIndex = 1;

        arcs[nextColorIndex - 1].HealDamage(Mathf.Pow((1 - ColorManager.ComplementarityRatio(ColorManager.ColorIndexToKey(nextColorIndex - 1), key)), 2) * healRate * Time.deltaTime);

        int prevColorIndex = colorIndex - 1;
        // Wraps around the ring: index 1 is preceded by 10.
        if (prevColorIndex <= 0) prevColorIndex = 10;

        arcs[prevColorIndex - 1].HealDamage(Mathf.Pow((1 - ColorManager.ComplementarityRatio(ColorManager.ColorIndexToKey(prevColorIndex - 1), key)), 2) * healRate * Time.deltaTime);

        healParticles.Play();
    }

    public Color GetWeakestArcColor(out float key)
    {
        int arc = -1;
        for (int i = 0; i < arcs.Length; i++)
        {
            // Strict less-than keeps the lowest index on ties; the out key receives the
            // complementary key.
            if (arc == -1 || arcs[i].healthPurcent < arcs[arc].healthPurcent) arc = i;
        }
        return ColorManager.GetComplementaryColor(ColorManager.ColorIndexToKey(arc + 1), out key);
    }

    public void DelayedUnconfuse(float delay)
    {
        // Each call schedules its own Unconfuse by name.
        Invoke("Unconfuse", delay);
    }

    // Invoked from DelayedUnconfuse()
    private void Unconfuse()
    {
        isConfused = false;
    }

    // Invoked from Update()
    public void Death()
    {
        corePulseVFX.Stop();
        corePixelsVFX.Stop();
        // Disables every arc collider so the dead player takes no further hits.
        foreach (var a in arcs) a.DisableCollider();
        deathAnimation.enabled = true;
        deathAnimation.Play("Death");

        Common.messageCaller.RemoveMessage();
        Common.tipManager.CancelTips();
    }

    public void GameOver()
    {
        isDead = true;
    }

    /// <summary>
    /// Blocks stacked shakes until Deshake clears it, 0.25 s later, which matches the tween length.
    /// </summary>
    bool isShaking = false;

    public void ShakeDamage(float dmg) // dmg from 0 to arcHealth
    {
        if (!isShaking)
        {
            isShaking = true;

            // Screen shake
            Camera.main.DOShakePosition(0.25f, Mathf.Lerp(0.1f, 1f, dmg / arcHealth), 3,90, true);

            // Healthbar shake
            healthBar.DOShakeRotation(0.25f, Mathf.Lerp(20f, 35f, dmg / arcHealth), 2, 90, true);
            Invoke("Deshake", 0.25f);
        }
    }

    void Deshake()
    {
        isShaking = false;
    }
}
