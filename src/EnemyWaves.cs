/*
 * Runs the wave sequence: each normal wave is followed by a randomly chosen bonus wave, then the
 * next normal wave. EnemyWaves updates the current Wave each frame and switches once it reports
 * hasEnded. A Wave advances its timer, queues tips, fires bursts or activates spawners per SubWave
 * and ends when its time is up and every must-kill spawner is empty.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;


public class EnemyWaves : MonoBehaviour {
	
	public Wave[] waves;
	public int waveIndex;
	public Wave[] bonusWaves;
	int lastBonusWaveIndex;
	public float spawnHealthInterval;
	public float[] preventSpawnHealthBossIntervals;

	[HideInInspector]
	public Wave currentWave;
	[HideInInspector]
	public bool isBonusWave;

	public Text debugCurrentWave;

	bool reachedMax;
	public int maxDemoWave;

	// Use this for initialization
	void Start () {
		// Starts at the inspector's waveIndex with its music and the periodic heal-spawn loop.
		currentWave = waves[waveIndex];
		currentWave.Start();
		Common.canSpawnHealth = true;
		Common.audioManager.music.clip = waves[waveIndex].music;
		Common.audioManager.music.Play();
		StartCoroutine(SpawnHealth());
	}

	IEnumerator SpawnHealth ()
	{
		for (;;)
		{
			// Interval is divided by the wave's ratio: a ratio of 0.5 doubles the wait. A wave with a
			// ratio of 0 spawns none; the wait starts once a wave with a ratio is current.
			yield return new WaitUntil(() => Common.waveManager.currentWave.healthSourceRatio > 0);
			yield return new WaitForSeconds(spawnHealthInterval * (1/Common.waveManager.currentWave.healthSourceRatio));
			Common.SpawnHealSource(Random.insideUnitCircle.normalized * Random.Range(3f, 9f));
		}
	}
	
	void SwitchWave ()
	{
		currentWave.Stop();
		// Stop resets the timer and subwaves; hasEnded is cleared here so a bonus wave picked
		// again later starts fresh.
		currentWave.hasEnded = false;
		Common.audioManager.music.pitch = 1;
		CancelInvoke("PreventHealthSpawn");
		Common.canSpawnHealth = true;

		if (isBonusWave)
		{
			waveIndex++;
			// Past the last normal wave the index stays on it and reachedMax is set.
			if (waveIndex >= waves.Length)
			{
				waveIndex = waves.Length - 1;
				reachedMax = true;
			}

			if (waves[waveIndex].music)
			{
				Common.audioManager.FadeInOutTransition(waves[waveIndex].music);
			}
			currentWave = waves[waveIndex];
			isBonusWave = false;

			if (waveIndex >= maxDemoWave)
			{
				Common.gameManager.GameOver();
				Debug.Log("We ended the demo");
			}
		}
		else
		{
			int rand = 0;
			// Rerolls until the pick differs from the last bonus wave; with one bonus wave the
			// pick stays 0. lastBonusWaveIndex starts at 0, so the first pick skips index 0 when
			// there are several.
			if (bonusWaves.Length > 1)
			{
				do
				{
					rand = Random.Range(0, bonusWaves.Length);
				}
				while (rand == lastBonusWaveIndex);
			}
			currentWave = bonusWaves[rand];
			isBonusWave = true;
			lastBonusWaveIndex = rand;
		}

		// Boss waves allow health spawns only until a delay picked from the interval array by the
		// number of bosses killed.
		if (currentWave.name.Contains("Boss"))
		{
			Invoke("PreventHealthSpawn", preventSpawnHealthBossIntervals[Common.bossHealthDisplay.bossKilledCount]);
		}

		currentWave.Start();
		Debug.Log(currentWave.name);
		debugCurrentWave.text = currentWave.name;
	}
	
	// Update is called once per frame
	void Update () {
		currentWave.Update();

		if (currentWave.hasEnded)
		{
			SwitchWave();
		}
	}

	public void RevertMusic ()
	{
		Common.audioManager.music.pitch = 1;
		Common.audioManager.FadeInOutTransition(waves[waveIndex - 1].music);
	}

	void PreventHealthSpawn ()
	{
		Common.canSpawnHealth = false;
	}
}

[System.Serializable]
public class Wave
{
	public string name;
	public SubWave[] subWaves;
	public float duration;
	public float healthSourceRatio = 1;
	public AudioClip music;
	public float pitchIncrease;

	[System.Serializable]
	public class TipTimeTuple
	{
		public Tip tip;
		public float timePurcent;
		public TipTimeTuple (Tip t, float p)
		{
			tip = t;
			timePurcent = p;
		}
	}

	public List<TipTimeTuple> tips = new List<TipTimeTuple>();

	Timer timer;
	int tipIndex;

	[HideInInspector]
	public bool hasEnded;

	public void Start ()
	{
		timer = new Timer(duration, false, true, false);
		foreach (SubWave sw in subWaves)
		{
			sw.Initialize();
		}
	}

	public void Update ()
	{
		timer.Update(1);
		if (pitchIncrease > 0)
		{
			Common.audioManager.music.pitch += pitchIncrease * Time.deltaTime;
		}

		// Tips are queued in list order, at most one per frame, as the timer's completed fraction
		// reaches each tip's percentage.
		if (tipIndex < tips.Count)
		if (timer.clampedFractionCompleted >= tips[tipIndex].timePurcent)
		{
			Common.tipManager.QueueTip(tips[tipIndex].tip);
			tipIndex++;
		}

		// Subwaves without mustKill never hold the wave open.
		if (timer.isFinished && subWaves.All(sw => sw.mustKill == true ? sw.spawner.count == 0 : true))
		{
			hasEnded = true;
		}
		
		else
		{
			foreach (SubWave sw in subWaves)
			{
				// A burst subwave spawns once when its start point is reached, then burst drops to
				// 0; iniBurst stays positive, so the continuous branch never activates its
				// spawner.
				if (sw.burst > 0)
				{
					if (timer.clampedFractionCompleted >= sw.startPurcent)
					{
						sw.spawner.Spawn(sw.burst);

						if (Common.bossHealthDisplay.boss == null)
						if (sw.name.Contains("Boss"))
						{
							// The boss is the first active object in the boss subwave's pool.
							Common.bossHealthDisplay.boss = sw.spawner.pooledObjects.First(g => g.activeInHierarchy).GetComponent<Enemy>();
							Common.bossHealthDisplay.show = true;
							Common.bossHealthDisplay.gameObject.SetActive(true);
							Common.bossHealthDisplay.OnShow();
						}
					
						sw.burst = 0;
					}
				}
				else if (sw.iniBurst <= 0)
				{
					if (timer.clampedFractionCompleted >= sw.startPurcent)
					{
						sw.spawner.active = true;
					}
				}
			}
		}
	}

	public void Stop ()
	{
		timer.Stop();
		foreach (SubWave sw in subWaves)
		{
			sw.Reset ();
		}
		tipIndex = 0;
	}
}

[System.Serializable]
public class SubWave
{
	public string name;
	public Spawner spawner;
	public int burst;
	[HideInInspector]
	public int iniBurst;
	public float startPurcent;
	public bool startAtRandomTime;
	public float difficultyMultiplier = 1;
	public bool mustKill;

	public void Initialize ()
	{
		// Remembers the configured burst so Reset can restore it after Update zeroes it.
		iniBurst = burst;
		spawner.active = false;
		spawner.difficultyMultiplier = difficultyMultiplier;

		if (startAtRandomTime)
		{
			// Random start anywhere from 0 to 90% of the wave.
			startPurcent = Random.Range(0, 0.9f);
		}

		if (burst <= 0)
		{
			if (startPurcent <= 0)
			{
				spawner.active = true;
			}
		}
	}

	public void Reset ()
	{
		spawner.active = false;
		spawner.Reset ();
		burst = iniBurst;
	}
}
