using UnityEngine;

public class rocket : MonoBehaviour
{
    Rigidbody rb;
    // Use this for initialization
    void Start()
    {
        rb = GetComponent<Rigidbody>();
        // The force is read from rocket_luncher.range once, at spawn.
        rb.AddForce(rocket_luncher.range);
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}
    private void OnTriggerEnter(Collider other)
    {
        if(other.tag == "wall")
        {
            // Turning kinematic on touching "wall" stops the rocket where it is.
            rb.isKinematic = true;
        }
    }
}
