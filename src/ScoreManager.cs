/*
 * Builds a static score from elapsed time and hazard kills, both multiplied by a combo made from
 * two static counters. AddScore raises both counters and restarts the ComboTimeout, which drops
 * the streak back to 1 after comboTimeLimit; ResetNoHitMultiplier clears the other counter. Update
 * redraws the score, the multiplier and the best-score fill, and swings an encouragement label
 * open once the combo reaches a listed threshold.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

using CodeStage.AntiCheat.ObscuredTypes;

public class ScoreManager : MonoBehaviour
{
    [Header("Scoring")]
    public Text scoreText;
    public Text scoreMultiplierText;
    public Text scoreMultiplierVFXText;
    public Image bestScorePurcent;
    public UIParticleSystem scoreMultiplierPS;
    public int criticalCombo;
    public float scoreTimeRate;
    public float scoreTimeRateAccel;
    public float comboTimeLimit;

    [HideInInspector]
    public int bestCombo;

    [Header("Encouragement")]
    public Text encouragement;
    public Range encouragementAngleRange;
    public List<int> comboToFireEncouragement = new List<int>();
    public string[] encouragmentsWords;
    public float encouragementDeployingSpeed;

    private bool isEncouragementDeployed;
    private int encouragementIndex = 0;

    /// <summary>
    /// Static, so Start resets the score and both multipliers for each new run.
    /// </summary>
    public static ObscuredFloat score;
    private static ObscuredInt noHitMultiplier = 1;
    private static ObscuredInt streakMultiplier = 1;

    // Use this for initialization
    void Start ()
    {
        score = 0;
        noHitMultiplier = streakMultiplier = 1;
    }

    // Update is called once per frame
    void Update ()
    {
        // Both counters start at 1, so noHit 4 with streak 2 gives 5X.
        int globalMultiplier = noHitMultiplier + streakMultiplier - 1;

        if (globalMultiplier > bestCombo)
        {
            bestCombo = globalMultiplier;
        }

        // The time rate itself grows by scoreTimeRateAccel every second.
        score += scoreTimeRate * globalMultiplier * Time.deltaTime;
        scoreTimeRate += scoreTimeRateAccel * Time.deltaTime;
        scoreText.text = ((int)score).ToString();
        scoreMultiplierText.text = globalMultiplier.ToString() + "X";
        scoreMultiplierVFXText.text = scoreMultiplierText.text;
        scoreMultiplierPS.isPlaying = globalMultiplier >= criticalCombo;

        if (Common.gameManager.bestScore > 0)
        {
            // Only when a best score exists, which avoids dividing by zero.
            bestScorePurcent.fillAmount = score / Common.gameManager.bestScore;
        }

        // Picks the last listed threshold the multiplier reaches; for example thresholds {5, 10}
        // at 12X select word index 1.
        encouragementIndex = comboToFireEncouragement.FindLastIndex(i => globalMultiplier >= i);
        if (encouragementIndex >= 0)
        {
            encouragement.text = encouragmentsWords[encouragementIndex];
            encouragement.transform.parent.rotation = Quaternion.Lerp(encouragement.transform.parent.rotation, Quaternion.Euler(0, 0, encouragementAngleRange.max), Time.deltaTime * encouragementDeployingSpeed);
        }
        
        // Below the first threshold the label swings back to the min angle, keeping its last word.
        if (globalMultiplier < comboToFireEncouragement[0])
        {
            encouragement.transform.parent.rotation = Quaternion.Lerp(encouragement.transform.parent.rotation, Quaternion.Euler(0, 0, encouragementAngleRange.min), Time.deltaTime * encouragementDeployingSpeed);
        }
    }

    public void AddScore(int points)
    {
        if (!Common.gameManager.gameOver)
        {
            // Uses the multiplier before the increment: at 1X a 100-point kill adds 100, then the
            // combo becomes 3X.
            score += points * (noHitMultiplier + streakMultiplier - 1);
            ++noHitMultiplier;
            ++streakMultiplier;

            ++Common.gameManager.hazardsKilled;

            // Each kill restarts the streak timeout.
            CancelInvoke("ComboTimeout");
            Invoke("ComboTimeout", comboTimeLimit);
        }
    }

    void ComboTimeout()
    {
        streakMultiplier = 1;
    }

    public static void ResetNoHitMultiplier()
    {
        noHitMultiplier = 1;
    }
}
