using UnityEngine;

/// <summary>
/// Holds no state or behaviour; logic added here runs on every object carrying it.
/// </summary>
public class weapon : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}
}
