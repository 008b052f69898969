/*
 * Moves this object to the mouse's world position on every frame.
 */
using UnityEngine;

public class FollowMouse : MonoBehaviour
{
	private void Update()
	{
		base.transform.position = Extensions.GetMouseWorldPos();
	}
}
