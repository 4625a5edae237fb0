/*
 * Shakes a camera while the static start_shake flag is on: each frame it offsets
 * camera.localPosition randomly within radius power and counts duration down by deltaTime times
 * slow_down_amount, and on reaching zero recenters the camera and restores duration, so a held
 * flag shakes again the next frame. Turning the flag off recenters every frame but leaves duration
 * where it stopped.
 */
using UnityEngine;

public class camera_shaker : MonoBehaviour {

    public Transform    camera;
    public bool        should_shake;
    public static bool start_shake;

    public float power = 0.7f;
    public float duration = 1.0f;
    public float slow_down_amount = 1.0f;


    float            initial_duration;

	// Use this for initialization
	void Start () {
        initial_duration = duration;
	}
	
	// Update is called once per frame
	void Update () {

        if (start_shake)
        {
            should_shake = true;
        } else 
        {
            should_shake = false;
            camera.localPosition = Vector3.zero;
        }
        

        if (should_shake)
        {
            if (duration > 0)
            {
                camera.localPosition = Random.insideUnitSphere * power;
                duration -= Time.deltaTime * slow_down_amount;

            } else
            {
                should_shake     = false;
                duration         = initial_duration;
                camera.localPosition = Vector3.zero;
            }
        }

	}
}
