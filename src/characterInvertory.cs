using UnityEngine;

/// <summary>
/// No fields; both Unity callbacks are empty.
/// </summary>
public class characterInvertory : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
