/*
 * Drives a tank along a NavMeshAgent to a tagged point and, once there, shoots at the player by
 * raycasting from a turret ray origin, which hurts the player and starts UI direction-arrow
 * coroutines. Each frame Update sets the health bar fill, moves the tank and turns its head, ray
 * origin and health canvas toward the player. Health is held as a 0–1 fraction, so hits subtract
 * fractions. When health reaches zero, destroy stops aiming and firing, shows the burn objects,
 * clears the UI arrow flags and removes the tank ten seconds later.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class TANK : MonoBehaviour {
    private NavMeshAgent agent;
    private Animator anim;
    private AudioSource sound;
    public GameObject canvas;
    public Image h_bar;
    public Transform go_position;
    public Transform player_position;
    public float speed;
    public float stop;
    public float fire_rate = 0.5f;
    public Transform Base;
    public Transform head;
    public float next_fire;
    public bool can_fire;
    public GameObject muzzle;
    public Transform ray_position;
    public GameObject bullet_hole;
    public Transform ex_position;
    public float total_health = 100;
    public float current_health;
    public bool is_destroy;
    public Collider coll;
    public GameObject[] burn;
    private th_player player_script;
    void Start () {
        // Calls start_s 0.1 seconds after Start, and start_s starts the rising engine sound.
        InvokeRepeating("start_s", 0.1f, 0);
        player_script = GameObject.FindGameObjectWithTag("Player").GetComponent<th_player>();
        enemy_generator.current_boss++;
        canvas.gameObject.SetActive(true);
        agent = GetComponent<NavMeshAgent>();
        anim = GetComponent<Animator>();
        coll = GetComponent<Collider>();
        sound = GetComponent<AudioSource>();
        go_position = GameObject.FindGameObjectWithTag("tankgp").transform;
        player_position = GameObject.FindGameObjectWithTag("playerpos").transform;
        ex_position = GameObject.FindGameObjectWithTag("tankexpos").transform;
        muzzle.gameObject.SetActive(false);
        foreach (GameObject i in burn)
        {
            i.SetActive(false);
        }
        is_destroy = false;
        // With the default total_health of 100 this gives 1.0, a full bar, because
        // Image.fillAmount runs from 0 to 1.
        current_health = total_health / 100f;
    }
	void Update () {
        h_bar.fillAmount = current_health;
        move();
        rotation();
    }
    /// <summary>
    /// Raises the engine volume in steps from 0.2 to 0.8 over eleven seconds.
    /// </summary>
    private IEnumerator start_sound()
    {//開始時的引擎聲
        sound.volume = 0.2f;
        yield return new WaitForSeconds(1f);
        sound.volume = 0.4f;
        yield return new WaitForSeconds(4f);
        sound.volume = 0.6f;
        yield return new WaitForSeconds(6f);
        sound.volume = 0.8f;
    }
    /// <summary>
    /// Lowers the volume in three steps over three seconds and then stops the AudioSource.
    /// </summary>
    private IEnumerator stop_sound()
    {//停下時的引擎聲（漸弱）
        sound.volume = 0.7f;
        yield return new WaitForSeconds(1f);
        sound.volume = 0.5f;
        yield return new WaitForSeconds(1f);
        sound.volume = 0.3f;
        yield return new WaitForSeconds(1f);
        sound.Stop();
    }
    void start_s()
    {
        // The coroutine is started by its name so that StopCoroutine("start_sound") in move can
        // stop it. Unity only stops string-started coroutines by their name.
        StartCoroutine("start_sound");
    }
    private void move()
    {//移動功能
        agent.speed = speed;
        agent.stoppingDistance = stop;
        // stop is also given to the agent as its stopping distance, so the tank keeps getting a
        // destination until it is within that range.
        if (Vector3.Distance(transform.position, go_position.transform.position) > stop) 
        {
            agent.SetDestination(go_position.transform.position);
        }
        else
        {
            // On arrival the engine sound fades out once; speed stays 0 from then on.
            if (speed > 0)
            {
                speed = 0;
                StartCoroutine(stop_sound());
                StopCoroutine("start_sound");
            }
            // fire runs every frame once the tank has arrived, and the cooldown inside it limits
            // how often it shoots.
            fire();
        }
    }
    private void rotation()
    {//紅外線與朝向位置的各組件讓他可以面向我方
        if (!is_destroy)
        {
            Vector3 h = player_position.transform.position - head.transform.position;
            // The turn rates differ: the canvas turns fastest, at factor 10, and the ray origin
            // slowest, at factor 2. The ray origin decides where fire's raycast points.
            head.transform.rotation = Quaternion.Slerp(head.transform.rotation, Quaternion.LookRotation(h), 4 * Time.deltaTime);
            Vector3 r = player_position.transform.position - ray_position.transform.position;
            ray_position.transform.rotation = Quaternion.Slerp(ray_position.transform.rotation, Quaternion.LookRotation(r), 2 * Time.deltaTime);
            Vector3 c = player_position.transform.position - canvas.transform.position;
            canvas.transform.rotation = Quaternion.Slerp(canvas.transform.rotation, Quaternion.LookRotation(c), 10 * Time.deltaTime);
        }
    }
    private void fire()
    {
        Vector3 r = ray_position.transform.forward;
        Debug.DrawRay(ray_position.transform.position, r * 100, Color.blue);
        RaycastHit h;
        if (Physics.Raycast(ray_position.transform.position, ray_position.transform.forward, out h, 100))
        {
            UI ui = GameObject.FindGameObjectWithTag("ui").GetComponent<UI>();
            // With fire_rate 0.5, a shot at Time.time 3.0 sets next_fire to 3.5, so no shot can
            // follow until after 3.5.
            if (!is_destroy && can_fire && Time.time > next_fire)
            {
                if (h.collider.CompareTag("Player") || h.collider.CompareTag("front") || h.collider.CompareTag("back") || h.collider.CompareTag("left") || h.collider.CompareTag("right"))
                {
                    next_fire = Time.time + fire_rate;
                    muzzle.gameObject.SetActive(true);
                    Debug.Log("ex");
                    Instantiate(bullet_hole, ex_position.transform.position, ex_position.transform.rotation);
                    // While the static th_player.cover is true, the shot is still shown but deals
                    // no damage.
                    if (!th_player.cover)
                    {
                        player_script.take_dammage(0.15f);
                    }
                }
                if (!th_player.cover)
                {
                    if (h.collider.CompareTag("front"))
                    {
                        StartCoroutine(ui.f_arrow());
                    }
                    if (h.collider.CompareTag("back"))
                    {
                        StartCoroutine(ui.b_arrow());
                    }
                    if (h.collider.CompareTag("left"))
                    {
                        StartCoroutine(ui.l_arrow());
                    }
                    if (h.collider.CompareTag("right"))
                    {
                        StartCoroutine(ui.r_arrow());
                    }
                }
            }
            else
            {
                // The muzzle flash is hidden whenever the ray hits but firing is not allowed, for
                // example during the cooldown.
                muzzle.gameObject.SetActive(false);
            }
        }
    }
    public void take_damage(float e)
    {
        // Health goes down only while it is above zero. The check below then triggers destruction
        // once it drops to zero or below.
        if (current_health > 0)
        {
            current_health -= e;
        }
        if (current_health <= 0)
        {
            destroy();
            enemy_generator.enemy_destroy++;
            UI.machine_destroy++;
        }
    }
    void destroy()
    {
        is_destroy = true;
        canvas.gameObject.SetActive(false);
        speed = 0;
        // Retags the collider's object so that tag checks which matched it before no longer match.
        coll.tag = "none";
        foreach(GameObject i in burn)
        {
            i.SetActive(true);
        }
        UI.af = false;
        UI.ab = false;
        UI.ar = false;
        UI.al = false;
        Debug.Log("T destroy");
        // The delay keeps the burning wreck visible for ten seconds before the object is removed.
        Destroy(gameObject, 10f);
    }
    public void OnTriggerEnter(Collider other)
    {
        // Each hit from an ex2-tagged trigger removes 0.25, a quarter of full health, so four hits
        // destroy the tank.
        if(!is_destroy && other.CompareTag("ex2"))
        {
            take_damage(0.25f);
        }
    }
}
