/*
 * Drives the main menu as a player would: each test calls start, may seed saved progress in
 * PlayerPrefs or static fields first, then feeds run scripted steps such as "press Class.method
 * argument" or "wait seconds". It checks the results through panel activity, widget state, saved
 * prefs and the shown log of scene loads and opened pages.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The menu's jobs, driven from the start as a player would.</summary>
public class menu_jobs : game_test
{
    /// <summary>
    /// Looked up on each use, so it finds the menu object again after a scene reload.
    /// </summary>
    menu_ui menu => find<menu_ui>();

    [Fact]
    public void progress_is_shown_from_saved_progress_and_the_first_run_stores_level_1()
    {
        start();
        // A first run with nothing saved writes level 1.
        Assert.Equal(1, PlayerPrefs.GetInt("lvlv"));

        PlayerPrefs.SetInt("lvlv", 3);
        PlayerPrefs.SetFloat("xpxp", 40);
        PlayerPrefs.SetInt("active gh", 1);
        // Pressing test reloads the menu scene, so the seeded values are read again.
        run("press menu_ui.test");
        Assert.Equal("3", menu.player_lv.text);
        Assert.Equal("40/75", menu.c_xp.text);
        // The bar fill is xp over the level's limit (40/75 here), compared to 3 decimal places.
        Assert.Equal(40f / 75f, menu.xp_bar.fillAmount, 3);
    }

    [Theory]
    [InlineData(1, 0)]
    [InlineData(2, 1)]
    [InlineData(3, 2)]
    public void the_first_run_graphics_choice_is_saved_and_applied(int choice, int quality)
    {
        start();
        Assert.True(active("graphics panel"));
        // Choice is 1-based and quality is 0-based: choice 2 sets quality 1 and disables
        // graph_btn[1].
        run("press menu_ui.aaaaaaaaaaaaa " + choice, "press menu_ui.disable_graph_panel");
        Assert.Equal(quality, QualitySettings.GetQualityLevel());
        Assert.False(menu.graph_btn[choice - 1].interactable);
        Assert.False(active("graphics panel"));
        Assert.Equal(choice, PlayerPrefs.GetInt("graphic"));
    }

    [Fact]
    public void music_is_switched_off_and_on()
    {
        start();
        // MUSIC 1 turns music off and MUSIC 0 turns it on; the pressed button is disabled either
        // way.
        run("press menu_ui.MUSIC 1");
        Assert.False(menu.music_btn[1].interactable);
        Assert.False(menu.music_obj.activeSelf);
        Assert.Equal(0, menu.audio_m.volume);
        run("press menu_ui.MUSIC 0");
        Assert.False(menu.music_btn[0].interactable);
        Assert.True(menu.music_obj.activeSelf);
        Assert.Equal(1, menu.audio_m.volume);
        // After music is turned off and a level is loaded, the level's music object stays
        // inactive.
        run("press menu_ui.MUSIC 1", "press menu_ui.seasson 1");
        Assert.False(named("music").activeSelf);
    }

    [Fact]
    public void rewards_are_only_raised_and_shown_in_the_level_until_closed()
    {
        start();
        // Lower values come after higher ones, so only the higher gun (2) and friend (1) values
        // may be stored.
        run("press menu_ui.unlock_gun 2", "press menu_ui.unlock_gun 1", "press menu_ui.unlock_friend 1",
            "press menu_ui.unlock_friend 0", "press menu_ui.seasson 1");
        Assert.Equal((2, 1), (PlayerPrefs.GetInt("gun_reward"), PlayerPrefs.GetInt("friends")));
        Assert.True(active("new gun panel") && active("new friend panel") && active("gun icon 2") && !active("gun icon 0"));
        // With gun reward 2, only the third lock stays visible.
        Assert.Equal(new[] { false, false, true }, System.Array.ConvertAll(find<UI>().gun_lock, l => l.activeSelf));
        run("press UI.new_gun_panel", "press UI.new_friend");
        Assert.False(active("new gun panel") || active("new friend panel"));
    }

    [Fact]
    public void the_story_shows_on_arrival_until_closed()
    {
        // Saved before start so the first menu load reads the flag and opens the story muted.
        PlayerPrefs.SetInt("active gh", 1);
        PlayerPrefs.Save();
        start();
        Assert.True(active("story panel"));
        Assert.Equal(0, menu.audio_m.volume);
        run("press menu_ui.story_system");
        Assert.False(active("story panel"));
        Assert.Equal(1, menu.audio_m.volume);
    }

    [Fact]
    public void seasons_and_levels_are_locked_past_saved_progress()
    {
        PlayerPrefs.SetInt("season_reached", 2);
        PlayerPrefs.SetInt("level_reached", 3);
        PlayerPrefs.Save();
        // A static flag set before start makes the menu open on the level panel.
        menu_ui.active_level = true;
        start();
        Assert.True(active("level panel") && active("season panel 2") && !active("season panel 1"));
        Assert.False(menu.season_keys[2].interactable);
        // Seasons past the reached one stay locked; the reached season's own key is disabled.
        Assert.Equal(new[] { false, false, true, true }, System.Array.ConvertAll(menu.sea_lock, l => l.activeSelf));
        // Levels 1 to 3 can be played; level 3 is reached but not marked passed.
        Assert.Equal(new[] { true, true, true, false, false, false, false, false }, System.Array.ConvertAll(menu.levels, b => b.interactable));
        Assert.False(active("level 3 passed"));
        Assert.True(active("level 2 passed"));

        run("press menu_ui.season_select 1");
        Assert.True(active("season panel 1") && !active("season panel 2"));
        run("press menu_ui.start_game");
        // start_game brings the view back to the reached season.
        Assert.True(active("season panel 2") && !menu.season_keys[2].interactable);
    }

    [Fact]
    public void a_level_starts_with_its_choices_set()
    {
        start();
        // The choices go into static fields before seasson 2 loads scene 2, so they survive the
        // scene change.
        run("press menu_ui.level 4", "press menu_ui.wave 3", "press menu_ui.unlock 5", "press menu_ui.unlock_season 2",
            "press menu_ui.machine_gun true", "press menu_ui.seasson 2");
        Assert.Contains("scene loaded: scene 2", shown);
        Assert.Equal(2, Application.loadedLevel);
        Assert.Equal((2, 4, 3, 5, 2), (enemy_generator.current_season, enemy_generator.current_level,
            enemy_generator.wave_range, menu_ui.unlock_level, menu_ui.unlock_sea));
        Assert.True(game_manager.active_mg);
    }

    [Fact]
    public void the_level_up_panel_shows_the_new_level_until_closed()
    {
        menu_ui.player_level = 4;
        menu_ui.active_lv_up = true;
        start();
        Assert.True(active("level up panel"));
        Assert.Equal("4", menu.lv_up.text);
        run("press menu_ui.disable_lv_up");
        Assert.False(active("level up panel") || menu_ui.active_lv_up);
    }

    [Fact]
    public void the_full_game_stays_locked_until_bought()
    {
        start();
        run("wait 0.5");
        Assert.True(active("full game lock") && active("unlock full game"));
        Assert.False(active("payment done"));

        PlayerPrefs.SetInt("BUY", 1);
        // No press is made here: the menu notices the purchase flag on its own after a short wait.
        run("wait 0.1");
        Assert.False(active("full game lock") || active("unlock full game"));
        Assert.True(active("payment done") && active("payment thanks"));
    }

    [Fact]
    public void social_links_open_their_pages_and_the_store()
    {
        start();
        // Indexes 0 to 5 each add one entry, in order; index 0 starts an Android intent for the
        // store app, and the others open pages or mail.
        for (int i = 0; i <= 5; i++) run("press menu_ui.social_system " + i);
        Assert.Equal(new[]
        {
            "activity started: android.content.Intent {setAction android.intent.action.EDIT, setData android.net.Uri {value bazaar://details?id=com.examplegames.dfb}, setPackage com.farsitel.bazaar}",
            "URL opened: https://www.aparat.com/example_channel",
            "URL opened: https://www.instagram.com/examplegames_studio/",
            "URL opened: mailto:contact@examplegames.example",
            "URL opened: https://cafebazaar.ir/app/com.examplegames.camb",
            "URL opened: http://cafebazaar.ir/app/?id=com.examplegames.cad2&ref=share",
        }, shown.FindAll(s => !s.StartsWith("scene")));
    }

    [Fact]
    public void click_exit_and_reload()
    {
        start();
        run("press menu_ui.click_sound");
        AudioSource click = menu.GetComponent<AudioSource>();
        Assert.True(click.isPlaying && click.clip == menu.click_fx);

        run("press menu_ui.MUSIC 1", "press menu_ui.test");
        Assert.Contains("scene loaded: menu", shown);
        run("press menu_ui.exit_game");
        Assert.True(Application.quit);
        PlayerPrefs.SetInt("music", 0);
        start();
        // A fresh start writes music 1 back over a saved 0.
        Assert.Equal(1, PlayerPrefs.GetInt("music"));
    }
}
