using UnityEngine;

public class Shaker : MonoBehaviour
{
    public Vector2 shakeVector;
    public Vector2 shakeSpeed;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        Vector2 position = transform.localPosition;
        // Oscillates around the world origin, not the starting position, because the result is
        // written to world position.
        position.x = shakeVector.x * Mathf.Sin(Time.time * shakeSpeed.x);
        position.y = shakeVector.y * Mathf.Sin(Time.time * shakeSpeed.y);
        transform.position = position;

    }
}
