/*
 * Drives a weapon each frame: Update copies ammo and the RPG flag into statics, then rocket mode
 * runs auto-reload, crosshair tint and RPG_system, while other modes run reload_system and then
 * Auto_fire or semi_fire depending on auto_firing. Every shooting path first casts a ray from
 * ray_position and acts only while Fire1 is held and that ray hits something within
 * fire_direction, then requires can_fire, an elapsed next_fire time and ammo above zero. A bullet
 * shot decrements ammo, plays sfx[0], applies damage through enemy_dammage, spawns a shell through
 * Ejector and places an impact decal through fire_ray; a rocket shot instantiates the rocket
 * prefab instead. Reloads clear can_fire and UI.active_reload and pick a "reload c" animator
 * value, and within this class can_fire is set true only in Start.
 */
using UnityEngine;

public class auto_fire : MonoBehaviour
{
	
	/// <summary>
	/// Replaced in Start by the AudioSource on this object; sfx[0] plays for each bullet shot and
	/// sfx[1] for each reload, so sfx needs at least two clips.
	/// </summary>
	public    AudioSource      audio_clip;
	public    AudioClip[ ]     sfx;
    // Fire Rate
 	public    float      fire_rate = .5f;
	/// <summary>
	/// Starts at 0, so the first shot is never delayed.
	/// </summary>
	float       next_fire;
	
    // Calculate Ray Position For Direction
	public    float      fire_direction = 100;
	
    // Muzzle Flash Gameobject
	public    GameObject muzzle_flash;
	bool        is_fire;
	
    // For Stop An Fire System
	public    bool       can_fire;
	
    // For StopReload For Reloading System
	public    bool       can_reload;
	
    /// <summary>
    /// Set true when a rocket reload starts and reset only in Start; being static, every instance
    /// shares one value.
    /// </summary>
    public static bool       rpg_reloading;
    // Calculate Ray Position For Shooting
	public    Transform  ray_position;
	
    // Store 3 Bullet Hole Image
	public    GameObject[ ]      bullet_holes;
	
    /// <summary>
    /// Toggled by trace_mode on each shot: 1 shows trace[0], 2 shows trace[1], 3 hides both, and
    /// any other value leaves them as they were, so two entries are needed.
    /// </summary>
    public    GameObject[ ]      trace;

    /// <summary>
    /// Static, so one setting applies to every instance of this class.
    /// </summary>
    public static     int        trace_mode;

    // Damage To Enemy
	public    float      enemy_damage = 0.1f;

    /// <summary>
    /// Chooses Auto_fire when true and semi_fire when false, and selects "reload c" 1 or 2 for
    /// reloads.
    /// </summary>
    public    bool       auto_firing;
    public    bool       RPG;
    public static     bool       RPG_SETTING;
    /// <summary>
    /// Each shot requires it above zero; in finite mode Start overwrites it with current_ammo, so
    /// current_ammo acts as the magazine size.
    /// </summary>
    public    int        ammo;
    /// <summary>
    /// Not decremented in this class; a finite manual reload needs it above zero, while in infinite
    /// mode a reload is allowed whenever ammo is below it.
    /// </summary>
    public    int        total_ammo;
    public    int        current_ammo;
    public static     int        t_ammo;
    public    bool       infinite_ammo;

    /// <summary>
    /// Incremented once per finite-mode bullet or rocket shot and never reset in this class.
    /// </summary>
    public    int        ammo_to_reload;
    // Bullet Shell (Shooting System)
    public    GameObject bullet_shell;
     /// <summary>
     /// Static, so the last Start to run sets it for all instances; bullet_shel reads it to aim the
     /// shell's velocity.
     /// </summary>
     public static Transform   ejector;
    public static Transform  rocket_ejector;
    public    GameObject rocket;
    public static GameObject normal_rocket;
    UI         ui_script;
    void Start()
    {	
   
        audio_clip = GetComponent<AudioSource>();
        // Overrides any inspector value, so every ray used for firing and damage is 150 units
        // long.
        fire_direction = 150;
        // With infinite_ammo the inspector value of ammo is kept.
        if (!infinite_ammo)
        {
            ammo = current_ammo;
        }
        if (RPG)
        {
            // These tagged objects must exist in the scene, since FindGameObjectWithTag returns
            // null when none is found and .transform would then throw.
            rocket_ejector = GameObject.FindGameObjectWithTag("r ejector").transform;
            normal_rocket = GameObject.FindGameObjectWithTag("n rocket").gameObject;
        }
        else{
            ejector = GameObject.FindGameObjectWithTag("ejector").transform;

            muzzle_flash.gameObject.SetActive(false);
        }
       
        rpg_reloading = false;
        is_fire  = false;
		can_fire = true;
        // Needs an object tagged "ui" with a UI component; its die_marker coroutine runs on
        // damaging hits.
        ui_script = GameObject.FindGameObjectWithTag("ui").GetComponent<UI>();
	}
	
	void Update()
    {
        // Statics mirror this weapon's state for other scripts; with several instances the last
        // one to update wins.
        t_ammo = ammo;
        RPG_SETTING = RPG;
   
       
        if (RPG)
        {
            // A rocket launcher reloads by itself once empty, provided total_ammo is above zero.
            if (ammo <= 0 && total_ammo > 0)
            {
                auto_reload_system();   
            }
            // Rocket mode clears the camera shake flag every frame.
            camera_shaker.start_shake = false;
            cross_color();
            RPG_system();
        }
        else
        {
            // Runs before firing so a reload started this frame clears can_fire before the fire
            // code checks it.
            reload_system();
            if(auto_firing)
            {
                Auto_fire();
            } else 
            {
                semi_fire();
            }
        }
    }
    void fire_system()
    {
        if (can_fire)
        {
             if (RPG && ControlFreak2.CF2Input.GetButton("Fire1"))
            {
                th_player.anim.SetBool("fire", true);
                is_fire = true;
            } else
            {
                th_player.anim.SetBool("fire", false);
                is_fire = false;
            }
        if (!RPG && is_fire && Time.time > next_fire)
		{
            next_fire = Time.time + fire_rate;
		    muzzle_flash.gameObject.SetActive(true);
		    fire_ray();
		} else
        {
            muzzle_flash.gameObject.SetActive(false);
        }
        }

    }
    
    /// <summary>
    /// Rocket firing needs a living player, a ray hit within fire_direction and Fire1 held; aiming
    /// at nothing launches nothing.
    /// </summary>
    void RPG_system ()
    {
        if (!th_player.is_death)
        {
		Vector3 fwd = ray_position.transform.forward;
        Debug.DrawRay (ray_position.transform.position, fwd * fire_direction, Color.green);
        RaycastHit hit;
        if(Physics.Raycast (ray_position.transform.position, ray_position.transform.forward, out hit, fire_direction))
        {
            if (ControlFreak2.CF2Input.GetButton("Fire1"))
            {
                 is_fire = true;
                if (can_fire)
		        {
                if (is_fire && Time.time > next_fire && ammo > 0)
                {
                    // Only in-range counts are spent: if infinite_ammo left ammo above
                    // current_ammo, no rocket is launched, yet the trigger and cooldown below
                    // still run.
                    if (ammo <= current_ammo)
			        {
				        ammo --;
						ammo_to_reload ++;
                    Instantiate (this.rocket, rocket_ejector.transform.position, rocket_ejector.transform.rotation );
                    normal_rocket.gameObject.SetActive(false);
			        }
                    th_player.anim.SetTrigger("fire 0");
                    next_fire = Time.time + fire_rate;
                    
                }
                    else if (ammo <= 0 && total_ammo > 0)
                    {
                      auto_reload_system();
                    }

            }
        }
                }
            }
        
    }
    /// <summary>
    /// Fires repeatedly while Fire1 is held, once each time fire_rate elapses, and raises the
    /// "fire" animator bool, which a frame that fails the shot check drops again.
    /// </summary>
    void Auto_fire()
    {
        if (!th_player.is_death)
        {
        Vector3 fwd = ray_position.transform.forward;
        Debug.DrawRay (ray_position.transform.position, fwd * fire_direction, Color.green);

        cross_color();

        RaycastHit hit;
        if(!th_player.is_death)
        {
            if (ControlFreak2.CF2Input.GetButton("Fire1") && Physics.Raycast (ray_position.transform.position, ray_position.transform.forward, out hit, fire_direction))
            {
                is_fire = true;
                if(can_fire)
		        {
                    th_player.anim.SetBool("fire", true);
                    camera_shaker.start_shake = true;
                    // Applied on every held frame, but a frame that does not fire hides both
                    // traces again in the else branch below, so they show only on shot frames.
                    switch (trace_mode)
                    {
                        case 1:
                            trace[0].gameObject.SetActive(true);
                            trace[1].gameObject.SetActive(false);
                        break;

                        case 2:
                            trace[0].gameObject.SetActive(false);
                            trace[1].gameObject.SetActive(true);
                        break;

                        case 3:
                            trace[0].gameObject.SetActive(false);
                            trace[1].gameObject.SetActive(false);
                        break;
                    }
                    
				    // Example: fire_rate 0.5, next_fire 10.0, Time.time 10.2: the shot fires and
				    // next_fire becomes 10.7; frames before 10.7 take the else branch and drop the
				    // flash, shake and traces.
				    if (is_fire && Time.time > next_fire && ammo > 0 )
                    {
                        // Infinite mode spends ammo only while it is at most total_ammo and leaves
                        // ammo_to_reload alone; finite mode bounds by current_ammo. Damage, shell
                        // and flash below happen whether or not a round was spent.
                        if (infinite_ammo)
                        {
                            if (ammo <= total_ammo)
			                    {
				                ammo --;
				                   audio_clip.clip   = sfx[0];
			                     audio_clip.Play ();
                                }
                        } else
                        {
                            if (ammo <= current_ammo)
			                    {
				                ammo --;
								ammo_to_reload ++;
				                audio_clip.clip   = sfx[0];
			                     audio_clip.Play ();
			                    }
                        }
                        // enemy_dammage and fire_ray each cast their own ray with the same origin
                        // and length, so both act on the same hit in the same frame.
                        enemy_dammage();
				        Ejector();
                        next_fire = Time.time + fire_rate;
                        muzzle_flash.gameObject.SetActive(true);
                        fire_ray();

		            }
                    else 
                    {
                        th_player.anim.SetBool("fire", false);
                        camera_shaker.start_shake = false;
                        // An empty non-rocket weapon with reserve left starts reloading
                        // automatically.
                        if (!RPG && ammo <= 0 && total_ammo > 0)
                        {
                            auto_reload_system();
                        }
                        muzzle_flash.gameObject.SetActive(false);
                        trace[0].gameObject.SetActive(false);
                        trace[1].gameObject.SetActive(false);
                    }


                }
            } else
            {
                // Releasing Fire1, or aiming at nothing, clears the animation, shake, flash and traces.
                th_player.anim.SetBool("fire", false);
                camera_shaker.start_shake = false;
                is_fire = false;
                muzzle_flash.gameObject.SetActive(false);
                trace[0].gameObject.SetActive(false);
                trace[1].gameObject.SetActive(false);
                

            }

        }

    }
    }
    /// <summary>
    /// Decals are rotated by Quaternion.FromToRotation so their forward axis follows the surface
    /// normal; other tags spawn nothing, and bullet_holes needs three entries: enemy, ground, and
    /// metal, tank or helicoopter.
    /// </summary>
    void fire_ray ()
    {
          Vector3 fwd = ray_position.transform.forward;
        Debug.DrawRay (ray_position.transform.position, fwd * fire_direction, Color.green);

	    RaycastHit hit;
		if (Physics.Raycast (ray_position.transform.position, ray_position.transform.forward, out hit, fire_direction)) {
			// PC Hit Other Gameobjects With Tag Name
			  if (hit.collider.CompareTag ("enemy")) {
			  Instantiate (bullet_holes[0], hit.point, Quaternion.FromToRotation (Vector3.forward, hit.normal));
		  }
		  if (hit.collider.CompareTag ("ground")) {
			  Instantiate (bullet_holes[1], hit.point, Quaternion.FromToRotation (Vector3.forward, hit.normal));
		  }
		  if (hit.collider.CompareTag ("metal") || hit.collider.CompareTag("tank") || hit.collider.CompareTag("helicoopter")) {
			  Instantiate (bullet_holes[2], hit.point, Quaternion.FromToRotation (Vector3.forward, hit.normal));
		  }
		}
		
	}
    /// <summary>
    /// Acts only on colliders tagged "enemy", "tank" or "helicoopter"; each needs the matching
    /// component on the hit object, as GetComponent returns null otherwise.
    /// </summary>
    void enemy_dammage ()
	{
		RaycastHit hit;
		if (Physics.Raycast (ray_position.transform.position, ray_position.transform.forward, out hit, fire_direction)) {
			// PC Hit Other Gameobjects With Tag Name
			  if (hit.collider.CompareTag ("enemy")) {
                StartCoroutine(ui_script.die_marker());
				// Controll And Check Enemy Dead Or Alive
				enemy_soldier enemy_soldier = hit.collider.GetComponent<enemy_soldier> ();
				
				// Call Fuction in Enemy Script With Damage Ragdol
				enemy_soldier.take_dammage (enemy_damage);
				
				// Controll Ragdoll System
				rb_control rb = hit.collider.GetComponent<rb_control> ();
               
				// Checked after take_dammage, so the shot that kills calls active_ik in the same
				// frame.
				if (enemy_soldier.is_death) {
					rb.active_ik ();
				}
		  }
          if (hit.collider.CompareTag ("tank")) {
              Debug.Log("tank");
              TANK tan = hit.collider.GetComponent<TANK> ();
              // Tanks and helicoopters take fixed damage of 0.01 and 0.02 per shot, ignoring
              // enemy_damage.
              tan.take_damage(0.01f);
               StartCoroutine(ui_script.die_marker());
             }

               if (hit.collider.CompareTag ("helicoopter")) {
              Debug.Log("heli");
              helicoopter tan = hit.collider.GetComponent<helicoopter> ();
              tan.take_damage(0.02f);
               StartCoroutine(ui_script.die_marker());
             }
		}
		
	}
    /// <summary>
    /// Uses a fixed 1000-unit ray rather than fire_direction, so the crosshair reacts to targets
    /// beyond firing range; when nothing is hit both flags keep their previous values.
    /// </summary>
    void cross_color ()
    {
        RaycastHit hit;
        if(Physics.Raycast (ray_position.transform.position, ray_position.transform.forward, out hit, 1000))
        {
            if (hit.collider.CompareTag("enemy") || hit.collider.CompareTag("tank") || hit.collider.CompareTag("helicoopter"))
		    {
			    UI.change_color = true;
		    } else 
		    {
			    UI.change_color = false;
		    }

            if (hit.collider.CompareTag("friend"))
            {
                UI.change_color2 = true;
            } else
            {
                UI.change_color2 = false;
            }
        }
    }

    /// <summary>
    /// Shares Auto_fire's gating, so holding Fire1 still repeats at fire_rate; it differs by
    /// pulsing the "fire 0" trigger per shot instead of holding the "fire" bool.
    /// </summary>
    void semi_fire ()
    {
         if (!th_player.is_death)
        {
        Vector3 fwd = ray_position.transform.forward;
        Debug.DrawRay (ray_position.transform.position, fwd * fire_direction, Color.green);

        cross_color();

        RaycastHit hit;
        if(!th_player.is_death)
        {
			if (ControlFreak2.CF2Input.GetButton("Fire1") && Physics.Raycast (ray_position.transform.position, ray_position.transform.forward, out hit, fire_direction))
            {
                
				is_fire   = true;
				
				// If Can Fire (If Player Not Reload)
		        if(can_fire)
		        {
                    if (is_fire && Time.time > next_fire && ammo > 0 )
                    {
                        if (infinite_ammo)
                        {
                            if (ammo <= total_ammo)
			                    {
				                ammo --;
				                   audio_clip.clip   = sfx[0];
			                     audio_clip.Play ();
                                }
                        } else
                        {
                            if (ammo <= current_ammo)
			                    {
				                ammo --;
								ammo_to_reload ++;
				                audio_clip.clip   = sfx[0];
			                     audio_clip.Play ();
			                    }
                        }
                       switch (trace_mode)
                        {
                            case 1:
                                trace[0].gameObject.SetActive(true);
                                trace[1].gameObject.SetActive(false);
                            break;

                            case 2:
                                trace[0].gameObject.SetActive(false);
                                trace[1].gameObject.SetActive(true);
                            break;

                            case 3:
                                trace[0].gameObject.SetActive(false);
                                trace[1].gameObject.SetActive(false);
                            break;
                        }
				        enemy_dammage();
				        Ejector();
                        th_player.anim.SetTrigger("fire 0");
                        camera_shaker.start_shake = true;
                        next_fire = Time.time + fire_rate;
                        muzzle_flash.gameObject.SetActive(true);
                        fire_ray();

		            } else 
                    {
                        camera_shaker.start_shake = false;
                        muzzle_flash.gameObject.SetActive(false);
                        trace[0].gameObject.SetActive(false);
                        trace[1].gameObject.SetActive(false);
                        // Empty with reserve left starts an automatic reload.
                        if (!RPG && ammo <= 0 && total_ammo > 0)
                        {
                            auto_reload_system();
                        }
                    }

                }
                

            

        }
        else
        {
            // Reached when Fire1 is released or the aim ray hits nothing.
            is_fire = false;
                muzzle_flash.gameObject.SetActive(false);
                trace[0].gameObject.SetActive(false);
                trace[1].gameObject.SetActive(false);
                camera_shaker.start_shake = false;
        }

        }
         }
    }

   /// <summary>
   /// Decides each frame whether a manual reload is allowed; in finite mode, current_ammo 30, ammo
   /// 12 and total_ammo 90 give can_reload true, while ammo 30 or total_ammo 0 give false.
   /// </summary>
   void reload_system()
   {
       
        if (infinite_ammo)
        {
            if (ammo < total_ammo)
            {
                can_reload = true;
            }else
            {
                can_reload = false;
            }
            // While Reload is held this branch repeats each frame, restarting sfx[1] and
            // reasserting the animator value.
            if(can_reload && ControlFreak2.CF2Input.GetButton("Reload"))
            {
                UI.active_reload = false;
                can_fire     = false;
                audio_clip.clip   = sfx[1];
			    audio_clip.Play ();
                if (auto_firing)
                {
                    th_player.anim.SetInteger("reload c", 1);
                } else
                {
                    th_player.anim.SetInteger("reload c", 2);
                }

            }
        }  else
        {
             if (ammo < current_ammo && total_ammo > 0)
        {
            can_reload = true;
        }else
        {
            can_reload = false;
        }
        if(can_reload && ControlFreak2.CF2Input.GetButton("Reload"))
        {
            UI.active_reload = false;
            can_fire     = false;
            audio_clip.clip   = sfx[1];
			audio_clip.Play ();
            if (auto_firing)
            {
                th_player.anim.SetInteger("reload c", 1);
            } else
            {
                th_player.anim.SetInteger("reload c", 2);
            }

        }
        }
        
   }

    /// <summary>
    /// Unlike reload_system it skips the can_reload check; its callers test for an empty weapon
    /// with reserve first.
    /// </summary>
    void auto_reload_system()
   {
        can_fire     = false;
        UI.active_reload = false;

        if (RPG)
        {
            // Rocket reloads use "reload c" 3 and play no sound here.
            th_player.anim.SetInteger("reload c", 3);
            rpg_reloading = true;
        } else
        {
             audio_clip.clip   = sfx[1];
			audio_clip.Play ();
            if (auto_firing)
            {
                th_player.anim.SetInteger("reload c", 1);
            } else
            {
                th_player.anim.SetInteger("reload c", 2);
            }
        }

  
   }

    	/// <summary>
    	/// Public; the shell spawns at the shared static ejector's pose, which bullet_shel also
    	/// reads for its launch direction.
    	/// </summary>
    	public void Ejector ()
	{
		Instantiate (bullet_shell, ejector.transform.position, ejector.transform.rotation);
	}
}
