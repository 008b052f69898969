/*
 * Runs a single play session: hides the intro instructions, toggles pause, detects the player's
 * death and shows the game-over screen. At game over it saves statistics through ObscuredPrefs and
 * uploads stats through the Steamworks manager. Update watches the player's death flag and calls
 * GameOver, and GameOver then calls SaveData. Pause and GameOver both drive Time.timeScale, and
 * pausing is refused once the game is over. ResetGame and BackToMainMenu reset the time scale
 * before loading a scene, because game over leaves it at zero.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using Steamworks;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
	private void Start()
	{
		this.instructionsTimer = new Timer(this.instructionsTime, false, true, false);
		this.instructionsInitialPosition = this.instructions.position;
		this.online = Extensions.HasInternet();
		// Stats are only read from local storage when there is no internet connection; when
		// online, these fields keep whatever values they already hold.
		if (!this.online)
		{
			this.bestScore = ObscuredPrefs.GetInt("Last" + Common.GetLeaderboardName(), 0);
			this.averageAccuracy = ObscuredPrefs.GetFloat("LastAvgAccuracy", 0f);
			this.gamePlayed = ObscuredPrefs.GetInt("GameCount", 0);
			this.hazardsKilled = ObscuredPrefs.GetInt("LastHazardsKilled", 0);
			this.gameTime = ObscuredPrefs.GetFloat("GameTime", 0f);
			UnityEngine.Debug.Log("Retriviewed the values locally");
			UnityEngine.Debug.Log("Local best = " + this.bestScore);
		}
		// The session's speed comes from cheatTimeScale, so a value of 0 here would freeze the
		// game from the start.
		Time.timeScale = this.cheatTimeScale;
	}

	private void Update()
	{
		this.instructionsTimer.Update(1f);
		if (this.instructionsTimer.isFinished)
		{
			// Once the timer has finished, the instructions and the "go" marker slide toward the
			// hidden position. HideInstructions then disables both and stops the timer.
			this.instructions.position = Vector3.Lerp(this.instructions.position, this.hiddenInstructionsTransform.position, Time.deltaTime * this.instructionsHideSpeed);
			this.go.position = Vector3.Lerp(this.go.position, this.hiddenInstructionsTransform.position, Time.deltaTime * this.instructionsHideSpeed);
			base.Invoke("HideInstructions", 3f);
		}
		// Pause is triggered by the P key or a fresh Start press on either gamepad. When player 1
		// uses a pad, player 2 reads the second pad's input; otherwise player 2 reads the first
		// pad's input.
		if (!this.gameOver && (Input.GetKeyDown(KeyCode.P) || (Common.settings && Common.settings.p1UsesGP && Extensions.isPressedFirst(Common.gamePadInput.Buttons.Start, Common.oldGamePadInput.Buttons.Start)) || (Common.settings && Common.settings.p2UsesGP && Extensions.isPressedFirst((Common.settings.p1UsesGP ? Common.gamePadInput2 : Common.gamePadInput).Buttons.Start, (Common.settings.p1UsesGP ? Common.oldGamePadInput2 : Common.oldGamePadInput).Buttons.Start))))
		{
			this.Pause();
		}
		if (Application.isEditor && Input.GetKeyDown(KeyCode.Space))
		{
			Application.CaptureScreenshot(string.Format("{0}/screen_{1}.png", "C:\\Users\\DevUser\\Documents\\Unity Projects\\Chromatic\\Screenshots", DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss")), this.screenShotScale);
			UnityEngine.Debug.Log("Screenshot !");
		}
		// This is checked every frame, but the guard inside GameOver lets the game-over logic run
		// only once.
		if (Common.playerController.isDead)
		{
			this.GameOver();
		}
		if (this.gameOver)
		{
			// Unscaled time is used because game over sets the time scale to 0. The fill target is
			// half of score divided by best, clamped to 0.5, so a score of 300 against a best of
			// 600 aims for 0.25.
			this.scoreProgress.fillAmount = Mathf.Clamp(Mathf.Lerp(this.scoreProgress.fillAmount, ScoreManager.score / this.bestScore / 2f, Time.unscaledDeltaTime), 0f, 0.5f);
		}
		// Scaled time is added, so paused or game-over time adds nothing.
		this.gameTime += Time.deltaTime;
	}

	public void HideInstructions()
	{
		this.instructions.gameObject.SetActive(false);
		this.go.gameObject.SetActive(false);
		this.instructionsTimer.Stop();
	}

	public void ShowLeaderboard()
	{
		// Opens the Steam overlay on the web page of the current mode's leaderboard; any other
		// mode name does nothing.
		string leaderboardName = Common.GetLeaderboardName();
		if (leaderboardName == "Classic")
		{
			SteamFriends.ActivateGameOverlayToWebPage("http://steamcommunity.com//stats/APP_ID/leaderboards/2025906");
			return;
		}
		if (leaderboardName == "ClassicCoop")
		{
			SteamFriends.ActivateGameOverlayToWebPage("http://steamcommunity.com//stats/APP_ID/leaderboards/2026224");
			return;
		}
		if (leaderboardName == "Toxic")
		{
			SteamFriends.ActivateGameOverlayToWebPage("http://steamcommunity.com//stats/APP_ID/leaderboards/2026225");
			return;
		}
		if (leaderboardName == "ToxicCoop")
		{
			SteamFriends.ActivateGameOverlayToWebPage("http://steamcommunity.com//stats/APP_ID/leaderboards/2026226");
		}
	}

	public void Pause()
	{
		// Calling this again resumes the game. The time scale from before the pause is restored
		// rather than forced to 1, so a custom speed survives the pause.
		this.isPaused = !this.isPaused;
		if (this.isPaused)
		{
			this.timeScaleBeforePaused = Time.timeScale;
			Time.timeScale = 0f;
			Common.IFXManager.grayScale.enabled = true;
			this.pauseMenu.gameObject.SetActive(true);
		}
		else
		{
			Time.timeScale = this.timeScaleBeforePaused;
			Common.IFXManager.grayScale.enabled = false;
			this.pauseMenu.gameObject.SetActive(false);
		}
	}

	public void GameOver()
	{
		if (!this.gameOver)
		{
			this.gameOver = true;
			this.gamePlayed++;
			float shownAccuracy;
			// On the first game the current run's average is shown; after that the stored
			// averageAccuracy is shown.
			if (this.gamePlayed > 1)
			{
				shownAccuracy = this.averageAccuracy;
			}
			else
			{
				shownAccuracy = Common.playerController.accuracy.CurrentAverage;
			}
			this.avgAccuracyPointer.SetPos(shownAccuracy);
			this.accuracyBar.fillAmount = Common.playerController.accuracy.CurrentAverage;
			UnityEngine.Debug.Log("Current Accuracy :" + shownAccuracy);
			Common.IFXManager.DeactivateRandomGlitchFX();
			Common.tipManager.gameObject.SetActive(false);
			Common.messageCaller.gameObject.SetActive(false);
			EventSystem.current.SetSelectedGameObject(this.retryButton);
			this.mainScoreText.text = (this.scoreText.text = ((int)ScoreManager.score).ToString());
			this.bestScoreText.text = this.bestScore.ToString();
			UnityEngine.Debug.Log("Color Switches = " + Common.playerController.colorChangesCount);
			// Saving runs while bestScore still holds the previous best, so the new-record
			// comparison inside it is still valid.
			this.SaveData();
			// The game freezes after saving; Update's score-bar animation keeps running on
			// unscaled time.
			Time.timeScale = 0f;
			this.gameOverUI.gameObject.SetActive(true);
		}
	}

	public void ResetGame()
	{
		Time.timeScale = 1f;
		SceneManager.LoadScene("Main");
	}

	public void BackToMainMenu()
	{
		Time.timeScale = 1f;
		Common.isReturningToMainMenu = true;
		SceneManager.LoadScene("Menu");
	}

	private void SaveData()
	{
		UnityEngine.Debug.Log(this.bestScore);
		// Only a strictly higher score counts as a record; a score that equals the best does not.
		if (ScoreManager.score > this.bestScore)
		{
			this.medalFX.enabled = (this.bestScoreFX.enabled = true);
			this.bestScoreText.text = this.scoreText.text;
			this.highScore = true;
			UnityEngine.Debug.Log("New record !");
		}
		ObscuredPrefs.SetFloat("LastAvgAccuracy", this.averageAccuracy);
		ObscuredPrefs.SetInt("GameCount", this.gamePlayed);
		ObscuredPrefs.SetInt("LastHazardsKilled", this.hazardsKilled);
		ObscuredPrefs.SetFloat("GameTime", this.gameTime);
		// The stored best for this mode is the larger of this run's score, truncated to an int,
		// and the previous best.
		ObscuredPrefs.SetInt("Last" + Common.GetLeaderboardName(), Mathf.Max((int)ScoreManager.score, this.bestScore));
		Common.steamworksManager.UploadStats();
		UnityEngine.Debug.Log(Common.GetLeaderboardName());
	}

	[Header("Pause")]
	public GameObject pauseMenu;

	public bool isPaused;

	[Header("Start")]
	public Transform go;

	public Transform instructions;

	public Transform hiddenInstructionsTransform;

	public float instructionsTime;

	public float instructionsHideSpeed;

	[Header("End")]
	[HideInInspector]
	public bool gameOver;

	public float playerBlackHoleDeadScale;

	public Transform gameOverUI;

	public Text scoreText;

	public Text mainScoreText;

	public Text bestScoreText;

	public Text rank;

	public Image accuracyBar;

	public UIFillPointer avgAccuracyPointer;

	public Image scoreProgress;

	public UIGradientPP bestScoreFX;

	public UIGradientPP medalFX;

	public GameObject retryButton;

	[HideInInspector]
	public float timeScaleBeforePaused;

	public float cheatTimeScale;

	public int screenShotScale;

	private Timer instructionsTimer;

	private Vector3 instructionsInitialPosition;

	[HideInInspector]
	public int bestScore;

	[HideInInspector]
	public bool highScore;

	[HideInInspector]
	public float gameTime;

	[HideInInspector]
	public int gamePlayed;

	[HideInInspector]
	public int hazardsKilled;

	[HideInInspector]
	public float averageAccuracy;

	[HideInInspector]
	public bool online;
}
