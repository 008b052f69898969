/*
 * Gives each renderer its own material instance at start, since reading Renderer.material clones
 * the shared material.
 */
using UnityEngine;

public class CreateMaterialInstance : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
		GetComponent<Renderer> ().material.renderQueue = GetComponent<Renderer> ().material.renderQueue;
	}
	
}
