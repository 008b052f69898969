/*
 * Keeps its GameObject alive across scene loads, starting from its first Start call.
 */
using UnityEngine;

public class DontDestroyOnLoad : MonoBehaviour
{
	void Start () {
		DontDestroyOnLoad (gameObject);
	}
}
