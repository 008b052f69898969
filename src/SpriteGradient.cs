using UnityEngine;

public class SpriteGradient : MonoBehaviour
{
    public Gradient gradient;
    public float speed;
    private SpriteRenderer sr;

    // Start is called before the first frame update
    void Start()
    {
        sr = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        // Unscaled time keeps the colour moving while the game is paused.
        sr.color = gradient.Evaluate(Mathf.PingPong(Time.unscaledTime * speed, 1));
    }
}
