using UnityEngine;

/// <summary>
/// Counts time up to a duration. Update advances it by the frame's delta time times a multiplier;
/// Reset restarts it from zero, Stop halts it at zero until the next Reset.
/// </summary>
public class Timer
{
    float duration;
    bool unscaledTime;
    bool loop;
    bool isRunning;
    float elapsed;

    public Timer(float duration, bool unscaledTime, bool startNow, bool loop)
    {
        this.duration = duration;
        this.unscaledTime = unscaledTime;
        this.loop = loop;
        isRunning = startNow;
    }

    public bool isFinished { get { return isRunning && elapsed >= duration; } }

    public float clampedFractionCompleted { get { return duration > 0 ? Mathf.Clamp01(elapsed / duration) : (isRunning ? 1 : 0); } }

    public void Update(float multiplier = 1)
    {
        if (!isRunning)
            return;
        // A looping timer reports isFinished for one update, then starts its next round.
        if (loop && elapsed >= duration)
            elapsed -= duration;
        elapsed += (unscaledTime ? Time.unscaledDeltaTime : Time.deltaTime) * multiplier;
    }

    public void Reset()
    {
        elapsed = 0;
        isRunning = true;
    }

    public void Stop()
    {
        elapsed = 0;
        isRunning = false;
    }
}
