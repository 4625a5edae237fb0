/*
 * Drives an allied soldier that walks with its NavMeshAgent to go_position, then stays there
 * facing the "fr transform" target. While can_fire allows, it counts down ammo and flashes its
 * muzzle; it deals no damage by firing. Two timers started in Start run independently: one briefly
 * enables d_colider every 18 to 24 seconds, and the other drops the soldier into a three-second
 * cover that blocks firing. A reload starts when ammo runs out and ends only when re_active_reload
 * is called.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class friend_soldier : MonoBehaviour {
	private Animator anim;
	private NavMeshAgent agent;
	public GameObject canvas;
	public Transform player_position;
	public float speed;
	public Transform go_position;
	public Transform ray;
	public Transform enemy_transform;
	public Transform ray_rotation;
	public float fire_rate=0.5f;
	private float next_fire;
	public float fire_rate2=0.5f;
	private float next_fire2;
	public int current_ammo;
	public int total_ammo;
	public bool can_fire=true;
	public GameObject muzzle;
	public bool to_cover;
	public GameObject d_colider;
	IEnumerator cover()
	{
		anim.SetBool ("cover", true);
		can_fire = false;
		yield return new WaitForSeconds(3f);
		anim.SetBool ("cover", false);
		can_fire = true;
	}
	IEnumerator damage_enemy()
	{
		d_colider.gameObject.SetActive (true);
		yield return new WaitForSeconds(0.1f);
		d_colider.gameObject.SetActive (false);
	}
	void d_enemy()
	{
		StartCoroutine (damage_enemy ());
	}
	void Start()
	{
		anim = GetComponent<Animator>();
		agent = GetComponent<NavMeshAgent>();
		// The int overload of Random.Range excludes its maximum, so the first pulse comes after 18
		// to 24 seconds and then repeats at a fixed interval in the same range.
		InvokeRepeating ("d_enemy", Random.Range (18, 25), Random.Range (18, 25));
		muzzle.SetActive (false);
		InvokeRepeating ("cover_system", Random.Range (1, 3), Random.Range (6, 12));
		player_position = GameObject.FindGameObjectWithTag ("playerpos").transform;
		enemy_transform = GameObject.FindGameObjectWithTag ("fr transform").transform;
		ray_rotation = GameObject.FindGameObjectWithTag ("fr rot").transform;
		to_cover = false;
	}
	void Update()
	{
		rotation ();
		move_system ();
	}
	void move_system()
	{
		agent.speed = speed;
		agent.SetDestination (go_position.transform.position);
		// Within 1 unit of go_position the soldier stops for good: to_cover switches rotation to
		// face the target, and fire_system runs every frame.
		if (Vector3.Distance (transform.position, go_position.transform.position) < 1f) {
			anim.SetBool ("fire", true);
			speed = 0;
			fire_system ();
			to_cover = true;
		}
	}
	void fire_system()
	{
		if (can_fire) {
			if (Time.time > next_fire) {
				next_fire = Time.time + fire_rate;
				current_ammo -= 1;
				if (current_ammo <= 0) {
					reload_system();
				}
			}
		}
		// The muzzle flashes on its own fire_rate2 timer, only on the frame that timer expires.
		if (can_fire && Time.time > next_fire2) {
			muzzle.SetActive (true);
			next_fire2 = Time.time + fire_rate2;
		} else {
			muzzle.SetActive (false);
		}
	}
	/// <summary>
	/// Ammo is refilled at once, but firing stays off until re_active_reload.
	/// </summary>
	void reload_system()
	{
		anim.SetBool ("reload", true);
		can_fire = false;
		current_ammo = total_ammo;
	}
	public void re_active_reload()
	{
		anim.SetBool ("reload", false);
		can_fire = true;
	}
	void cover_system()
	{
		StartCoroutine (cover ());
	}
	void rotation()
	{
		if (to_cover) {
			var rot = enemy_transform.transform.position - transform.position;
			transform.rotation = Quaternion.Slerp (transform.rotation, Quaternion.LookRotation (rot), 2f * Time.deltaTime);
			var ray_rot  = ray_rotation.transform.position - ray.transform.position;
			ray.transform.rotation = Quaternion.Slerp (ray.transform.rotation, Quaternion.LookRotation (ray_rot), 2f * Time.deltaTime);
		} else {
			var rot = go_position.transform.position - transform.position;
			transform.rotation = Quaternion.Slerp (transform.rotation, Quaternion.LookRotation (rot), 2f * Time.deltaTime);
		}
		var tar  = player_position.transform.position - canvas.transform.position;
		canvas.transform.rotation = Quaternion.Slerp(canvas.transform.rotation,Quaternion.LookRotation(tar), 10f * Time.deltaTime);
	}
}
