using UnityEngine;

public class damage_coll : MonoBehaviour {

    /// <summary>
    /// Static, so every damage_coll shows or hides its canvas from the last trigger any instance
    /// saw.
    /// </summary>
    public static bool trigger;
    public GameObject canvas;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

        if (trigger)
        {
            canvas.SetActive(true);
        }else
        {
            canvas.SetActive(false);
        }
	}

    public void OnTriggerEnter(Collider other)
	{
        // Any non-enemy trigger contact hides the overlay.
        if (other.CompareTag("enemy")) {
            trigger = true;
        } else
        {
            trigger = false;
        }


	}

    public void OnTriggerExit(Collider other)
    {
        // The enemy leaving the volume hides the overlay again.
        if (other.CompareTag("enemy")) {
            trigger = false;
        }
    }
}
