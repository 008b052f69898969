using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Contains and displays the tiptexts information
/// </summary>
public class TipManager : MonoBehaviour
{
    /// <summary>
    /// Reference to the text in which we will display the title 
    /// with the current tip message
    /// </summary>
    public Text tipText;
    public float fadeSpeed;
    public float hideSpeed;
    public RectTransform rt;
    public float hiddenXPos;

    /// <summary>
    /// Queue for tips that will be displayed on the tip text
    /// </summary>
    private Queue<Tip> tipQueue = new Queue<Tip>();

    /// <summary>
    /// show and hide drive the panel slide in Update. At most one of them is true at a time.
    /// </summary>
    private bool show, hide;

    /// <summary>
    /// tells whether or not the currently displayed tip timeout is reached
    /// </summary>
    private bool noTip = true;

    private bool displayed  = true;
    private bool canClose = true;

	void Start ()
	{
	}

	void Update ()
	{
        // A new tip starts only after the previous one has fully faded, because noTip is set again
        // in TipErased.
        if (tipQueue.Count > 0 && noTip)
        {
            // Slides the panel in if it is hidden or still sliding out.
            if (!displayed || hide)
            {
                show = true;
                hide = false;
            }                

            noTip = false;
            // Keeps the panel from sliding out while this tip is on screen.
            canClose = false;

            Tip t = tipQueue.Dequeue();

            tipText.text = t.message;

            tipText.CrossFadeAlpha(1, fadeSpeed, false);

            // Lifecycle: the tip stays visible for `duration` seconds, fades for fadeSpeed
            // seconds, and then the next tip may start.
            Invoke("EraseCurrentTip", t.duration);
        }
        else if(displayed && canClose)
        {
            hide = true;
            show = false;
        }

        if(show)
        {
            // Eases toward the shown position at rate hideSpeed. The slide counts as done within 1
            // unit, because lerping never lands exactly.
            rt.anchoredPosition = new Vector2(Mathf.Lerp(rt.anchoredPosition.x, 0, Time.deltaTime * hideSpeed), rt.anchoredPosition.y);

            if(rt.anchoredPosition.x.FastApproximately(0, 1))
            {
                show = false;
                displayed = true;
            }
        }
        else if(hide)
        {
            rt.anchoredPosition = new Vector3(Mathf.Lerp(rt.anchoredPosition.x, hiddenXPos, Time.deltaTime * hideSpeed), rt.anchoredPosition.y);

            if (rt.anchoredPosition.x.FastApproximately(hiddenXPos, 1))
            {
                hide = false;
                displayed = false;
            }
        }
	}

	/// <summary>
	/// Adds a tip and its time to the queue
	/// </summary>
	/// <param name="t"></param>
	public void QueueTip(Tip t)
	{
		// When tips are switched off they are dropped, not queued. With no settings object, tips
		// are allowed.
		if (Common.settings && !Common.settings.showTips)
		{
			return;
		}

		// Tips with no duration or an empty message are ignored.
		if (t.duration > 0 && t.message != string.Empty)
		{
			tipQueue.Enqueue(t);
		}
	}

    /// <param name="msg"></param>
    /// <param name="time"></param>
    public void QueueTip(string msg, float time)
    {
        if (Common.settings && !Common.settings.showTips)
        {
            return;
        }

        if (time > 0 && msg != string.Empty)
		{
			tipQueue.Enqueue(new Tip(msg, time));
		}
	}

	private void EraseCurrentTip()
	{
		tipText.CrossFadeAlpha(0, fadeSpeed, false);

		Invoke("TipErased", fadeSpeed);
	}

	private void TipErased()
	{
		noTip = true;
        canClose = true;
	}

    public void CancelTips()
    {
        // Only the queue is cleared. The tip already on screen still runs its pending erase.
        tipQueue.Clear();

        hide = true;
        show = false;
    }
}

/// <summary>
/// Holds the data for a tip
/// </summary>
[System.Serializable]
public class Tip
{
	public string message; /// The text to be displayed
	public float duration; /// The time this message should stay on the screen

	public Tip(string msg, float time)
	{
		message = msg;
		duration = time;
	}
}
