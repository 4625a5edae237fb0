/*
 * Plays levels through the host to check the weapons, reloading, cover, the wave flow, enemy
 * soldiers' slots and fire, the kill target, XP, and leaving or restarting a level. gun, ui and
 * soldiers look the objects up again on every read, so they follow weapon switches and soldiers
 * that appear or die. soldiers lists live enemy_soldier components in Engine.objects order, and
 * the slot test indexes that list by position. Other tests set game statics or fields directly
 * before acting, since the base class puts every static back at the start of each test.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The level's jobs: waves, the three weapons, reload, switch, zoom, cover, soldiers, XP and the tutorial.</summary>
public class level_jobs : game_test
{
    static auto_fire gun => find<auto_fire>();
    static UI ui => find<UI>();
    static enemy_soldier[] soldiers => Engine.objects.Select(o => o.GetComponent<enemy_soldier>()).Where(s => s != null).ToArray();

    [Fact]
    public void waves_rest_between_and_the_level_is_won()
    {
        // Two waves on level 2 with fire held throughout. When the first wave goes to rest,
        // UI.enemy_die reads 2 and enemy_generator.enemy_destroy reads 0.
        start_level(1, 2, 2);
        run("hold Fire1");
        until(() => enemy_generator.rest);
        Assert.Equal((2, 0), (UI.enemy_die, enemy_generator.enemy_destroy));
        // The 0.1 s wait lets the rest countdown begin before it is sampled; a further second then
        // lowers it by exactly 1.
        run("wait 0.1");
        float counted = UI.timer;
        run("wait 1");
        Assert.Equal(counted - 1, UI.timer);
        Assert.Matches("^[0-6]$", ui.wave_text.text);
        Assert.Equal("tick", ui.GetComponent<AudioSource>().clip.name);
        // The rest lasts under 6 seconds before wave 2 begins.
        until(() => !enemy_generator.rest, 6);
        Assert.Equal(2, enemy_generator.waves);
        until(() => enemy_generator.finish_level, 120);
        run("wait 1");
        // Winning leaves no generator coroutine running and shows the win panel. It also stores
        // level_reached 3, one past the level 2 just won.
        Assert.Equal(0, coroutines(find<enemy_generator>()));
        Assert.True(active("win panel") && !active("gameplay"));
        Assert.Equal(3, PlayerPrefs.GetInt("level_reached"));
        Assert.False(UI.again_level);
    }

    [Fact]
    public void automatic_fire_hits_a_soldier()
    {
        start_level(1, 1, 1);
        auto_fire.trace_mode = 1;
        until(() => soldiers.Length > 0);
        enemy_soldier target = soldiers[0];
        run("hold Fire1");
        // The first frame of fire spends one round (30 to 29) and takes 0.1 of the soldier's
        // health.
        Assert.Equal(29, gun.ammo);
        Assert.Equal(0.9f, target.current_health, 3);
        Assert.True(gun.muzzle_flash.activeSelf && gun.trace[0].activeSelf && camera_shaker.start_shake);
        Assert.True(active("hit marker") && UI.change_color && th_player.anim.GetBool("fire"));
        Assert.True(active("rifle shell(Clone)") && active("blood(Clone)"));
        Assert.Equal("29 / 210", ui.ammo_text.text);
        run("wait 0.5");
        // Half a second more spends 3–5 rounds, from 29 down to 24–26.
        Assert.InRange(gun.ammo, 24, 26);
        run("release Fire1");
        Assert.False(gun.muzzle_flash.activeSelf || camera_shaker.start_shake);

        // After a 0.2 s pause, holding fire again starts it at once.
        run("wait 0.2", "hold Fire1");
        Assert.True(gun.muzzle_flash.activeSelf && camera_shaker.start_shake);
        // With the pitch forced to 80, the flash, tracer, shake and fire flag all stop within 0.1
        // s, though Fire1 is still held.
        find<camera_follow>().rotX = 80;
        run("wait 0.1");
        Assert.False(gun.muzzle_flash.activeSelf || gun.trace[0].activeSelf || camera_shaker.start_shake || th_player.anim.GetBool("fire"));
    }

    [Fact]
    public void the_pistol_fires_one_shot_at_a_time_with_endless_ammo()
    {
        start_level(1, 1, 1);
        // Index 1 selects the pistol, whose reserve shows as ∞.
        run("press th_player.base_switch 1", "wait 1");
        Assert.True(gun.name == "pistol" && gun.infinite_ammo);
        until(() => soldiers.Length > 0);
        // The press fires one shot (12 to 11); holding for another 0.65 s fires only two more (11
        // to 9).
        run("hold Fire1");
        Assert.Equal(11, gun.ammo);
        Assert.True(th_player.anim.GetBool("fire 0"));
        Assert.Equal("11 / ∞", ui.ammo_text.text);
        run("wait 0.65");
        Assert.Equal(9, gun.ammo);

        run("release Fire1", "wait 0.3", "hold Fire1");
        Assert.True(gun.muzzle_flash.activeSelf && camera_shaker.start_shake);
        // As with the rifle, a pitch of 80 stops fire within 0.1 s.
        find<camera_follow>().rotX = 80;
        run("wait 0.1");
        Assert.False(gun.muzzle_flash.activeSelf || camera_shaker.start_shake);
    }

    [Fact]
    public void reload_by_button_and_when_the_magazine_runs_dry()
    {
        start_level(1, 1, 1);
        run("hold Fire1", "wait 0.45", "release Fire1");
        // fired is what 0.45 s of fire took from the full magazine of 30.
        int fired = 30 - gun.ammo;
        run("hold Reload");
        // While reloading, fire, the reload flag and the reload button are all off.
        Assert.False(gun.can_fire || UI.active_reload || active("reload button"));
        run("release Reload", "wait 1.5");
        // After 1.5 s the magazine is back to 30, and the reserve of 210 has given exactly what
        // was fired.
        Assert.Equal("30 / " + (210 - fired), ui.ammo_text.text);
        Assert.True(gun.can_fire && UI.active_reload);

        // A magazine run dry reloads by itself within 3 s, taking 30 more: 210 − fired − 30 = 180
        // − fired.
        run("hold Fire1");
        until(() => gun.ammo == 0, 5);
        until(() => gun.ammo == 30, 3);
        Assert.Equal(180 - fired, gun.total_ammo);
    }

    [Fact]
    public void reload_moves_what_the_reserve_holds()
    {
        start_level(1, 1, 1);
        auto_fire rifle = gun;
        (rifle.ammo, rifle.total_ammo, rifle.ammo_to_reload) = (22, 20, 8);
        player.reaload();
        Assert.Equal((30, 12), (rifle.ammo, rifle.total_ammo));
        (rifle.ammo, rifle.total_ammo, rifle.ammo_to_reload) = (22, 5, 8);
        player.reaload();
        Assert.Equal((27, 0), (rifle.ammo, rifle.total_ammo));
        // With infinite_ammo set, 3 loaded become 12 and the reserve stays at 12.
        rifle.infinite_ammo = true;
        (rifle.ammo, rifle.total_ammo) = (3, 12);
        player.reaload();
        Assert.Equal((12, 12), (rifle.ammo, rifle.total_ammo));
    }

    [Fact]
    public void the_reload_button_hides_in_cover_with_the_rpg_and_while_reloading()
    {
        start_level(1, 1, 1);
        Assert.True(active("reload button"));
        // The reload button hides in cover and with the RPG, returns with the rifle out of cover,
        // and hides when UI.active_reload is false.
        run("press UI.cover_btn");
        Assert.False(active("reload button"));
        run("press UI.cover_btn", "press th_player.base_switch 2", "wait 1");
        Assert.False(active("reload button"));
        run("press th_player.base_switch 0", "wait 1");
        Assert.True(active("reload button"));
        UI.active_reload = false;
        run("wait 0.1");
        Assert.False(active("reload button"));
    }

    [Fact]
    public void the_rpg_fires_a_rocket_that_kills_and_reloads_itself()
    {
        start_level(1, 1, 1);
        run("press th_player.base_switch 2", "wait 1");
        until(() => soldiers.Length > 0);
        enemy_soldier target = soldiers[0];
        // The press fires the one loaded rocket (ammo 0) and hides the loaded-rocket model. The
        // rocket clone is kept so it can be followed after the kill.
        run("hold Fire1", "release Fire1");
        Assert.Equal(0, gun.ammo);
        Assert.False(active("loaded rocket"));
        GameObject rocket = Engine.objects.First(o => o.name == "rocket(Clone)");
        until(() => target.is_death, 3);
        Assert.Equal(1, UI.enemy_die);
        // The kill counts once and leaves rb[0] of the target's rb_control no longer kinematic.
        Assert.False(target.GetComponent<rb_control>().rb[0].isKinematic);
        // It reloads by itself within 3 s, dropping the reserve to 4, and can fire again 0.6 s
        // later.
        until(() => gun.ammo == 1, 3);
        Assert.Equal(4, gun.total_ammo);
        Assert.True(active("loaded rocket"));
        run("wait 0.6");
        Assert.True(gun.can_fire && !auto_fire.rpg_reloading);
        // The rocket comes to rest as kinematic with z between 95 and 101.
        until(() => rocket.GetComponent<Rigidbody>().isKinematic, 5);
        Assert.InRange(rocket.transform.position.z, 95, 101);
    }

    [Fact]
    public void the_weapon_switch_plays_out()
    {
        start_level(1, 1, 1);
        // Zoom is set first so the switch can be seen to clear it; within 0.4 s the pistol is out,
        // and by 0.8 s the switch flag is off.
        th_player.current_zoom = 1;
        run("press th_player.base_switch 1");
        Assert.True(th_player.anim.GetBool("switch"));
        run("wait 0.4");
        Assert.Equal("pistol", gun.name);
        Assert.False(active("rifle") || active("rpg"));
        Assert.Equal(0, th_player.current_zoom);
        run("wait 0.4");
        Assert.False(th_player.anim.GetBool("switch"));
    }

    [Fact]
    public void zoom_by_key_and_button()
    {
        start_level(1, 1, 1);
        // Field of view 60 is unzoomed; key Z gives 40, and the zoom button gives 60 again.
        Assert.Equal(60, player.cam.fieldOfView);
        run("key Z");
        Assert.Equal(40, player.cam.fieldOfView);
        run("press UI.zoom");
        Assert.Equal(60, player.cam.fieldOfView);
    }

    [Fact]
    public void cover_hides_the_controls_stops_fire_and_damage_and_heals_to_half()
    {
        start_level(1, 1, 1);
        Assert.True(active("cover key") && player_cover.can_cover);
        // Entering cover at 0.2 health hides the controls and stops fire. A second of held fire
        // spends nothing, and 9 seconds of cover heal the player to half and no further.
        player.current_health = 0.2f;
        run("press UI.cover_btn");
        Assert.True(th_player.cover);
        Assert.False(active("controls") || active("fire button") || gun.can_fire);
        run("hold Fire1", "wait 1");
        Assert.Equal(30, gun.ammo);
        run("wait 8");
        Assert.InRange(player.current_health, 0.5f, 0.51f);
        run("press UI.cover_btn");
        Assert.True(active("controls") && active("fire button") && gun.can_fire);
    }

    [Fact]
    public void soldiers_take_cover_slots_then_go_slots_and_fire_from_range()
    {
        // On level 5 three soldiers appear. The first two take cover slots 0 and 1; the third gets
        // go slot 0, and enemy_follow is set.
        start_level(1, 5, 1);
        until(() => soldiers.Length == 3, 20);
        run("wait 0.1");
        Assert.Equal(new[] { true, true, false }, soldiers.Select(s => s.to_cover).ToArray());
        Assert.Equal(new[] { 0, 1 }, soldiers.Take(2).Select(s => s.c_cover).ToArray());
        Assert.Equal(0, soldiers[2].c_go);
        Assert.True(enemy_generator.enemy_follow);

        enemy_soldier hiding = soldiers[0];
        // The soldier in cover is retagged none within 10 s, then enemy again within 5.
        until(() => hiding.CompareTag("none"), 10);
        until(() => hiding.CompareTag("enemy"), 5);

        enemy_soldier follower = soldiers[2];
        // The follower fires from 19–50 units of the origin and reloads with currnt_ammo at 10.
        until(() => player.current_health < 1, 30);
        Assert.InRange(Vector3.Distance(follower.transform.position, Vector3.zero), 19, 50);
        Assert.True(active("damage flash"));
        until(() => follower.GetComponent<Animator>().GetBool("reload"), 10);
        Assert.Equal(10, follower.currnt_ammo);

        int killed = UI.enemy_die;
        // A blow of 1 kills it, shows its explosion and counts once. A second blow on the dead
        // soldier changes neither count, and 5.1 s later it is gone.
        follower.take_dammage(1);
        Assert.True(follower.is_death && follower.explode.activeSelf && UI.enemy_die == killed + 1);
        int counted = enemy_generator.enemy_destroy;
        follower.take_dammage(1);
        Assert.Equal((killed + 1, counted), (UI.enemy_die, enemy_generator.enemy_destroy));
        run("wait 5.1");
        Assert.DoesNotContain(follower, soldiers);
    }

    [Fact]
    public void go_slots_wrap_to_the_first()
    {
        start_level(1, 1, 1);
        // With both slot counters at 1, a new soldier gets no cover slot and takes go slot 2, and
        // the shared counter is left at −1.
        game_manager.current_cover = 1;
        game_manager.current_go = 1;
        GameObject prefab = find<enemy_generator>().enemy;
        enemy_soldier third = Object.Instantiate(prefab).GetComponent<enemy_soldier>();
        run("wait 0.1");
        Assert.Equal((false, 2, -1), (third.to_cover, third.c_go, game_manager.current_go));
    }

    [Theory]
    [InlineData(1, 1, 1, 2)]
    [InlineData(2, 3, 2, 2)]
    [InlineData(4, 6, 3, 3)]
    public void the_kill_target_follows_season_level_and_wave(int season, int level, int wave, int target)
    {
        // Three waves are started and the wave number is then forced. For example, season 4, level
        // 6, wave 3 gives a kill target of 3.
        start_level(season, level, 3);
        enemy_generator.waves = wave;
        run("wait 0.1");
        Assert.Equal(target, enemy_generator.enemy_range);
    }

    [Fact]
    public void xp_is_totalled_halved_on_a_replay_and_saved_on_the_way_back()
    {
        // Set before start_level saves the preferences, so the run begins with 20 xp at level 1.
        PlayerPrefs.SetFloat("xpxp", 20);
        PlayerPrefs.SetInt("lvlv", 1);
        start_level(1, 1, 1);
        (UI.enemy_die, UI.machine_destroy) = (5, 2);
        UI.again_level = true;
        // As a replay, 5 kills show as 10 xp, for a total of 16.
        StartCoroutine(ui.xp_system());
        run("wait 0.2");
        Assert.Equal("10 : xp - 5 : kills", ui.enemy_kill_text.text);
        Assert.Equal("16 : total xp", ui.total_xp_text.text);
        UI.again_level = false;
        // Run again as a first play, the way back to the menu saves level 2 and 27 xp and opens
        // the level and level-up panels.
        StartCoroutine(ui.xp_system());
        run("wait 0.2", "press UI.next_level_key", "wait 0.2");
        Assert.Equal("menu", UnityEngine.SceneManagement.SceneManager.scenes[Application.loadedLevel]);
        Assert.Equal((2, 27f), (PlayerPrefs.GetInt("lvlv"), PlayerPrefs.GetFloat("xpxp")));
        Assert.True(active("level panel") && active("level up panel"));
    }

    /// <summary>
    /// Runs the routine on the UI object so that it advances with the engine's frames.
    /// </summary>
    static void StartCoroutine(System.Collections.IEnumerator routine) => ui.StartCoroutine(routine);

    [Fact]
    public void the_level_is_left_restarted_or_quit()
    {
        start_level(1, 1, 1);
        // Restart loads scene 1 again, which shows up as a second "scene loaded: scene 1" message.
        run("press UI.restart_key");
        Assert.Equal(2, shown.Count(s => s == "scene loaded: scene 1"));
        run("press UI.menu_key", "wait 0.2");
        Assert.False(active("level panel"));
        // Both the menu button and test1.test load scene 0.
        run("press menu_ui.seasson 1", "press UI.menu_btn");
        Assert.Equal(0, Application.loadedLevel);
        run("press menu_ui.seasson 1", "press test1.test");
        Assert.Equal(0, Application.loadedLevel);
    }

    [Fact]
    public void the_tutorial_freezes_time_until_its_pages_are_passed_and_is_skipped_once_seen()
    {
        // Without help stored as 2, the tutorial opens after about a second and sets timeScale to
        // 0.
        start_level(1, 1, 1, tutorial_seen: false);
        run("wait 1.1");
        Assert.True(active("help panel") && active("help page 1"));
        Assert.Equal(0, Time.timeScale);
        run("press UI.next_help");
        Assert.True(active("help page 2") && !active("help page 1"));
        // The third press closes it, puts time back to 1 and stores help 2, so the restart that
        // follows skips it.
        run("press UI.next_help", "press UI.next_help");
        Assert.False(active("help panel"));
        Assert.Equal((1f, 2), (Time.timeScale, PlayerPrefs.GetInt("help")));

        run("press UI.restart_key", "wait 1.5");
        Assert.False(active("help panel"));
        Assert.Equal(1, Time.timeScale);
    }
}
