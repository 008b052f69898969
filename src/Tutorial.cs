/*
 * When the settings mark the session as a tutorial, turns off both enemy pools and the listed
 * objects, shows the arc glow and runs a fixed timeline. The timeline shows a message at 4 s,
 * damages every other player arc at 204 s and returns to the main menu at 283 s. Outside tutorial
 * mode, the component deactivates its own object. On finishing or being destroyed, it stores a
 * game count of 1 in obscured prefs if the stored count is zero or absent.
 */
using UnityEngine;

public class Tutorial : MonoBehaviour
{
    public GameObject classicPool;
    public GameObject toxicPool;
    public EnemyWaves tutorialWaves;
    public GameObject arcGlow;

    public GameObject[] toDisable;

    public static bool completed;

    private void Awake()
    {
        if (Common.settings && Common.settings.isTutorial)
        {
            // In tutorial mode the steamworksManager object is deactivated during Awake, before
            // any Start runs.
            Common.steamworksManager.gameObject.SetActive(false);
        }
    }

    private void Start()
    {
        if (Common.settings && Common.settings.isTutorial)
        {
            classicPool.SetActive(false);
            toxicPool.SetActive(false);

            Invoke("ShowTutorialMessage", 4);

            arcGlow.SetActive(true);

            foreach(GameObject go in toDisable)
            {
                go.SetActive(false);
            }

            Invoke("DamageArcs", 204);
            Invoke("TutorialEnd", 283);
        }
        else
        {
            gameObject.SetActive(false);
            return;
        }
    }

    private void Update()
    {
    }

    private void ShowTutorialMessage()
    {
        Common.messageCaller.DisplayMessage("Tutorial", 3);
    }

    private void DamageArcs()
    {
        // Stepping by 2 hits indices 0, 2, 4 and so on; with 6 arcs, arcs 0, 2 and 4 each take
        // damage equal to a full arcHealth.
        for(int i = 0; i < Common.playerController.arcs.Length; i += 2)
        {
            Common.playerController.arcs[i].TakeDamage(Common.playerController.arcHealth);
        }

        Common.playerController.ShakeDamage(Common.playerController.arcHealth);
    }

    private void TutorialEnd()
    {
        completed = true;

        // Writes only when the count is 0 or missing, so an existing count is never overwritten.
        if(CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("GameCount", 0) == 0)
        {
            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("GameCount", 1);
        }

        Common.gameManager.BackToMainMenu();
    }

    private void OnDestroy()
    {
        if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("GameCount", 0) == 0)
        {
            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("GameCount", 1);
        }
    }
}
