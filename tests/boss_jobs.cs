/*
 * Drives the game through the host's command strings and frame stepping, then checks the results
 * on its objects, static fields and animator flags. Each test starts a level through the base
 * class and waits with until for a state to appear, failing if it takes longer than the given game
 * time. The two tank tests start the same level, and the first gets its tank from tank_arrives.
 * That helper hands the tank back only after the player has taken a hit.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The bosses, the ally, the player's damage and death, and machine-gun mode.</summary>
public class boss_jobs : game_test
{
    /// <summary>
    /// Waits up to 5 game seconds for a tank to exist and then up to 20 for the player's health to
    /// drop below its starting 1, so the caller gets a tank that has already hit once; either
    /// timeout fails the test.
    /// </summary>
    static TANK tank_arrives()
    {
        until(() => find<TANK>() != null, 5);
        TANK tank = find<TANK>();
        until(() => player.current_health < 1, 20);
        return tank;
    }

    [Fact]
    public void the_tank_drives_up_fires_and_burns_after_four_rockets()
    {
        // Season 1, level 6, a single wave: the start both tank tests use.
        start_level(1, 6, 1);
        TANK tank = tank_arrives();
        Assert.Equal(1, enemy_generator.current_boss);
        // After its first hit the tank stands within 2.2 units of (0, 0, 40), and that hit took
        // 0.15 of the player's health (1 to 0.85).
        Assert.InRange(Vector3.Distance(tank.transform.position, new Vector3(0, 0, 40)), 0, 2.2f);
        Assert.Equal(0.85f, player.current_health, 3);
        // The hit also raises the alpha of the UI's arrows[1] and leaves the tank's muzzle object
        // and the "damage flash" object active.
        Assert.True(find<UI>().arrows[1].alpha > 0 && tank.muzzle.activeSelf && active("damage flash"));

        // Health is refilled far past 1 so the tank's later shots cannot kill the player before
        // the rockets finish it.
        player.current_health = 100;
        run("wait 3.5");
        // After 3.5 more seconds its audio sits at volume 0.3, and none of the coroutines the tank
        // started is still running.
        Assert.Equal(0.3f, tank.GetComponent<AudioSource>().volume);
        Assert.Equal(0, coroutines(tank));
        // Index 2 selects the RPG, as in level_jobs; the one-second wait lets the switch finish
        // before fire is held.
        run("press th_player.base_switch 2", "wait 1", "hold Fire1");
        until(() => tank.current_health < 1, 5);
        // The first rocket takes 0.25 of the tank's health, so four rockets take it from 1 to 0.
        Assert.Equal(0.75f, tank.current_health, 3);
        until(() => tank.is_destroy, 20);
        // The wreck shows every burn object, hides its canvas and is retagged "none", while the
        // kill is counted and the wave goes to rest.
        Assert.True(tank.burn.All(b => b.activeSelf) && !tank.canvas.activeSelf && tank.CompareTag("none"));
        Assert.True(UI.machine_destroy == 1 && enemy_generator.rest);

        // Back on the rifle (index 0), firing at the wreck must not count it a second time.
        run("release Fire1", "press th_player.base_switch 0", "wait 1", "hold Fire1", "wait 1");
        Assert.Equal(1, UI.machine_destroy);
        // Nine seconds later the wreck has left the scene.
        run("wait 9");
        Assert.Null(find<TANK>());
    }

    [Fact]
    public void the_tank_neither_fires_with_its_gate_shut_nor_hurts_the_player_in_cover()
    {
        start_level(1, 6, 1);
        until(() => find<TANK>() != null, 5);
        // With can_fire false the tank lands nothing for 12 seconds, so health stays at 1.
        find<TANK>().can_fire = false;
        run("wait 12");
        Assert.Equal(1, player.current_health);
        find<TANK>().can_fire = true;
        // Reopened, the gate still does no harm while the player is in cover, and arrows[1] stays
        // at alpha 0.
        run("press UI.cover_btn", "wait 5");
        Assert.Equal(1, player.current_health);
        Assert.Equal(0, find<UI>().arrows[1].alpha);
    }

    [Fact]
    public void a_boss_lowers_the_soldiers_spawn_cap()
    {
        // On season 2, level 2 the boss counter reaches 1 within 15 seconds, and exactly one enemy
        // soldier is then in the scene.
        start_level(2, 2, 1);
        run("wait 15");
        Assert.Equal(1, enemy_generator.current_boss);
        Assert.Single(Engine.objects, o => o.GetComponent<enemy_soldier>() != null);
    }

    [Fact]
    public void the_helicopter_is_shot_down_and_ends_its_wave()
    {
        start_level(1, 3, 1);
        // Fire is held from the moment the helicopter exists. Within 15 seconds it must be gone,
        // counted as a machine kill, and the wave must be in rest.
        until(() => find<helicoopter>() != null, 5);
        run("hold Fire1");
        Assert.Equal(1, enemy_generator.current_boss);
        until(() => find<helicoopter>() == null, 15);
        Assert.True(UI.machine_destroy == 1 && enemy_generator.rest);
    }

    [Fact]
    public void the_friend_walks_to_its_post_fires_reloads_and_strikes()
    {
        start_level(1, 1, 1);
        friend_soldier friend = find<friend_soldier>();
        Animator anim = friend.GetComponent<Animator>();
        // The ally's animator fire flag is already set by the time to_cover turns true.
        until(() => friend.to_cover, 5);
        Assert.True(anim.GetBool("fire"));
        // The ally reloads within 20 seconds with current_ammo reading 20. The reload flag clears
        // within 2.1 seconds, and an enemy kill is counted within 30.
        until(() => anim.GetBool("reload"), 20);
        Assert.Equal(20, friend.current_ammo);
        until(() => !anim.GetBool("reload"), 2.1f);
        until(() => UI.enemy_die > 0, 30);
    }

    [Fact]
    public void the_player_is_hurt_shows_pain_and_dies_to_the_lose_panel()
    {
        start_level(1, 6, 1);
        // Once health is at or below 0.3, the "pain text" object is active within 0.1 seconds.
        until(() => player.current_health <= 0.3f, 30);
        run("wait 0.1");
        Assert.True(active("pain text"));
        until(() => th_player.is_death, 10);
        Assert.True(th_player.anim.GetBool("die"));
        // 2.1 seconds after death the lose panel is active and the gameplay object is not.
        run("wait 2.1");
        Assert.True(active("lose panel") && !active("gameplay"));
    }

    [Fact]
    public void the_turret_follows_the_view_only_in_machine_gun_mode()
    {
        start_level(1, 1, 1);
        Transform turret = player.machine_gun;
        // Outside machine-gun mode, turning the view leaves the turret rotation at identity.
        run("axis Mouse X 1", "wait 0.5");
        Assert.Equal(Quaternion.identity.eulerAngles, turret.rotation.eulerAngles);

        // From the in-level menu, machine_gun true and season 1 start the level again in
        // machine-gun mode, so the turret is looked up afresh.
        run("axis Mouse X 0", "press UI.menu_btn", "press menu_ui.machine_gun true", "press menu_ui.seasson 1", "wait 1");
        turret = player.machine_gun;
        Vector3 aim = (player.target.position - turret.position).normalized;
        // The turret's forward must lie within about 8 degrees of the aim at the player's target
        // (dot above 0.99, acos 0.99 ≈ 8.1°). The weapon buttons and joystick are hidden in this
        // mode.
        Assert.True(Vector3.Dot(turret.forward, aim) > 0.99f);
        Assert.False(active("weapon buttons") || active("joystick"));
        // In this mode fire sets the camera rig's fire flag, and cover sets the player's camera
        // flag.
        run("hold Fire1", "press UI.cover_btn");
        Assert.True(camera_follow.anim.GetBool("fire") && th_player.anim.GetBool("camera"));
    }
}
