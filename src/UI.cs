/*
 * Drives the in-game HUD for a wave-based level. Each frame, Update reads static flags owned by
 * enemy_generator, th_player, auto_fire, player_cover and menu_ui, and shows or hides panels,
 * buttons, the wave countdown, ammo and health to match. Other scripts set static fields here
 * (arrow flags, crosshair colour flags, kill counters), and this class turns them into visuals.
 * Start resets the counters and fades the overlay images to zero alpha. Button handlers then
 * pause, resume, toggle cover, step through the help tutorial and leave the level, with save_xp
 * folding the level's XP into the player's stored XP first.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UI : MonoBehaviour {

    public float fade_time = 1f;

    /// <summary>
    /// Mirrored onto new_gun's visibility every Update; new_gun_panel and the leave handlers clear
    /// it.
    /// </summary>
    public static bool active_gua;

    public GameObject[] gun_icon;

    public GameObject new_gun;
    /// <summary>
    /// Mirrored onto new_f_panel every Update; new_friend clears it.
    /// </summary>
    public static bool active_new_f;

    public GameObject new_f_panel;

    public GameObject[] walls;

    private AudioListener listener;
    private AudioSource sound;
    public AudioClip[] sfx;

    public Image a_front;
    public Image a_back;
    public Image a_right;
    public Image a_left;
    /// <summary>
    /// Flags read by show_arrow; af, ab, ar and al drive arrows[1], [2], [3] and [4] respectively.
    /// </summary>
    public static bool af;
    public static bool ab;
    public static bool ar;
    public static bool al;

    public Image[] arrows;
    public static int current_arrow;
    public float arrow_flash_speed;

    public bool is_damage;

    public Image cross_hair;
    /// <summary>
    /// change_color tints the crosshair red and change_color2 tints it green; color_change reads
    /// both.
    /// </summary>
    public static bool change_color;
    public static bool change_color2;

    public GameObject cover_mode_key;
    public GameObject fire_btn;
    public GameObject reload_btn;
    public GameObject change_btn;
    public GameObject jotStick_btn;

    public GameObject zoom_btn;

    /// <summary>
    /// Toggle counter for cover_btn, alternating between 1 (in cover) and 0.
    /// </summary>
    private int i;

    public Image health_bar;

    public auto_fire fire_script;

    public Text wave_text;
    public Text ammo_text;

    /// <summary>
    /// Rest countdown in whole steps, lowered by one per time_rate seconds while
    /// enemy_generator.rest is true.
    /// </summary>
    public static float timer;
    /// <summary>
    /// Time.time at which the next countdown step may happen.
    /// </summary>
    private float next_time;
    private float time_rate;

    public GameObject[] text_icons;

    public Image damage_image;
    public Image pain_image;
    public GameObject pain_text;
    public static bool active_damage_ig;

    /// <summary>
    /// Fades damage_image up over 0.7s but starts the 1s fade-out after only 0.3s, which replaces
    /// the first tween, so the flash peaks below full alpha.
    /// </summary>
    public IEnumerator damage_player_ig() {
        damage_image.CrossFadeAlpha(1f, 0.7f, false);
        yield return new WaitForSeconds(0.3f);
        damage_image.CrossFadeAlpha(0f, 1f, false);
    }

    /// <summary>
    /// Flashes arrows[1] to full in 0.1s, then fades it out over 1s; b_arrow, r_arrow and l_arrow
    /// do the same for indexes 2, 3 and 4.
    /// </summary>
    public IEnumerator f_arrow() {
        arrows[1].CrossFadeAlpha(1f, 0.1f, false);
        yield return new WaitForSeconds(0.1f);
        arrows[1].CrossFadeAlpha(0f, 1f, false);
    }

    public IEnumerator b_arrow() {
        arrows[2].CrossFadeAlpha(1f, 0.1f, false);
        yield return new WaitForSeconds(0.1f);
        arrows[2].CrossFadeAlpha(0f, 1f, false);
    }

    public IEnumerator r_arrow() {
        arrows[3].CrossFadeAlpha(1f, 0.1f, false);
        yield return new WaitForSeconds(0.1f);
        arrows[3].CrossFadeAlpha(0f, 1f, false);
    }

    public IEnumerator l_arrow() {
        arrows[4].CrossFadeAlpha(1f, 0.1f, false);
        yield return new WaitForSeconds(0.1f);
        arrows[4].CrossFadeAlpha(0f, 1f, false);
    }

    public GameObject[] panels;

    public GameObject gameplay_ui;

    public GameObject[] gun_lock;

    public Image edie_marker;
    public Image edie_image;

    private UI ui_script;

    public static int enemy_die;
    public static float enemy_die_xp;
    public Text enemy_kill_text;

    public static int machine_destroy;
    public static float machine_destroy_xp;
    public Text machine_destroy_text;

    public static float total_xp;
    public Text total_xp_text;

    private Fading fade_script;

    public GameObject help_panel;
    public GameObject[] helps;
    /// <summary>
    /// Help state read by help(): 0 hidden before the tutorial starts, 1 shown with time frozen, 2
    /// finished. next_h indexes the currently shown entry of helps.
    /// </summary>
    int active_help;
    int next_h;

    /// <summary>
    /// is_hide latches so hide_text starts hide_wave only once per wave; is_won latches so the win
    /// panel coroutine starts only once.
    /// </summary>
    private bool is_hide;
    private bool is_won;

    /// <summary>
    /// Shows the wave icon and wave text for 2 seconds, then hides both.
    /// </summary>
    IEnumerator hide_wave() {
        text_icons[0].gameObject.SetActive(true);
        wave_text.gameObject.SetActive(true);
        yield return new WaitForSeconds(2f);
        text_icons[0].gameObject.SetActive(false);
        wave_text.gameObject.SetActive(false);
    }

    /// <summary>
    /// Update starts this every frame while th_player.is_death is true; every instance only
    /// activates the same lose panel after 2 seconds.
    /// </summary>
    IEnumerator player_lose() {
        yield return new WaitForSeconds(2f);
        panels[1].gameObject.SetActive(true);
    }

    void hide_text() {
        if(!is_hide) {
            StartCoroutine(hide_wave());
            is_hide = true;
        }
    }

    /// <summary>
    /// Shows the kill marker for 0.05s, unless the player is in cover.
    /// </summary>
    public IEnumerator die_marker() {
        if(!th_player.cover) {
            edie_marker.gameObject.SetActive(true);
        }
        yield return new WaitForSeconds(0.05f);
        edie_marker.gameObject.SetActive(false);
    }

    /// <summary>
    /// Plays sfx[1] and flashes edie_image in over 0.1s and out over 0.5s.
    /// </summary>
    public IEnumerator die_image() {
        sound.clip = sfx[1];
        sound.Play();
        edie_image.CrossFadeAlpha(1f, 0.1f, false);
        yield return new WaitForSeconds(0.1f);
        edie_image.CrossFadeAlpha(0f, 0.5f, false);
    }
    /// <summary>
    /// These gate the fire and reload buttons in hide_keys. Start resets active_reload but not
    /// active_fire.
    /// </summary>
    public static bool active_fire = true;
    public static bool active_reload = true;

    /// <summary>
    /// After 1 second, sets active_help to 1, so help() shows the panel and freezes time.
    /// </summary>
    IEnumerator start_help() {
        yield return new WaitForSeconds(1f);
        active_help = 1;
    }

    public GameObject music_obj;
    void Start() {
        menu_ui.to_home = true;
        music_obj = GameObject.FindGameObjectWithTag("music");
        // Each pass hides one icon and then re-enables the icon at the gun_reward index, so only
        // that icon ends up visible. An index outside the array throws.
        foreach (GameObject gun in gun_icon) {
            gun.SetActive(false);
            gun_icon[PlayerPrefs.GetInt("gun_reward")].SetActive(true);
        }

        // These counters are static, so they survive scene loads and must be reset here for each
        // level.
        machine_destroy = 0;
        enemy_die = 0;
        total_xp = 0f;

        helps[0].gameObject.SetActive(true);
        // next_help stores 2 once the tutorial is finished, so a lower value means the tutorial
        // still has to run.
        if(PlayerPrefs.GetInt("help") < 2) {
            StartCoroutine(start_help());
            Fading.fadespeed = 1f;
        }
        else {
            Fading.fadespeed = 0.2f;
        }
        Debug.Log(PlayerPrefs.GetInt("help"));
        sound = GetComponent<AudioSource>();
        listener = GetComponent<AudioListener>();
        listener.enabled = true;
        gameplay_ui.gameObject.SetActive(true);
        ui_script = (GameObject.FindGameObjectWithTag("ui")).GetComponent<UI>();
        // Time.timeScale is global and persists across scenes, so it is forced back to normal
        // speed here.
        Time.timeScale = 1f;
        foreach (GameObject panel in panels) {
            panel.SetActive(false);
        }

        time_rate = 1f;

        fire_script = FindObjectOfType<auto_fire>();

        active_reload = true;
        change_color = false;
        change_color2 = false;
        // Zero-duration fades hide the overlays at once while they stay active, so later
        // CrossFadeAlpha calls can reveal them.
        arrows[1].CrossFadeAlpha(0f, 0f, false);
        arrows[2].CrossFadeAlpha(0f, 0f, false);
        arrows[3].CrossFadeAlpha(0f, 0f, false);
        arrows[4].CrossFadeAlpha(0f, 0f, false);

        edie_marker.gameObject.SetActive(false);
        edie_image.CrossFadeAlpha(0f, 0f, false);
        edie_image.gameObject.SetActive(true);

        damage_image.CrossFadeAlpha(0f, 0f, false);
        damage_image.gameObject.SetActive(true);

        pain_image.CrossFadeAlpha(0f, 0f, false);
        pain_image.gameObject.SetActive(true);
    }

    public static bool again_level;
    /// <summary>
    /// A first play gives 4 XP per kill and 6 per machine; a replay (again_level) gives half that.
    /// For example, 5 kills and 2 machines give 20 + 12 = 32 XP, or 10 + 6 = 16 on a replay. The
    /// labels are filled after 0.1s using the inspector strings.
    /// </summary>
    public IEnumerator xp_system() {
        if(!again_level) {
            enemy_die_xp = enemy_die * 4;
            machine_destroy_xp = machine_destroy * 6;
            total_xp = enemy_die_xp + machine_destroy_xp;
        }
        else {
            enemy_die_xp = enemy_die * 2;
            machine_destroy_xp = machine_destroy * 3;
            total_xp = enemy_die_xp + machine_destroy_xp;
        }


        yield return new WaitForSeconds(0.1f);
        enemy_kill_text.text = enemy_die_xp.ToString() + " : " + xp_per + " - " + enemy_die.ToString() + " : " + kill_per;
        machine_destroy_text.text = machine_destroy_xp.ToString() + " : " + xp_per + " - " + machine_destroy.ToString() + " : " + destroy_per;
        total_xp_text.text = total_xp.ToString() + " : " + totalxp_per;
    }

    /// <summary>
    /// Waits 0.5s, then swaps the gameplay HUD for panels[0].
    /// </summary>
    IEnumerator win_panel() {
        yield return new WaitForSeconds(0.5f);
        panels[0].gameObject.SetActive(true);
        gameplay_ui.gameObject.SetActive(false);
    }

    public string kill_per;
    public string xp_per;
    public string destroy_per;
    public string totalxp_per;

    void Update() {
        if (active_gua) {
            new_gun.SetActive(true);
        }
        else {
            new_gun.SetActive(false);
        }

        if (active_new_f) {
            new_f_panel.SetActive(true);
        }
        else {
            new_f_panel.SetActive(false);
        }

        // Only 0 and 1 change the music object; any other value leaves it as it is.
        switch(menu_ui.active_music) {
            case 0:
                music_obj.SetActive(true);
                break;
            case 1:
                music_obj.SetActive(false);
                break;
        }

        if (Input.GetKey(KeyCode.B)) {
            QualitySettings.SetQualityLevel(0);
        }
        if (Input.GetKey(KeyCode.N)) {
            QualitySettings.SetQualityLevel(1);
        }
        if (Input.GetKey(KeyCode.M)) {
            QualitySettings.SetQualityLevel(2);
        }

        // Looked up again every frame, so ammo and button state follow whichever auto_fire
        // instance is found now.
        fire_script = FindObjectOfType<auto_fire>();

        // While the player is dead, the gameplay HUD is hidden every frame.
        if(th_player.is_death) {
            StartCoroutine(player_lose());
            gameplay_ui.gameObject.SetActive(false);
        }

        // finish_level takes priority over rest. The win panel is started once while it stays true.
        if (enemy_generator.finish_level) {
            if (!is_won) {
                is_won = true;
                StartCoroutine(win_panel());
            }
            text_icons[0].SetActive(false);
            text_icons[1].SetActive(false);
        }
        else if(enemy_generator.rest) {
            wave_text.gameObject.SetActive(true);
            text_icons[1].SetActive(true);
            // On the final wave, once the countdown reaches 0, the timer text is blanked instead
            // of showing "0".
            if(enemy_generator.waves == enemy_generator.wave_range && timer == 0) {
                wave_text.text = string.Empty;
                text_icons[1].SetActive(false);
            }
            else {
                wave_text.text = timer.ToString();
            }
            
            // One step per time_rate (1s). For example, timer 2 becomes 1 and plays sfx[0], then
            // the check below sees 1 and clears is_hide, so the next wave's banner can show once.
            // At 0 the timer stops without sound.
            if(Time.time > next_time) {
                next_time = Time.time + time_rate;

                if(timer > 0) {
                    timer--;

                    sound.clip = sfx[0];
                    sound.Play();
                }
                if(timer == 1) {
                    is_hide = false;
                }

                Debug.Log(timer);
            }
        }
        else {
            // During a wave, the banner is shown through hide_text, once per wave.
            wave_text.text = enemy_generator.waves.ToString() + " : Z¼¶";
            hide_text();
            text_icons[1].SetActive(false);
        }

        if (fire_script.infinite_ammo) {
            ammo_text.text = fire_script.ammo + " / ∞";
        }
        else {
            ammo_text.text = fire_script.ammo.ToString() + " / " + fire_script.total_ammo.ToString();
        }

        // The player is found by tag every frame. fillAmount is clamped to 0–1, so current_health
        // is read as a fraction; at 0.3 or below the pain overlay fades in.
        player_script = (GameObject.FindGameObjectWithTag("Player")).GetComponent<th_player>();
        health_bar.fillAmount = player_script.current_health;

        if(player_script.current_health <= 0.3f) {
            pain_image.CrossFadeAlpha(1f, 0.7f, false);
            pain_text.gameObject.SetActive(true);
        }
        else {
            pain_image.CrossFadeAlpha(0f, 1f, false);
            pain_text.gameObject.SetActive(false);
        }

        if(Input.GetKeyDown(KeyCode.O)) {
            // fixedDeltaTime is scaled with timeScale (0.02 × 0.3 = 0.006), so physics steps keep
            // the same spacing in scaled time; P restores both values.
            Time.timeScale = 0.3f;
            Time.fixedDeltaTime = 0.02F * Time.timeScale;
        }
        if(Input.GetKeyDown(KeyCode.P)) {
            Time.timeScale = 1f;
            Time.fixedDeltaTime = 0.02F;
        }

        color_change();
        hide_keys();
        if (menu_ui.static_active_gunloock) {
            lock_unlock_guns();
        }

        help();
    }

    /// <summary>
    /// While in state 1, time is forced to 0 every frame until next_help moves the state to 2.
    /// </summary>
    void help() {
        switch(active_help) {
            case 0:
                help_panel.gameObject.SetActive(false);
                break;
            case 1:
                help_panel.gameObject.SetActive(true);
                Time.timeScale = 0f;
                break;
            case 2:
                help_panel.gameObject.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// With three help entries, presses show helps[1] and then helps[2]. The third press makes
    /// next_h 3, which is above 2, so the tutorial ends, time resumes and help=2 is stored so Start
    /// skips it next time.
    /// </summary>
    public void next_help() {
        next_h += 1;
        if(next_h > helps.Length - 1) {
            active_help = 2;
            Time.timeScale = 1f;
            PlayerPrefs.SetInt("help", 2);
            PlayerPrefs.Save();
        }
        else {
            foreach(GameObject h in helps) {
                h.gameObject.SetActive(false);
                helps[next_h].gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Guns at index maxg and above get their lock shown. With maxg 2 and four locks, indexes 2 and
    /// 3 are locked. Locks are never hidden here.
    /// </summary>
    void lock_unlock_guns() {
        int maxg = PlayerPrefs.GetInt("gun_reward", 1);
        for(int i = 0;i < gun_lock.Length;i++) {
            Debug.Log(i);
            if(i + 1 > maxg) {
                gun_lock[i].SetActive(true);
            }
        }
    }
    th_player player_script;

    /// <summary>
    /// In cover, all action buttons are hidden. The fire and reload checks further down run
    /// afterwards and decide those two buttons' final state each frame.
    /// </summary>
    void hide_keys() {
        if (th_player.cover) {
            fire_btn.gameObject.SetActive(false);
            reload_btn.gameObject.SetActive(false);
            change_btn.gameObject.SetActive(false);
            jotStick_btn.gameObject.SetActive(false);
            zoom_btn.gameObject.SetActive(false);
        }
        else {
            if(fire_script.can_fire && active_fire) {
                fire_btn.gameObject.SetActive(true);
            }
            if(fire_script.can_reload && active_reload) {
                reload_btn.gameObject.SetActive(true);
            }
            if(!player_script.gun_machine_MOD) {
                change_btn.gameObject.SetActive(true);
                jotStick_btn.gameObject.SetActive(true);
            }
            else {
                change_btn.gameObject.SetActive(false);
                jotStick_btn.gameObject.SetActive(false);
            }
            zoom_btn.gameObject.SetActive(true);
        }

        if (player_cover.can_cover) {
            cover_mode_key.SetActive(true);
        }
        else {
            cover_mode_key.SetActive(false);
        }

        if(fire_script.can_fire && !th_player.cover && active_fire && !auto_fire.rpg_reloading) {
            fire_btn.gameObject.SetActive(true);
        }
        else {
            fire_btn.gameObject.SetActive(false);
        }

        if (active_reload && !th_player.cover && !auto_fire.RPG_SETTING) {
            reload_btn.gameObject.SetActive(true);
        }
        else {
            reload_btn.gameObject.SetActive(false);
        }

        // The second block runs last, so with active_reload true and cover_mod true, can_cover
        // ends true even while an RPG reload is in progress.
        if (!auto_fire.rpg_reloading) {
            if(player_cover.cover_mod) {
                player_cover.can_cover = true;
            }
        }
        else {
            player_cover.can_cover = false;
        }

        if (active_reload) {
            if (player_cover.cover_mod) {
                player_cover.can_cover = true;
            }
        }
        else {
            player_cover.can_cover = false;
        }
    }

    /// <summary>
    /// The first press sets i to 1 and enters cover, the next press wraps it to 0 and leaves.
    /// Entering cover drops zoom level 1 back to 0.
    /// </summary>
    public void cover_btn() {
        i += 1;
        Debug.Log(i);
        if (i >= 2) {
            i = 0;
        }

        switch (i) {
            case 0:
                th_player.cover = false;
                break;
            case 1:
                th_player.cover = true;
                if(th_player.current_zoom == 1) {
                    th_player.current_zoom = 0;
                }
                break;
        }
    }

    /// <summary>
    /// fade_time is the lerp factor, so at 1 each lerp yields its end colour. The green check runs
    /// second, so green wins when both flags are set; with neither set, the crosshair turns white.
    /// </summary>
    void color_change() {
        if (change_color) {
            cross_hair.color = Color.Lerp(Color.white, Color.red, fade_time);
        }
        else if (change_color2 == false) {
            cross_hair.color = Color.Lerp(Color.red, Color.white, fade_time);
        }

        if (change_color2) {
            cross_hair.color = Color.Lerp(Color.white, Color.green, fade_time);
        }
        else if(change_color == false) {
            cross_hair.color = Color.Lerp(Color.green, Color.white, fade_time);
        }
    }

    public void new_gun_panel() {
        active_gua = false;
    }

    public void new_friend() {
        active_new_f = false;
    }

    public void zoom() {
        player_script.Zoom();
    }

    /// <summary>
    /// Freezing timeScale also stalls WaitForSeconds coroutines; the listener is disabled to
    /// silence audio.
    /// </summary>
    public void puase() {
        Time.timeScale = 0;
        listener.enabled = false;
    }

    public void resume() {
        Time.timeScale = 1;
        listener.enabled = true;
    }

    /// <summary>
    /// Loads the menu immediately without calling save_xp.
    /// </summary>
    public void menu_btn() {
        Application.LoadLevelAsync("menu");
        Time.timeScale = 1f;
        menu_ui.active_level = false;
        active_gua = false;
    }

    /// <summary>
    /// WaitForSeconds uses scaled time, so this only completes while timeScale is above zero.
    /// </summary>
    IEnumerator go_to_menu() {
        yield return new WaitForSeconds(0.1f);
        Application.LoadLevelAsync("menu");
        Time.timeScale = 1f;
        active_gua = false;
    }

    /// <summary>
    /// save_xp runs immediately, before the delayed load. This handler sets menu_ui.active_level
    /// true, where menu_key sets it false.
    /// </summary>
    public void next_level_key() {
        StartCoroutine(go_to_menu());
        save_xp();
        menu_ui.active_level = true;
        active_gua = false;
    }
    
    public void menu_key() {
        StartCoroutine(go_to_menu());
        save_xp();
        menu_ui.active_level = false;
        active_gua = false;
    }

    /// <summary>
    /// For example, current 80, threshold 100 and 32 gained gives 112, which is at least 100, so 12
    /// is kept and the level rises by one. Only one level is added per call, even if the gain
    /// crosses several thresholds.
    /// </summary>
    public void save_xp() {
        menu_ui.current_xp += total_xp;
        if (menu_ui.current_xp >= menu_ui.total_xp) {
            float to_new = menu_ui.current_xp - menu_ui.total_xp;
            menu_ui.current_xp = to_new;
            PlayerPrefs.SetFloat("xpxp", menu_ui.current_xp);
            PlayerPrefs.Save();
            menu_ui.player_level += 1;
            menu_ui.active_lv_up = true;
            PlayerPrefs.SetInt("lvlv", menu_ui.player_level);
            PlayerPrefs.Save();
        }
        else {
            PlayerPrefs.SetFloat("xpxp", menu_ui.current_xp);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Reloads the scene that is currently loaded.
    /// </summary>
    public void restart_key() {
        Application.LoadLevelAsync(Application.loadedLevel);
        Time.timeScale = 1f;
    }

    /// <summary>
    /// Each arrow fades in over arrow_flash_speed while its flag is set, and fades out over 0.3s
    /// otherwise.
    /// </summary>
    public void show_arrow() {
        if (af) {
            arrows[1].CrossFadeAlpha(2f, arrow_flash_speed, false);
        }
        else {
            arrows[1].CrossFadeAlpha(0f, 0.3f, false);
        }

        if (ab) {
            arrows[2].CrossFadeAlpha(2f, arrow_flash_speed, false);
        }
        else {
            arrows[2].CrossFadeAlpha(0f, 0.3f, false);
        }

        if (ar) {
            arrows[3].CrossFadeAlpha(2f, arrow_flash_speed, false);
        }
        else {
            arrows[3].CrossFadeAlpha(0f, 0.3f, false);
        }

        if (al) {
            arrows[4].CrossFadeAlpha(2f, arrow_flash_speed, false);
        }
        else {
            arrows[4].CrossFadeAlpha(0f, 0.3f, false);
        }
    }
}
