/*
 * After panDelay seconds, starts a radial blur pan and then eases the orthographic size toward
 * orthoSize each frame.
 */
using UnityEngine;

public class ZoomInStart : MonoBehaviour {
    public float orthoSize;
    public float speed;
    public float panDelay;
    Camera cam;
    bool start;
	void Start () {
        cam = GetComponent<Camera> ();
        // PanFX is invoked by its string name, so renaming the method breaks the delayed start.
        Invoke("PanFX", panDelay);
	}

	void Update () {
        if(start){
            cam.orthographicSize = Mathf.Lerp(cam.orthographicSize, orthoSize, Time.deltaTime * speed);
        }
	}

    void PanFX(){
        Common.IFXManager.StartRadialBlurPan();
        start = true;
    }
}
