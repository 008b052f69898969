/*
 * Animates a pop-up message in and out. DisplayMessage sets the text, shows the holder and
 * schedules RemoveMessage. Update grows the holder's scale toward its starting size while a
 * message is requested and shrinks it toward zero otherwise. DisableText then hides the holder and
 * stops its animations 2.5 seconds after removal. ScalerAnimation and PPRotater must sit on the
 * same object, because they are read in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class FSMessageCaller : MonoBehaviour
{
	private void Start()
	{
		// The authored scale is stored before the holder is collapsed, since it is the target the
		// pop-up grows back to.
		this.initialScale = this.holder.transform.localScale;
		this.holder.transform.localScale = Vector3.zero;
		this.sa = base.GetComponent<ScalerAnimation>();
		this.ppr = base.GetComponent<PPRotater>();
	}

	private void Update()
	{
		if (this.requestedMessage)
		{
			this.holder.transform.localScale = Vector3.Lerp(this.holder.transform.localScale, this.initialScale, Time.deltaTime * this.apparationSpeed);
		}
		else
		{
			// Shrinking runs three times faster than appearing.
			this.holder.transform.localScale = Vector3.Lerp(this.holder.transform.localScale, Vector3.zero, Time.deltaTime * this.apparationSpeed * 3f);
		}
	}

	public void DisplayMessage(string message, float time)
	{
		// A new request is ignored while a message is still showing.
		if (!this.requestedMessage)
		{
			this.text.text = message;
			this.requestedMessage = true;
			// This cancels a pending hide left over from an earlier message, so the holder is not
			// switched off while it is appearing again.
			base.CancelInvoke("DisableText");
			this.holder.SetActive(true);
			this.sa.enabled = (this.ppr.enabled = true);
			base.Invoke("RemoveMessage", time);
		}
	}

	public void RemoveMessage()
	{
		this.requestedMessage = false;
		base.Invoke("DisableText", 2.5f);
	}

	private void DisableText()
	{
		this.holder.SetActive(false);
		this.sa.enabled = (this.ppr.enabled = false);
	}

	public Text text;

	public GameObject holder;

	public float apparationSpeed;

	private Vector3 initialScale;

	private bool requestedMessage;

	private ScalerAnimation sa;

	private PPRotater ppr;
}
