/*
 * Places this object once at startup, at the screen point that matches a viewport position of the
 * chosen camera, or of the main camera if none is assigned.
 */
using UnityEngine;

public class FixViewportPosition : MonoBehaviour
{
	private void Start()
	{
		if (this.cam == null)
		{
			this.cam = Camera.main;
		}
		this.UpdatePosition();
	}

	private void UpdatePosition()
	{
		// Positioning is skipped when running in the Windows editor.
		if (Application.platform != RuntimePlatform.WindowsEditor)
		{
			base.transform.position = this.cam.ViewportToScreenPoint(this.viewPortPosition);
			// The z of the converted point is replaced with the configured viewport z.
			base.transform.position = new Vector3(base.transform.position.x, base.transform.position.y, this.viewPortPosition.z);
		}
	}

	public Camera cam;

	public Vector3 viewPortPosition;

	public bool updateOnResChange;
}
