/*
 * Keeps game-wide references, tuning curves, effect prefabs and gamepad state in static fields so
 * any script can reach them directly. Awake copies each inspector field into its static
 * counterpart and marks the game initialized, so readers must run after this component has awoken.
 * Both pads are polled in Update and copied to the previous-frame fields in LateUpdate. The
 * PassCorr methods then hand those states to players according to the shared settings. It also
 * spawns heal pickups, builds leaderboard names and reports the managed assembly's size.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using XInputDotNetPure;

public class Common : MonoBehaviour {

	public Gradient hueHalf1;
	public Gradient hueHalf2;
	public static Gradient hueGradient1;
	public static Gradient hueGradient2;
	public Gradient grayTones;
	public static Gradient grayGradient;
	public AnimationCurve cplCurve;
	public static AnimationCurve damageRatioByComplementarity;

	public GameManager gm;
	public static GameManager gameManager;
	public PlayerController pc;
	public static PlayerController playerController;
	public MissileBaseController mbc;
	public static MissileBaseController player2Controller;
	public ScoreManager sm;
	public static ScoreManager scoreManager;
	public IFXManager ifxm;
	public static IFXManager IFXManager;
	public TipManager tmng;
	public static TipManager tipManager;
	public AudioManager am;
	public static AudioManager audioManager;
	public EnemyWaves ew;
	public static EnemyWaves waveManager;
	public UIBossHealth uiBossHealth;
	public static UIBossHealth bossHealthDisplay;
	public FSMessageCaller fsmc;
	public static FSMessageCaller messageCaller;

	public static Settings settings;
	public static bool isReturningToMainMenu = false;

	/// <summary>
	/// Current and previous-frame states for pads one and two; comparing a current field with its
	/// old counterpart tells whether a button changed since the last frame.
	/// </summary>
	public static GamePadState gamePadInput;
	public static GamePadState oldGamePadInput;
	public static GamePadState gamePadInput2;
	public static GamePadState oldGamePadInput2;
    public SteamworksManager swm;
    public static SteamworksManager steamworksManager;
    /// <summary>
    /// True only when settings exist and at least one player is set to a gamepad; false while
    /// settings is null.
    /// </summary>
    public static bool anyGP { get { return settings && (settings.p1UsesGP || settings.p2UsesGP); } }
    public static bool gamePadAllowed;

    public GameObject healSource;
	public static GameObject healSourcePrefab;
	public AnimationCurve HSDropRateByHealth;
	public static AnimationCurve healthDropRateByHealth;
    /// <summary>
    /// Read from the curve at the player's total health fraction and scaled by the current wave's
    /// ratio: a curve value of 0.4 with a ratio of 0.5 gives 0.2. Needs playerController and a
    /// current wave to be set.
    /// </summary>
    public static float healthDropRate { get { return healthDropRateByHealth.Evaluate(playerController.totalHealthPurcent) * waveManager.currentWave.healthSourceRatio; } }

    /// <summary>
    /// Checked by SpawnHealSource; EnemyWaves clears it a set time into boss waves and sets it
    /// again on every wave switch.
    /// </summary>
    public static bool canSpawnHealth;

    [Header("VFX")]
	public ParticleSystem obstacleDestroyVFX;
	public static ParticleSystem genericHazardDeathVFX;
	public ParticleSystem bombVFX;
	public static ParticleSystem explosionVFX;
	public ParticleSystem smgBoltDestroy;
	public static ParticleSystem SMGBoltDestroyVFX;
	public ParticleSystem muzzFlash;
	public static ParticleSystem muzzleFlashVFX;
	public ParticleSystem healthSpawnFX;
	public static ParticleSystem healthSpawnVFX;
	public ParticleSystem bossExplosionFX;
	public static ParticleSystem bossExplosionVFX;

	public static bool gameInitialized;

	[Header("Layers")]
	public LayerMask enemiesLayers;
	public static LayerMask enemyLayers;



	/// <summary>
	/// Publishes every inspector reference into its static field so other components can read them
	/// once this has run.
	/// </summary>
	void Awake ()
	{
		hueGradient1 = hueHalf1;
		hueGradient2 = hueHalf2;
		grayGradient = grayTones;

		gameManager = gm;
		playerController = pc;
		player2Controller = mbc;
		scoreManager = sm;
		IFXManager = ifxm;
		tipManager = tmng;
		audioManager = am;
        steamworksManager = swm;

		waveManager = ew;

        bossHealthDisplay = uiBossHealth;
		messageCaller = fsmc;

		genericHazardDeathVFX = obstacleDestroyVFX;
		explosionVFX = bombVFX;
		SMGBoltDestroyVFX = smgBoltDestroy;
		muzzleFlashVFX = muzzFlash;
		healthSpawnVFX = healthSpawnFX;
		bossExplosionVFX = bossExplosionFX;

		enemyLayers = enemiesLayers;

		damageRatioByComplementarity = cplCurve;

		healSourcePrefab = healSource;
		healthDropRateByHealth = HSDropRateByHealth;

        // Gamepad use is allowed only in the Windows player and the Windows editor.
        gamePadAllowed = Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor;
        gameInitialized = true;
	}



	void Start ()
	{
		
	}
	


	// Update is called once per frame
	void Update ()
	{
		// Polls both pads once per frame; other scripts see these states until the next poll.
		gamePadInput = GamePad.GetState (PlayerIndex.One);
		gamePadInput2 = GamePad.GetState (PlayerIndex.Two);
	}

	void LateUpdate ()
	{
		// Runs after every Update, so during the next frame's updates the old fields hold this
		// frame's states, which lets callers detect presses and releases.
		oldGamePadInput = gamePadInput;
		oldGamePadInput2 = gamePadInput2;
	}

	/// <summary>
	/// Acts only while canSpawnHealth is true. The pickup gets a spin between -180 and 180 degrees
	/// per second and an impulse in a random direction; insideUnitCircle is not normalised, so the
	/// impulse length ranges from near zero up to 50. The prefab must carry a Rigidbody2D.
	/// </summary>
	public static void SpawnHealSource (Vector3 pos)
	{
		if (canSpawnHealth)
		{
			GameObject hs = Instantiate(healSourcePrefab, pos, Quaternion.identity);
			Rigidbody2D hsrb = hs.GetComponent<Rigidbody2D>();
			hsrb.angularVelocity = Random.Range(-180f, 180f);
			hsrb.AddForce(Random.insideUnitCircle * Random.Range(10f, 50f), ForceMode2D.Impulse);

			healthSpawnVFX.ChangeColor(Color.white);
			healthSpawnVFX.EmitAt(15, pos);
		}
	}

	/// <summary>
	/// With both players on gamepads, player 1 gets pad one and player 2 gets pad two; with only
	/// one player on a gamepad, that player gets pad one. Any other case, or missing settings,
	/// leaves gps null.
	/// </summary>
	public static void PassCorrController (int i, out GamePadState? gps)
	{
		gps = null;

		if (settings)
		{
			if (settings.p1UsesGP && settings.p2UsesGP)
			{
				if (i == 1) gps = gamePadInput;
				else if (i == 2) gps = gamePadInput2;
			}
			else if (settings.p1UsesGP)
			{
				if (i == 1) gps = gamePadInput;
			}
			else if (settings.p2UsesGP)
			{
				if (i == 2) gps = gamePadInput;
			}
		}
		
	}

	/// <summary>
	/// Same routing as PassCorrController but with previous-frame states, so pairing the two calls
	/// gives a player's current and last input.
	/// </summary>
	public static void PassCorrOldController (int i, out GamePadState? gps)
	{
		gps = null;

		if (settings)
		{
			if (settings.p1UsesGP && settings.p2UsesGP)
			{
				if (i == 1) gps = oldGamePadInput;
				else if (i == 2) gps = oldGamePadInput2;
			}
			else if (settings.p1UsesGP)
			{
				if (i == 1) gps = oldGamePadInput;
			}
			else if (settings.p2UsesGP)
			{
				if (i == 2) gps = oldGamePadInput;
			}
		}

	}

    /// <summary>
    /// Toxic coop gives "ToxicCoop" and classic solo gives "Classic"; without settings the name
    /// falls back to "Classic".
    /// </summary>
    public static string GetLeaderboardName()
    {
        if (settings)
        {
            return (settings.isToxic ? "Toxic" : "Classic") + (settings.isCoop ? "Coop" : string.Empty);
        }
        return "Classic";
    }

    /// <summary>
    /// Returns 0 in the editor; in a build it returns the byte length of Assembly-CSharp.dll under
    /// the data folder, cast to int.
    /// </summary>
    public static int ExtraInfo()
    {
        if (Application.isEditor)
            return 0;
        else
        {
            System.IO.FileInfo f = new System.IO.FileInfo(Application.dataPath + "/Managed/Assembly-CSharp.dll");
            return (int)f.Length;
        }
    }
}
