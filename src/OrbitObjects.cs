/*
 * Holds an angular speed field; its Start and Update bodies are empty.
 */
using UnityEngine;

public class OrbitObjects : MonoBehaviour
{
    public float angularSpeed;

    void Start ()
    {}
	
	void Update ()
    {
        
	}
}
