/*
 * A boss health panel that slides between its starting position and the hidden transform. While
 * show is set, it mirrors the boss's health fraction and colour and keeps the background effect
 * playing. When health reaches zero, it counts the kill, restores the music, shows a random win
 * message and plays the boss explosion in the boss's colour. It then drops the boss reference and
 * deactivates itself two seconds later. Start likewise deactivates the panel two seconds after
 * capturing its shown position.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBossHealth : MonoBehaviour
{
    [HideInInspector]
    public Enemy boss;
    public Image healthBar;
    public Image symbol;
    public float showSpeed;
    public Transform hidden;
    public ParticleSystem backgroundVFX;
    public string[] bossWinMsg;
    [HideInInspector]
    public int bossKilledCount;

    private Vector3 shownPosition;
    public bool show;

    private void Start()
    {
        // The shown position is the panel's scene placement, captured before it ever moves.
        shownPosition = transform.position;

        this.SetActiveDelayed(2, false, false);
    }

    private void Update()
    {
        if(show)
        {
            healthBar.fillAmount = boss.healthPurcent;
            healthBar.color = boss.color;
            symbol.color = boss.color;

            if (backgroundVFX.isStopped)
            {
                backgroundVFX.Play();
            }          

            if (boss.healthPurcent <= 0)
            {
                bossKilledCount++;

                show = false;

                backgroundVFX.Stop();

                Common.waveManager.RevertMusic();

                Common.messageCaller.DisplayMessage(bossWinMsg.RandomElementInArray(), 4);

                this.SetActiveDelayed(2, false, false);

                Common.bossExplosionVFX.ChangeColor(boss.color);
                Common.bossExplosionVFX.transform.position = boss.transform.position;
                Common.bossExplosionVFX.Play(true);

                // Clearing boss right after show is turned off means a new boss must be assigned
                // before show is set again.
                boss = null;
            }
        }

        if(show)
        {
            transform.position = Vector3.Lerp(transform.position, shownPosition, Time.deltaTime * showSpeed);
        }
        else
        {
            transform.position = Vector3.Lerp(transform.position, hidden.position, Time.deltaTime * showSpeed);
        }
    }

    /// <summary>
    /// Does not set show itself; it shows the announcement and starts the radial blur 4 seconds
    /// later.
    /// </summary>
    public void OnShow()
    {
        Invoke("DelayedShow", 4);

        Common.messageCaller.DisplayMessage("Boss fight !", 4);
    }

    private void DelayedShow()
    {
        Common.IFXManager.StartRadialBlurPan();
    }
}
