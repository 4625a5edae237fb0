/*
 * Runs the player's combat state: health with a slow recharge in cover, weapon switching,
 * reloading, zoom, death, and aiming a mounted gun in machine-gun mode. State is shared through
 * statics such as anim, is_death, zoom, current_zoom, cover and start_charge, through UI statics
 * such as active_reload, and through fields of the auto_fire found each frame. A reload goes
 * reaload, which moves ammo and blocks fire, then re_active_reload, which re-enables it. A switch
 * goes base_switch, switch_weapone, then reactive_switch.
 */
using UnityEngine;

public class th_player : MonoBehaviour
{
    Rigidbody rb;
    public static Animator anim=null;
    public auto_fire fire_script;
    public GameObject[] weapons;
    public int current_weapon;

    public float current_health = 100;
    public float total_health = 100;
    bool can_switch;
    bool is_switching;
    public static bool is_death;


    public static bool zoom;
    bool can_zoom;
    public Camera cam;
    public static int current_zoom;

    public static Transform ejector;

    //cover system
    public static bool cover;
    public static bool start_charge;
    public GameObject cover_canvas;
    UI ui_script;

    //machine gun 
    public bool gun_machine_MOD;
    public Transform machine_gun, target;

    void Start()
    {
        cover_canvas = GameObject.FindGameObjectWithTag("canvas");
        ui_script = GameObject.FindGameObjectWithTag("ui").GetComponent<UI>();
        anim = GetComponent<Animator>();
        rb = GetComponent<Rigidbody>();
        can_switch = true;
        can_zoom = true;
        is_death = false;
        cover = false;
        current_zoom = 0;
        // With total_health at 100, this sets health to 1, so health runs on a 0–1 scale; damage
        // values use that scale, and cover refills it only up to 0.5.
        current_health = total_health / 100;
        gun_machine_MOD = game_manager.active_mg;
    

    }

    void Update()
    {

        // Re-found every frame so it follows the active weapon's auto_fire.
        fire_script = FindObjectOfType<auto_fire>();
        zoom_system();
        cover_system();
        rotate_gm();

    }

    /// <summary>
    /// Ends a reload: resets the reload animator value, re-enables fire and marks the reload UI
    /// active. ammo_to_reload is cleared only when ammo isn't infinite.
    /// </summary>
    public void re_active_reload()
    {
        anim.SetInteger("reload c", 0);
        fire_script.can_fire = true;
        if (auto_fire.RPG_SETTING)
        {
            auto_fire.rpg_reloading = false;
        }
        UI.active_reload = true;
        if(!fire_script.infinite_ammo)
        {
            fire_script.ammo_to_reload = 0;
        }
    }
    /// <summary>
    /// A factor of 10·deltaTime covers about 17% of the remaining angle per frame at 60 fps.
    /// </summary>
    void rotate_gm()
    {
        if(gun_machine_MOD)
        {
            Vector3 rotPo = target.transform.position - machine_gun.transform.position;
            machine_gun.transform.rotation = Quaternion.Slerp(machine_gun.transform.rotation,
                    Quaternion.LookRotation(rotPo), 10 * Time.deltaTime);
        }
    }
    public void re_active_reload2()
    {
        Debug.Log("2");
    
    }
    /// <summary>
    /// Moves ammo from reserve into the magazine; infinite ammo instead sets the magazine to
    /// total_ammo. For example, reserve 20 and needed 8 give reserve 12 and magazine +8, while
    /// reserve 5 and needed 8 give magazine +5 and reserve 0.
    /// </summary>
    public void reaload()
    {
        if (auto_fire.RPG_SETTING)
        {
            fire_script.audio_clip.Play();
        }
        if (auto_fire.RPG_SETTING)
        {
            auto_fire.normal_rocket.gameObject.SetActive(true);
        }
        if (fire_script.infinite_ammo)
        {
            fire_script.ammo = fire_script.total_ammo;

        }
        else if (fire_script.total_ammo >= fire_script.ammo_to_reload)
        {
            fire_script.total_ammo -= fire_script.ammo_to_reload;
            fire_script.ammo += fire_script.ammo_to_reload;

        }
        else
        {

            fire_script.ammo += fire_script.total_ammo;
            fire_script.total_ammo = 0;
        }
        camera_shaker.start_shake = false;
        fire_script.can_fire = false;
        if(auto_fire.RPG_SETTING)
        {
        auto_fire.rpg_reloading = true;
        }
        UI.active_reload = false;

    }
    public void cover_system()
    {
        if (start_charge)
        {

            // Regains 0.05 per second while in cover and alive, up to 0.5; from 0.2 it takes 6
            // seconds to get there.
            if (current_health < 0.5f && !is_death )
            {
                current_health = current_health + 0.05f * Time.deltaTime;
            }



        }
        // Cover hides the canvas and blocks fire. Leaving cover restores fire only when
        // UI.active_reload is true, so a reload still in progress stays blocked.
        if (cover)
        {
            cover_canvas.gameObject.SetActive(false);
            if (!gun_machine_MOD)
            {
                anim.SetBool("cover",true );
            }
            
            fire_script.can_fire = false;
            start_charge = true;


        }
        else
        {
            cover_canvas.gameObject.SetActive(true);
            if (!gun_machine_MOD)
            {
                anim.SetBool("cover", false);

            }
            
            start_charge = false;
            if (UI.active_reload)
            {
                fire_script.can_fire = true;
            }



            start_charge = false;


        }
    }

    public void base_switch(int i)
    {
        current_weapon = i;
        camera_shaker.start_shake = false;
        StartCoroutine(ui_script.die_marker());
        // A request made during a switch is refused, but current_weapon was already updated above,
        // so switch_weapone still shows the latest choice.
        if (is_switching)
        {
            can_switch = false;
        }
        else
        {
            can_switch = true;
        }
        if (can_switch)
        { 
            anim.SetBool("switch", true);
            fire_script.can_fire = false;
            is_switching = true;
        }
    }

    public void switch_weapone()
    {
        // Hides each weapon and re-shows current_weapon, leaving only it active, and drops any
        // zoom.
        foreach (GameObject w in weapons)
        {
            w.gameObject.SetActive(false);
            weapons[current_weapon].gameObject.SetActive(true);
            if(current_zoom == 1)
            {
                current_zoom = 0;
            }
        }
    }

    public void reactive_switch()
    {
        anim.SetBool("switch", false);
        anim.SetBool("fire", false);
        // Fire is re-enabled here only in RPG mode.
        if (auto_fire.RPG_SETTING)
        {
            fire_script.can_fire = true;
        }
        is_switching = false;

    }

    void death()
    {

        is_death = true;
        if (gun_machine_MOD)
        {
            anim.SetBool("die2", true);
        }
        else
        {
            anim.SetBool("die", true);
        }
        // A kinematic body stops physics motion; zoom is locked and reset.
        rb.isKinematic = true;
        fire_script.can_fire = false;
        is_switching = false;
        can_zoom = false;
        current_zoom = 0;


    }

    public void take_dammage(float i)
    {
        UI ui_script = GameObject.FindGameObjectWithTag("ui").GetComponent<UI>();
        StartCoroutine(ui_script.damage_player_ig());
        
       
        // Health drops only while it is positive, and death runs on every hit taken at or below
        // zero, not just the first.
        if (current_health > 0)
        {
            current_health -= i;
        }

        if (current_health <= 0)
        {
            death();
        }
    }


 

    /// <summary>
    /// Each call steps current_zoom from 0 to 1 and back to 0; the field of view set here is
    /// replaced by zoom_system with 40 or 60.
    /// </summary>
    public void Zoom()
    {

        Debug.Log(current_zoom);
        current_zoom++;
        cam.fieldOfView = 30;


        if (current_zoom > 1)
        {
            current_zoom = 0;
        }


    }


    void zoom_system()
    {

        if (Input.GetKeyDown(KeyCode.Z))
        {
            Zoom();



        }
        // Only 0 and 1 change the zoom flag; any other value keeps the previous state.
        switch (current_zoom)
        {
            case 0:
                zoom = false;

                break;

            case 1:
                zoom = true;

                break;


        }
        if (zoom)
        {

            cam.fieldOfView = 40;
        }
        else
        {
            cam.fieldOfView = 60;

        }
    }


}
