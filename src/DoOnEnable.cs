/*
 * On enable, invokes the callbacks and selects a UI object; notOnStart skips the first activation,
 * because OnEnable runs before Start while hasStarted is still false.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class DoOnEnable : MonoBehaviour
{
	public GameObject select;
	public UnityEvent callbacks;
	bool hasStarted;
	public bool notOnStart;

	void Start ()
	{
		hasStarted = true;
	}

	void OnEnable ()
	{
		if (hasStarted || !notOnStart)
		{
			callbacks.Invoke();
			EventSystem.current.SetSelectedGameObject(select);
		}
	}
}
