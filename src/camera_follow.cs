/*
 * Turns and moves a camera rig: Update adds right-stick and mouse axes, scales them by
 * input_sensitivity and deltaTime into yaw rotY and pitch rotX, clamps pitch to ±clamp_angle and
 * sets the world rotation, and LateUpdate then moves the rig toward camera_follow_obj. When the
 * player's gun_machine_MOD is set, Update also copies Fire1, UI.active_reload, th_player.cover and
 * th_player.is_death into animator parameters. Start locks and hides the cursor and needs an
 * object tagged "Player" with a th_player component.
 */
using UnityEngine;

public class camera_follow : MonoBehaviour {


	public static Animator          anim;
	public GameObject camera_follow_obj;

    private Vector3 followPOS;

	public GameObject camera_obj;
	public GameObject player_obj;

	public float clamp_angle = 80.0f;
	public float input_sensitivity = 150.0f;
	public float camera_move_speed = 120.0f;
	public float cam_distanceX_to_player;
	public float cam_distanceY_to_player;
	public float cam_distanceZ_to_player;
	public float mouseX;
	public float mouseY;
	public float final_inputX;
	public float final_inputZ;
	public float smoothX;
	public float smoothY;
	public float rotY = 0.0f;
	public float rotX = 0.0f;

    public float speeed;
    th_player player_script;

	void Start () 
	{
        anim = GetComponent<Animator>();
        Vector3 rot = transform.localRotation.eulerAngles;
        rotY = rot.y;
        rotX = rot.x;
        ControlFreak2.CFCursor.lockState = CursorLockMode.Locked;
        ControlFreak2.CFCursor.visible = false;
        player_script = GameObject.FindGameObjectWithTag("Player").GetComponent<th_player>();
    }
	
	void Update () 
	{
        float inputX = ControlFreak2.CF2Input.GetAxis ("RightStickHorizontal");
		float inputZ = ControlFreak2.CF2Input.GetAxis ("RightStickVertical");


        mouseX = ControlFreak2.CF2Input.GetAxis("Mouse X");
        mouseY = ControlFreak2.CF2Input.GetAxis("Mouse Y");
        final_inputX = inputX + mouseX;
		final_inputZ = inputZ + mouseY;

		// Example: input 1, sensitivity 150 and deltaTime 0.02 turn 3 degrees that frame.
		rotY += final_inputX * input_sensitivity * Time.deltaTime;
		rotX += final_inputZ * input_sensitivity * Time.deltaTime;

		rotX = Mathf.Clamp (rotX, -clamp_angle, clamp_angle);

		// Pitch is negated so positive vertical input tilts the view upward.
		Quaternion localRotation = Quaternion.Euler(-rotX, rotY, 0.0f);
		transform.rotation = localRotation;

        if (player_script.gun_machine_MOD)
        {
            if (ControlFreak2.CF2Input.GetButton("Fire1"))
            {
                anim.SetBool("fire", true);
            } else
            {
                anim.SetBool("fire", false);
            }
            // "reload" is true while UI.active_reload is false, which auto_fire's reload paths
            // set.
            if (!UI.active_reload)
            {
                anim.SetBool("reload", true);
            } else
            {
                anim.SetBool("reload", false);
            }

            if (th_player.cover)
			{
				// This flag goes to th_player's animator, not to this object's.
				th_player.anim.SetBool("camera", true);
			}
			else 
			{
               th_player.anim.SetBool("camera", false);
           }
           if (th_player.is_death)
           {
               // Set but never cleared in this class.
               anim.SetBool("die", true);
           }
        }
    }
	
	void LateUpdate () 
	{
		cameraUpdater ();
	}
	
	void cameraUpdater ()
	{
		Transform target          = camera_follow_obj.transform;
		float step                = camera_move_speed * Time.deltaTime;
		// MoveTowards never overshoots: at 120 units per second and deltaTime 0.02 the rig moves
		// at most 2.4 units that frame.
		transform.position        = Vector3.MoveTowards (transform.position, target.position, step);		
	}
}
