using UnityEngine;

public class wall : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}
    private void OnTriggerEnter(Collider other)
    {
        // Any object tagged "block" is moved to the world origin on contact.
        if(other.tag == "block")
        {
            other.transform.position = new Vector3(0, 0, 0);
        }
    }
}
