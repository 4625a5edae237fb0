/*
 * Makes this body's colliders solid at start. Entering a trigger tagged "ex2" or "p damage" turns
 * its rigidbodies non-kinematic so physics takes over. The colllll flag gates both steps.
 */
using UnityEngine;
public class rb_control : MonoBehaviour
{
    public Rigidbody[] rb;
    public Collider[] coll;
    public bool colllll = true;
    // Use this for initialization
    void Start()
    {
        if (colllll)
        {
            foreach (Collider coll in coll)
            {
                coll.enabled = true;
                coll.isTrigger = false;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
    public void active_ik()
    {
        if (colllll)
        {
            foreach (Rigidbody rb in rb)
            {
                // Clearing isKinematic hands each body to the physics engine, so it begins
                // reacting to gravity and collisions.
                rb.isKinematic = false;
            }
        }
    }


    public void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("ex2"))
        {
            active_ik();
        }
        if (other.CompareTag("p damage"))
        {
            active_ik();
        }

    }
}
