/*
 * Controls an enemy soldier. On Start it claims either the next free cover point or, once every
 * cover point is taken, a go point, using the shared counters in game_manager. Cover soldiers walk
 * to their point and fire only when the player is within 5 units, or during cover_fire. Go-point
 * soldiers walk to their point, then chase the player and stop a random 20 to 49 units away to
 * shoot. Shots are raycasts that damage the player at a slower rate than they fire, and death
 * reports the kill to enemy_generator and UI.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class enemy_soldier : MonoBehaviour {
	private Animator anim;
	private NavMeshAgent agent;
	private Collider coll;
	private AudioSource audio_clip;
	public AudioClip [] sfx;
	public GameObject canvas;
	public GameObject [] go_position;
	public GameObject [] go_position_cover;
	/// <summary>
	/// Index of the last cover point; a new soldier takes cover only while
	/// game_manager.current_cover is below it.
	/// </summary>
	public	static int accept_cover;
	public Transform player_position;
	public Transform rot_position;
	public Transform ray_rotation;
	public float speed=10f;
	public float stop_distance=10f;
	public float total_health=100f;
	public float current_health;
	public bool is_death;
	public bool can_fire=true;
	private bool follow_player;
	private bool in_cover;
	public GameObject muzzle;
	public float fire_rate;
	public float next_fire;
	public float fire_duration =50f;
	public GameObject ray;
	public float next_dammage;
	public float player_dammage=0.01f;
	public static bool cover_mode=true;
	public bool to_cover;
	public int c_cover;
	public int c_go;
	public static Vector3 mooooo;
	/// <summary>
	/// Random 20 to 49, used as stop_distance once the soldier starts chasing the player.
	/// </summary>
	private int player_distance;
	private UI ui_script;
	public GameObject explode;
	public GameObject weapone;
	public int currnt_ammo;
	public int total_ammo;
	private bool reloading;
	private th_player player_script;
	/// <summary>
	/// Disables the collider 0.3 seconds after death.
	/// </summary>
	IEnumerator collider_d()
	{
		yield return new WaitForSeconds(0.3f);
		coll.enabled = false;
	}
	/// <summary>
	/// Timeline: for the first 2 seconds the soldier is hidden and cannot fire, with the cover fire
	/// animation starting at 1 s. From 2 s to 5 s it is exposed and can fire, then it hides again.
	/// The collider tag switches between "none" and "enemy" in step.
	/// </summary>
	IEnumerator cover_fire()
	{
		in_cover = true;
		GetComponent<Collider> ().tag = "none";
		can_fire = false;
		yield return new WaitForSeconds(1f);
		Debug.Log ("fire");
		anim.SetBool ("cover fire", true);
		yield return new WaitForSeconds(1f);
		in_cover = false;
		GetComponent<Collider> ().tag = "enemy";
		can_fire = true;
		yield return new WaitForSeconds(3f);
		anim.SetBool ("cover fire", false);
		in_cover = true;
		GetComponent<Collider> ().tag = "none";
		can_fire = false;
	}
	void Start()
	{
		anim = GetComponent<Animator>();
		agent = GetComponent<NavMeshAgent>();
		coll = GetComponent<Collider> ();
		audio_clip = GetComponent<AudioSource> ();
		go_position = GameObject.FindGameObjectsWithTag ("go_pos");
		go_position_cover = GameObject.FindGameObjectsWithTag ("cover_pos");
		player_dammage = 0.01f;
		player_script = GameObject.FindGameObjectWithTag ("Player").GetComponent<th_player> ();
		// Health is kept on a 0 to 1 scale: a total_health of 100 gives 1, so one take_dammage(1)
		// kills.
		current_health = total_health/100f;
		muzzle.gameObject.SetActive (false);
		weapone.gameObject.SetActive (true);
		canvas.gameObject.SetActive (true);
		coll.enabled = true;
		agent.enabled = true;
		is_death = false;
		player_position = GameObject.FindGameObjectWithTag ("player position").transform;
		rot_position = GameObject.FindGameObjectWithTag ("rotate position").transform;
		ray_rotation = GameObject.FindGameObjectWithTag ("direction").transform;
		ui_script = GameObject.FindGameObjectWithTag ("ui").GetComponent<UI> ();
		anim.enabled = true;
		// Example: three cover points give accept_cover 2. With current_cover starting at -1, the
		// first three soldiers get c_cover 0, 1 and 2. The fourth finds current_cover at 2, not
		// below 2, and takes a go point.
		accept_cover = go_position_cover.Length-1;
		player_distance = Random.Range (20, 50);
		// c_cover and c_go are read before the counters are incremented below, so each equals the
		// index this soldier claims.
		c_cover = game_manager.current_cover + 1;
		c_go = game_manager.current_go + 1;
		if (game_manager.current_cover < accept_cover) 
		{
			game_manager.current_cover++;
			enemy_generator.enemy_follow=false;
			cover_mode = true;
			to_cover = true;
		} 
		else 
		{
			game_manager.current_go++;
			enemy_generator.enemy_follow = true;
			// When the claimed go point is the last one, the counter returns to -1, so the next
			// soldier starts again at go point 0.
			if (c_go >= go_position.Length-1) 
			{
				game_manager.current_go = -1;
			}
			cover_mode = false;
			to_cover = false;
		}
	}
	/// <summary>
	/// While reloading, move_normal is skipped, so a go-point soldier stands still until
	/// re_active_reload runs.
	/// </summary>
	void Update()
	{
		if(!is_death)
		{
			rotation ();
			if (to_cover) {
				move_cover ();
			} else if(!reloading) 
			{
				move_normal ();
			}
		}
	}
	/// <summary>
	/// First walks to go point c_go; once within stopping distance of it, follow_player stays true
	/// for good. After that it chases the player while farther than stop_distance, otherwise it
	/// stands and fires. Setting speed to 0 lets rotation turn the soldier toward its target, and
	/// the new speed reaches the agent on the next frame.
	/// </summary>
	void move_normal()
	{
		agent.speed = speed;
		agent.stoppingDistance = stop_distance;
		if (follow_player) {
			if (Vector3.Distance (transform.position, player_position.position) > stop_distance) {
				agent.SetDestination (player_position.position);
				stop_distance = player_distance;
				anim.SetBool ("move", true);
				speed = 10f;
			} else {
				anim.SetBool ("move", false);
				fire ();
				speed = 0f;
			}
		} else {
			agent.SetDestination (go_position [c_go].transform.position);
		}
		if (Vector3.Distance (transform.position, go_position [c_go].transform.position) < agent.stoppingDistance) {
			follow_player = true;
		}
	}
	/// <summary>
	/// On reaching its cover point the soldier crouches and stops. If the player comes within 5
	/// units, it stands, becomes tagged "enemy" and fires.
	/// </summary>
	void move_cover()
	{
		agent.speed = speed;
		agent.stoppingDistance = stop_distance;
		agent.SetDestination (go_position_cover [c_cover].transform.position);
		if (Vector3.Distance (transform.position, go_position_cover [c_cover].transform.position) < agent.stoppingDistance) {
			anim.SetBool ("cover", true);
			speed = 0f;
			muzzle.gameObject.SetActive (false);
		}
		if (Vector3.Distance (transform.position, player_position.position) < 5f) {
			anim.SetBool ("stand", true);
			this.GetComponent<Collider> ().tag = "enemy";
			fire ();
			can_fire = true;
		} else {
			anim.SetBool ("stand", false);
		}
	
	}
	public void fire_in_cover()
	{
		StartCoroutine (cover_fire ());
	}
	/// <summary>
	/// The body and ray turn toward their targets only while the soldier is stopped, whereas the
	/// canvas always faces rot_position. Each Slerp moves a rate-times-deltaTime fraction of the
	/// way.
	/// </summary>
	void rotation()
	{
		if (speed <= 0) {
			var rot = rot_position.transform.position - transform.position;
			transform.rotation = Quaternion.Slerp (transform.rotation, Quaternion.LookRotation (rot), 2f * Time.deltaTime);
			var ray_rot  = ray_rotation.transform.position - ray.transform.position;
			ray.transform.rotation = Quaternion.Slerp (ray.transform.rotation, Quaternion.LookRotation (ray_rot), 6f * Time.deltaTime);
		}
		var tar  = rot_position.transform.position - canvas.transform.position;
		canvas.transform.rotation = Quaternion.Slerp(canvas.transform.rotation,Quaternion.LookRotation(tar), 10f * Time.deltaTime);
	}
	/// <summary>
	/// Disables movement, animation and collision, hides the health canvas, shows the explosion and
	/// removes the object after 5 seconds.
	/// </summary>
	void death()
	{
		is_death = true;
		canvas.gameObject.SetActive (false);
		StartCoroutine (ui_script.die_image());
		StartCoroutine (collider_d ());
		Destroy (weapone.gameObject);
		agent.enabled = false;
		can_fire = false;
		UI.af = false;
		UI.ab = false;
		UI.ar = false;
		UI.al = false;
		Destroy (this.gameObject,5f);
		explode.gameObject.SetActive (true);
		anim.enabled = false;
		this.coll.enabled = false;
	}
	public void take_dammage(float i)
	{
		if (current_health > 0) {
			current_health -= i;
			Debug.Log (current_health);
		}
		// A soldier already dead is neither killed nor counted again.
		if (current_health <= 0 && !is_death) {
			death ();
			enemy_generator.enemy_destroy+=1;
			UI.enemy_die+=1;
			Debug.Log (enemy_generator.enemy_destroy);
		}
	}
	/// <summary>
	/// The muzzle is visible only on frames where a shot is actually fired. Ammo is counted only
	/// outside cover mode.
	/// </summary>
	public void fire()
	{
		if (can_fire) {
			muzzle.gameObject.SetActive (true);
			if (Time.time > next_fire) {
				next_fire = Time.time + fire_rate;
				ray_system ();
				if(!to_cover)
				{
					currnt_ammo -= 1;
					if (currnt_ammo <= 0) 
					{
						reload_system ();
					}
				}
				audio_clip.clip = sfx [0];
				audio_clip.Play ();
			} 
			else
			{
				muzzle.gameObject.SetActive (false);
			}
		}else
		{
			muzzle.gameObject.SetActive (false);
		}
	}
	/// <summary>
	/// Ammo is refilled at once, but can_fire and reloading stay off until re_active_reload runs.
	/// </summary>
	void reload_system()
	{
		anim.SetBool ("reload", true);
		reloading = true;
		can_fire = false;
		currnt_ammo = total_ammo;
		muzzle.gameObject.SetActive (false);
	}
	void re_active_reload()
	{
		anim.SetBool ("reload", false);
		reloading = false;
		can_fire = true;
	}
	public void ray_system()
	{
		Vector3 forward = ray.transform.forward;
		Debug.DrawRay (ray.transform.position, forward * fire_duration,Color.red);
		RaycastHit hit;
		if (Physics.Raycast (ray.transform.position, ray.transform.forward, out hit, fire_duration)) 
		{
			UI ui_script = GameObject.FindGameObjectWithTag ("ui").GetComponent<UI> ();
			if (Time.time > next_dammage)
			{
				// The damage cooldown is five times the shot interval: with fire_rate 0.2, the
				// player is hit at most once per second. Any ray hit restarts it, not only hits on
				// the player.
				next_dammage = Time.time + fire_rate * 5f;
				if (hit.collider.CompareTag ("Player")||hit.collider.CompareTag ("front")||
					hit.collider.CompareTag ("back")||hit.collider.CompareTag ("left")||hit.collider.CompareTag ("right"))
				{
					Debug.Log ("hit");
					if (!th_player.cover) 
					{
						player_script.take_dammage (player_dammage);
					}
				}
				// A direction arrow for the side that was hit appears only while the player is out
				// of cover.
				if (!th_player.cover) 
				{
					if (hit.collider.CompareTag ("front")) 
					{
						StartCoroutine (ui_script.f_arrow ());
					}
					if (hit.collider.CompareTag ("back")) 
					{
						StartCoroutine (ui_script.b_arrow ());
					}
					if (hit.collider.CompareTag ("left")) 
					{
						StartCoroutine (ui_script.l_arrow ());
					}
					if (hit.collider.CompareTag ("right")) 
					{
						StartCoroutine (ui_script.r_arrow ());
					}
				}
			}
		}
	}
	/// <summary>
	/// Each trigger tagged "ex2" or "p damage" deals 1, which is a full kill on the 0 to 1 health
	/// scale.
	/// </summary>
	public void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag ("ex2")) 
		{
			take_dammage (1);
		}
		if (other.CompareTag ("p damage"))
		{
			take_dammage (1);
		}
	}
}
