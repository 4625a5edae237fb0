/*
 * Runs the main menu. Start restores level, XP, story, music and panel state from PlayerPrefs and
 * locks seasons and levels. Update re-reads the saved graphic, music, first-run and purchase keys
 * every frame and syncs buttons, quality level and panels to them. Button handlers only write
 * those keys, so the saved value, not the field, decides what the menu shows on the next frame.
 * Scene choices leave through static fields of enemy_generator. Statics such as to_home,
 * active_level, active_lv_up and player_level keep their values across scene loads.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class menu_ui : MonoBehaviour
{

    public GameObject load_panel;
    public GameObject[] sea_panels;
    public Button[] season_keys;


    /// <summary>
    /// Static, so the value survives scene loads; Start reloads it from the saved "lvlv" key only
    /// when that key is non-zero.
    /// </summary>
    public static int player_level = 1;
    /// <summary>
    /// XP needed for the current level, 25 per level; at saved level 3, Start sets it to 75 once
    /// the stored XP reaches total_xp - 25.
    /// </summary>
    public static int total_xp =25;
    public bool reset_data;
    public bool active_gun_lock;
    public  bool enable_locks;
    public static int lv_h;
    public static float current_xp;
    public Image xp_bar;
    public Text player_lv;
    public Text c_xp;
    public static float h_xp;
    public static bool level_up;
    float total_text_help;

    //game setting
    public GameObject buy_lock;
    public static int current_buy;
    public GameObject unlock_btn;
    public GameObject sucses_pay;
    public static int pay_number;
    public GameObject[] pay_txt;
    AudioSource Audio_s;
    public AudioClip click_fx;

    //graph setting
    public int current_graphic;
    public GameObject start_graph_panel;
    int active_start_graph;

    //graph button
    public Button[] graph_btn;
    public Button[] levels;
    public static int unlock_level;
    public GameObject[] sea_lock;
    public static int unlock_sea;

    //volume setting
    public static int active_music;
    public Button[] music_btn;
    public GameObject music_obj;

    //locked leve/season
    int current_gun;
    int current_friend;
    public static bool active_level;
    public GameObject level_panel;
    public static bool active_lv_up;
    public GameObject lv_up_panel;
    public Text lv_up;
    public GameObject[] passLevel_image;
    /// <summary>
    /// Update sets this to the inverse of reset_data every frame, but Start reads it before any
    /// Update has run, so there it still holds true.
    /// </summary>
    bool lock_level_system = true;

    //story
    public GameObject story_panel;
    bool active_story;
    /// <summary>
    /// Shows the saved level and an "xp/threshold" text; total_text_help must be set before this
    /// runs, which Start does on the line just before the call.
    /// </summary>
    public void xp_system()
    {
        player_lv.text = PlayerPrefs.GetInt("lvlv").ToString();
        c_xp.text = PlayerPrefs.GetFloat("xpxp").ToString() + "/" + total_text_help;
    }
    public AudioSource audio_m;
    void Start()
    {
        // The story panel opens only once the first-run graphics choice has been saved ("active
        // gh" is 1) and the menu was not reached through to_home.
        if(PlayerPrefs.GetInt("active gh")==1 && to_home==false)
        {
            active_story = true;
        }
        // active_music here is the static value left by an earlier Update, 0 on the very first
        // load; unless it is 1 (off), the music starts muted and story_system later raises it to
        // 1.
        if(to_home ==false && active_music!=1)
        {
            audio_m.volume = 0;
        }
        load_panel.SetActive(false);
        Audio_s = GetComponent<AudioSource>();
        if (active_lv_up)
        {
            lv_up_panel.SetActive(true);
            lv_up.text = player_level.ToString();
            

        }
        else

         {

            lv_up_panel.SetActive(false);
            

        }
        if (active_level)
        {
            level_panel.SetActive(true);
            // Each pass hides the current panel and then shows the panel at the saved
            // "season_reached" index (default 1). After the loop, that one panel is the only
            // active one.
            foreach(GameObject p in sea_panels)
            {
                p.SetActive(false);
                sea_panels[PlayerPrefs.GetInt("season_reached",1)].SetActive(true);
            }
            // All keys become clickable, then the key at the reached season's index is made
            // non-interactable to mark it as the current one.
            foreach(Button s in season_keys)
            {
                s.interactable = true;
                season_keys[PlayerPrefs.GetInt("season_reached", 1)].interactable = false;
            }

        }
        else
        {
            level_panel.SetActive(false);
        }
    
        //xp system
 
        if (PlayerPrefs.GetFloat("xpxp") >= total_xp - 25)
        {
            total_xp = PlayerPrefs.GetInt("lvlv", 1) * 25;
        }
        // With no saved level, GetInt returns 0, so the text shows a 0 threshold until "lvlv" has
        // been written.
        total_text_help = PlayerPrefs.GetInt("lvlv") * 25;
        xp_system();
     
      
        // A missing or zero level is seeded as 1; on that path player_level keeps whatever static
        // value it already has.
        if (PlayerPrefs.GetInt("lvlv") == 0)
        {
            PlayerPrefs.SetInt("lvlv", 1);
            PlayerPrefs.Save();
        }
        else
        {
            player_level = PlayerPrefs.GetInt("lvlv");

            
        }
        current_xp = PlayerPrefs.GetFloat("xpxp");
        // The bar fills as XP over the threshold; for example, 30 of 50 gives 0.6.
        xp_bar.fillAmount = current_xp / total_xp;
        Debug.Log(current_xp);

        Debug.Log(player_level);
 
        //level suystem

        lock_unlock_seasons();
        // Levels are locked only with reset off and enable_locks on. With reset_data set, the
        // saved level progress is deleted instead, so the next read defaults to 1.
        if (reset_data == false && lock_level_system ==true )
        {
            if (enable_locks)
            {
                lock_unlock_levels();
            }
           
        }
        else
        {
            PlayerPrefs.DeleteKey("level_reached");
        }
    }

    void Update()
    {
        // Runs the purchase check every frame, so a completed purchase shows without a scene
        // reload.
        active_Fullgame();
        if (active_story)
        {
            story_panel.SetActive(true);
        }
        else
        {
            story_panel.SetActive(false);
        }
        if (reset_data == true)
        {
            lock_level_system = false;
        }
        else
        {
            lock_level_system = true;
        }
        // Copies the inspector gun-lock flag into a static every frame so other scripts can read
        // it.
        static_active_gunloock = active_gun_lock;

        //graphic
        current_graphic = PlayerPrefs.GetInt("graphic");
        switch (current_graphic)
        {
            case 1:
                graph_btn[0].interactable = false;
                graph_btn[1].interactable = true;
                graph_btn[2].interactable = true;
                QualitySettings.SetQualityLevel(0);
                Debug.Log("low");
                break;

            case 2:
                graph_btn[0].interactable = true;
                graph_btn[1].interactable = false;
                graph_btn[2].interactable = true;
                Debug.Log("medium");
                QualitySettings.SetQualityLevel(1);
                break;

            case 3:
                graph_btn[0].interactable = true;
                graph_btn[1].interactable = true;
                graph_btn[2].interactable = false;
                Debug.Log("high");
                QualitySettings.SetQualityLevel(2);
                break;
        }
        // 0 (no choice saved yet) keeps the first-run graphics panel open; disable_graph_panel
        // stores 1 to close it.
        active_start_graph = PlayerPrefs.GetInt("active gh");
        switch (active_start_graph)
        {

            case 0:
                start_graph_panel.gameObject.SetActive(true);
                break;

            case 1:
                start_graph_panel.gameObject.SetActive(false);
                break;

        }
        // 0 means music on and 1 means off; the button for the current state is disabled and
        // music_obj is toggled to match.
        active_music = PlayerPrefs.GetInt("music");
        switch(active_music)
        {
            case 0:
                music_btn[0].interactable = false;
                music_btn[1].interactable = true;
                music_obj.SetActive(true);
                Debug.Log("music on");
                break;
            case 1:
                music_btn[0].interactable = true;
                music_btn[1].interactable = false;
                music_obj.SetActive(false);
                Debug.Log("music off");
                break;

        }
        }
  
    /// <summary>
    /// Clearing active_story lets Update hide the story panel on the next frame; the volume is
    /// restored under the same not-off test Start used to mute it.
    /// </summary>
    public void story_system()
    {
        
        active_story = false;
        if(active_music != 1)
        {
            
            audio_m.volume = 1;
        }
        

    }
    /// <summary>
    /// i picks the destination. 0 builds an Android edit intent with a store-details URI and a
    /// fixed package and starts it from Unity's current activity, relying on Android Java interop.
    /// 1 to 5 open fixed web or mail links. Other values do nothing.
    /// </summary>
    public void social_system(int i)
    {
        switch (i)
        {
            case 0:
                {
                    AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
                    AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
                    AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
                    intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_EDIT"));
                    intentObject.Call<AndroidJavaObject>("setData", uriClass.CallStatic<AndroidJavaObject>("parse", "bazaar://details?id=" + "com.examplegames.dfb"));
                    intentObject.Call<AndroidJavaObject>("setPackage", "com.farsitel.bazaar");
                    AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                    AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
                    currentActivity.Call("startActivity", intentObject);
                     
                }
                break;
            case 1:
                Application.OpenURL("https://www.aparat.com/example_channel");
                break;
            case 2:
                Application.OpenURL("https://www.instagram.com/examplegames_studio/");
                break;
            case 3:
                Application.OpenURL("mailto:contact@examplegames.example");

                break;
            case 4:
                Application.OpenURL("https://cafebazaar.ir/app/com.examplegames.camb");

                break;
            case 5:
                Application.OpenURL("http://cafebazaar.ir/app/?id=com.examplegames.cad2&ref=share");

                break;
        }
    }



    /// <summary>
    /// Uses the AudioSource cached in Start, so it needs Start to have run first.
    /// </summary>
    public void click_sound()
    {
        Audio_s.clip = click_fx;
        Audio_s.Play();
    }
    public void machine_gun(bool active)
    {
        game_manager.active_mg = active;
    }

    

    public void disable_lv_up()
    {
        lv_up_panel.SetActive(false);
        active_lv_up = false;
    }

    /// <summary>
    /// Stores g only if it is higher than the saved "gun_reward", so the reward only ever moves
    /// upward, and flags the UI to announce the new gun.
    /// </summary>
    public void unlock_gun(int g)
    {
        current_gun = g;
        if(current_gun > PlayerPrefs.GetInt("gun_reward"))
        {
            PlayerPrefs.SetInt("gun_reward", g);
            PlayerPrefs.Save();
            UI.active_gua = true;
        }
        
    }
    /// <summary>
    /// Applies the same upward-only rule to the saved friend count, then flags the UI.
    /// </summary>
    public void unlock_friend(int f)
    {
        current_friend = f;
        if (current_friend > PlayerPrefs.GetInt("friends"))
        {
            PlayerPrefs.SetInt("friends", f);
            PlayerPrefs.Save();
            UI.active_new_f = true;
        }
    }

    //volume 
    public void MUSIC(int m )
    {
        // Writes the choice (0 on, 1 off) without calling Save and sets the volume at once; Update
        // applies the matching buttons next frame.
        PlayerPrefs.SetInt("music", m);
        if(m==0)
        {
            audio_m.volume = 1;
        }
        else
        {
            audio_m.volume = 0;
        }
    }

    //graphic
    public void aaaaaaaaaaaaa(int b)
    {
        // Only stores the choice; Update reads the key and applies the matching quality level on
        // the next frame.
        current_graphic = b;
        PlayerPrefs.SetInt("graphic", current_graphic);
        PlayerPrefs.Save();
    }
    public static bool to_home;

    /// <summary>
    /// Starts an async reload of the current scene and records the first-run graphics choice as
    /// done in the same frame.
    /// </summary>
    public void disable_graph_panel()
    {
        Application.LoadLevelAsync(Application.loadedLevel);
        active_start_graph = 1;
        PlayerPrefs.SetInt("active gh", active_start_graph);
        PlayerPrefs.Save();
    }



    /// <summary>
    /// Disables every level button beyond the saved progress and hides the pass image one slot
    /// earlier. For example, with level_reached at 3, the buttons at index 3 and up are locked.
    /// </summary>
    void lock_unlock_levels()
    {
        int level_reached = PlayerPrefs.GetInt("level_reached", 1);
        for (int i = 0; i < levels.Length; i++)
        {
            Debug.Log(i);
            if (i+1 > level_reached)
            {

                levels[i].interactable = false;
                passLevel_image[i-1].gameObject.SetActive(false);
                
            }


        }
    }
    /// <summary>
    /// Shows the reached season's panel and marks its key. It then turns on the lock overlay for
    /// each index whose number i+1 exceeds season_reached; overlays at or below it are left as they
    /// are, not switched off.
    /// </summary>
    void lock_unlock_seasons()
    {
        foreach (GameObject p in sea_panels)
        {
            p.SetActive(false);
            sea_panels[PlayerPrefs.GetInt("season_reached", 1)].SetActive(true);
        }
        foreach (Button s in season_keys)
        {
            s.interactable = true;
            season_keys[PlayerPrefs.GetInt("season_reached", 1)].interactable = false;
        }
        int season_reached = PlayerPrefs.GetInt("season_reached", 1);
        for (int i = 0; i < sea_lock.Length; i++)
        {

            if (i + 1 > season_reached)
            {

                sea_lock[i].gameObject.SetActive(true);
            }


        }
    }


    public void exit_game()
    {
        Application.Quit();
    }
    public void start_game()
    {
        foreach (GameObject p in sea_panels)
        {
            p.SetActive(false);
            sea_panels[PlayerPrefs.GetInt("season_reached", 1)].SetActive(true);
        }
        foreach (Button s in season_keys)
        {
            s.interactable = true;
            season_keys[PlayerPrefs.GetInt("season_reached", 1)].interactable = false;
        }
    }

    /// <summary>
    /// Loads "scene N" asynchronously and records N as the season for the enemy generator; the
    /// loading panel covers the wait.
    /// </summary>
    public void seasson(int level_name)
    {
      Application.LoadLevelAsync("scene " +level_name);
        load_panel.SetActive(true);
        enemy_generator.current_season = level_name;

    }
    public void level(int level_name)
    {
        // This setter and the three after it only pass a button's value into static fields read
        // elsewhere, with no range check.
        enemy_generator.current_level = level_name;
    }
    public void wave(int wave_number)
    {
        enemy_generator.wave_range = wave_number;
    }
    public void unlock(int i)
    {
        unlock_level = i;
    }
    public void unlock_season(int i)
    {
        unlock_sea = i;
    }

    /// <summary>
    /// Shows panel i and marks key i. The key loop sits inside the panel loop, so it reruns once
    /// per panel with the same result.
    /// </summary>
    public void season_select(int i )
    {
        foreach (GameObject p in sea_panels)
        {
            p.SetActive(false);
            sea_panels[i].SetActive(true);
            foreach (Button s in season_keys)
            {
                s.interactable = true;
                season_keys[i].interactable = false;
            }
        }
    }
    public GameObject buy_panel;
    /// <summary>
    /// "BUY" 0 shows the lock and the unlock button. 1 hides both, shows the success panel and
    /// leaves only the message at pay_number active. Other values change nothing.
    /// </summary>
    void active_Fullgame()
    {
        current_buy = PlayerPrefs.GetInt("BUY");
        switch(current_buy)
        {
            case 0:

                buy_lock.gameObject.SetActive(true);
                
                unlock_btn.SetActive(true);
                break;
            case 1:
                buy_lock.gameObject.SetActive(false);
                unlock_btn.SetActive(false);
                sucses_pay.SetActive(true);
                foreach(GameObject p in pay_txt)
                {
                    p.SetActive(false);
                    pay_txt[pay_number].SetActive(true);
                }
                
                break;
        }
    }

    //test
    public static bool static_active_gunloock;
    public void test()
    {
        // Reloads the current scene asynchronously.
        Application.LoadLevelAsync(Application.loadedLevel);
    }


}
