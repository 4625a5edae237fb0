/*
 * Launches a spawned shell: Start gives it a random torque through the required ConstantForce,
 * each axis an integer from -180 to 179 since the int Random.Range excludes its maximum, and a
 * velocity of speed_shell along auto_fire.ejector's forward; the first trigger contact disables
 * the force and destroys the shell.
 */
using UnityEngine;

[RequireComponent( typeof(ConstantForce))] 
public class bullet_shel : MonoBehaviour {
    // Calculate Random Torque For Bullet Shell
	public Vector3 turn_force;
	ConstantForce force_component;

    public Vector3 duration;
	
	Rigidbody rb;
	public float speed_shell;
    public static Transform ejector;
	void Start () 
	{
		force_component = GetComponent<ConstantForce>();
		rb   = GetComponent<Rigidbody>();
        turn_force.x = Random.Range(-180, 180);
        turn_force.y = Random.Range(-180, 180);
        turn_force.z = Random.Range(-180, 180);
		force_component.torque = turn_force;

        rb.velocity   = auto_fire.ejector.transform.forward * speed_shell;
	}
    void OnTriggerEnter (Collider other)
	{
		force_component.enabled = false;
		Destroy (gameObject);
	}

}
