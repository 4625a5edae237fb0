using System.Linq;
using System.Reflection;
using ControlFreak2;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Pause and time keys, the camera rig, the fade, the marker, the compass and the small components.</summary>
public class extras_jobs : game_test
{
    static GameObject thing(string name, string tag, Vector3 at, float radius)
    {
        GameObject o = kit.world(name, tag, at);
        kit.collider(o, radius);
        return o;
    }

    [Fact]
    public void pause_resume_slow_motion_and_quality_keys()
    {
        start_level(1, 1, 1);
        run("press UI.puase");
        // The clock is read at the pause so it can be seen not to move over a second of waiting.
        float paused = Time.time;
        run("wait 1");
        Assert.Equal(paused, Time.time);
        Assert.False(find<UI>().GetComponent<AudioListener>().enabled);
        run("press UI.resume");
        Assert.True(Time.time > paused && find<UI>().GetComponent<AudioListener>().enabled);
        // Key O slows time to 0.3 and scales the fixed step with it: 0.02 × 0.3 = 0.006. Key P
        // puts back 1 and 0.02.
        run("key O");
        Assert.Equal(0.3f, Time.timeScale);
        Assert.Equal(0.006f, Time.fixedDeltaTime, 6);
        run("key P");
        Assert.Equal((1f, 0.02f), (Time.timeScale, Time.fixedDeltaTime));
        // Keys B, N and M choose quality levels 0, 1 and 2; the base class starts every test at 2.
        foreach (var (key, level) in new[] { ("B", 0), ("N", 1), ("M", 2) })
        {
            run("key " + key);
            Assert.Equal(level, QualitySettings.GetQualityLevel());
        }
    }

    [Fact]
    public void the_view_and_the_aim_turn_pitch_stays_within_80_and_the_rig_follows_the_player()
    {
        start_level(1, 1, 1);
        camera_follow follow = find<camera_follow>();
        // Half a second of full Mouse X input turns the yaw to 75–80 degrees. The gun's ray then
        // points close to +x, since aim.x ≥ 0.96 keeps it within about 16 degrees.
        run("axis Mouse X 1", "wait 0.5", "axis Mouse X 0");
        Assert.InRange(follow.rotY, 75, 80);
        Vector3 aim = find<auto_fire>().ray_position.forward;
        Assert.InRange(aim.x, 0.96f, 1);
        // A second of the right stick drives the pitch to its limit of 80, and the rig then faces
        // almost straight up, since sin 80° ≈ 0.985.
        run("axis RightStickVertical 1", "wait 1", "axis RightStickVertical 0");
        Assert.Equal(80, follow.rotX);
        Assert.True(follow.transform.forward.y > 0.98f);

        player.transform.position = new Vector3(10, 0, 0);
        // A single Engine.Step is taken so that exactly one frame passes; the rig must then be at
        // x = 120 × host.frame.
        Engine.Step(host.frame);
        Assert.Equal(120 * host.frame, follow.transform.position.x, 3);
    }

    [Fact]
    public void the_camera_is_pulled_in_front_of_what_blocks_it_and_shakes_while_firing()
    {
        start_level(1, 1, 1);
        camera_collision cam = Camera.main.GetComponent<camera_collision>();
        Transform holder = cam.transform.parent;
        // With nothing in the way, the camera holds its full distance of 4.
        Assert.Equal(4, cam.Distance);
        // way is the unit direction from the holder toward the camera's full-distance spot, and
        // the crate is set on that line.
        Vector3 way = (holder.TransformPoint(cam.transform.localPosition.normalized * 4) - holder.position).normalized;
        // A radius 0.5 crate centred 2.5 along way is struck at 2.0, and the camera settles at 0.9
        // of that hit distance, 1.8.
        GameObject crate = thing("crate", "Untagged", holder.position + way * 2.5f, 0.5f);
        run("wait 0.1");
        Assert.Equal(0.9f * 2f, cam.Distance, 3);
        // At 1.3 the crate is struck at 0.8, and 0.9 × 0.8 = 0.72, yet the distance holds at 1.
        crate.transform.position = holder.position + way * 1.3f;
        run("wait 0.1");
        Assert.Equal(1, cam.Distance);

        // Held fire starts the shake, which moves the holder off its origin by up to 0.7 within
        // 0.02 s; 0.1 s after release it is back at zero.
        run("hold Fire1");
        Assert.True(camera_shaker.start_shake);
        run("wait 0.02");
        Assert.InRange(holder.localPosition.magnitude, 0.0001f, 0.7f);
        run("release Fire1", "wait 0.1");
        Assert.Equal(Vector3.zero, holder.localPosition);
    }

    [Fact]
    public void the_fade_lifts_as_the_level_opens()
    {
        start_level(1, 1, 1);
        // Exactly one item is drawn each time. Its alpha starts near 1, is 0.5–0.7 after 2 seconds
        // and 0 after 5.5.
        float first = GUI.drawn.Single().color.a;
        Assert.InRange(first, 0.98f, 1);
        run("wait 2");
        Assert.InRange(GUI.drawn.Single().color.a, 0.5f, 0.7f);
        run("wait 3.5");
        Assert.Equal(0, GUI.drawn.Single().color.a);
    }

    [Fact]
    public void the_marker_stands_over_its_target_and_hides_behind_the_camera()
    {
        start_level(1, 1, 1);
        run("wait 2");
        waypoint w = find<waypoint>();
        GameObject marker = Engine.objects.Single(o => o.name == "marker(Clone)");
        // over is the screen point one lossy-scale height above the target; the marker must sit
        // there, compared by their ToString text.
        Vector3 over = Camera.main.WorldToScreenPoint(w.target.position + new Vector3(0, w.target.lossyScale.y, 0));
        Assert.True(marker.GetComponent<RawImage>().enabled);
        Assert.Equal(over.ToString(), marker.transform.position.ToString());
        Assert.True(over.x > Screen.width / 2 && over.y > Screen.height / 2);
        Assert.Equal(w.hud, marker.transform.parent);
        // After 1.3 seconds of turning, the marker's RawImage is disabled.
        run("axis Mouse X 1", "wait 1.3", "axis Mouse X 0");
        Assert.False(marker.GetComponent<RawImage>().enabled);
    }

    [Fact]
    public void the_compass_north_layer_looks_toward_the_player()
    {
        start_level(1, 1, 1);
        // With the player at (3, 0, 5), the north layer must face +x within about 2.6 degrees (dot
        // above 0.999).
        player.transform.position = new Vector3(3, 0, 5);
        run("wait 0.1");
        Assert.True(Vector3.Dot(find<test>().north_layer.forward, Vector3.right) > 0.999f);
    }

    [Fact]
    public void the_damage_overlay_shows_when_an_enemy_reaches_the_player()
    {
        start_level(1, 1, 1);
        Assert.False(find<damage_coll>().canvas.activeSelf);
        Vector3 zone = find<damage_coll>().transform.position;
        // An enemy-tagged object on the zone turns the overlay on within 0.1 s.
        GameObject enemy = thing("intruder", "enemy", zone, 0.5f);
        run("wait 0.1");
        Assert.True(find<damage_coll>().canvas.activeSelf);
        // The enemy is left in place, so the untagged stone alone switches the overlay off again.
        thing("stone", "Untagged", zone, 0.5f);
        run("wait 0.1");
        Assert.False(find<damage_coll>().canvas.activeSelf);
    }

    [Fact]
    public void the_walker_stops_10_short_while_it_sees_the_player_and_2_short_otherwise()
    {
        start_level(1, 1, 1);
        new_AI walker = find<new_AI>();
        NavMeshAgent agent = walker.GetComponent<NavMeshAgent>();
        // After 5 seconds the walker stops 10 short, standing 8.5–10 from go_position with its
        // move flag off.
        run("wait 5");
        Assert.Equal(10, agent.stoppingDistance);
        Assert.InRange(Vector3.Distance(walker.transform.position, walker.go_position.position), 8.5f, 10);
        Assert.False(walker.GetComponent<Animator>().GetBool("move"));

        Vector3 eyes = walker.ray_position.position;
        // A radius 1 crate three units from its ray origin, toward the world origin, makes it stop
        // 2 short and move again.
        thing("crate", "Untagged", eyes + (Vector3.zero - eyes).normalized * 3, 1);
        run("wait 0.1");
        Assert.Equal(2, agent.stoppingDistance);
        Assert.True(walker.GetComponent<Animator>().GetBool("move"));
    }

    [Fact]
    public void walls_send_blocks_home_and_the_controllers_read_their_input()
    {
        start_level(1, 1, 1);
        // A block-tagged crate placed at z = 99.8 must be back at the world origin within 0.1 s.
        GameObject block = thing("crate", "block", new Vector3(0, 0, 99.8f), 0.5f);
        player.GetComponent<player_controler>().speed = 2;
        // A click at the screen centre and a speed of 2 feed the controllers: the animator's
        // movment float takes that speed.
        CF2Input.mousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        CF2Input.clicked = true;
        run("wait 0.1");
        Assert.Equal(Vector3.zero, block.transform.position);
        Assert.Equal(2, player.GetComponent<Animator>().GetFloat("movment"));
        Assert.NotNull(player.GetComponent<NavMeshAgent>());
        // The agent and the ray hit are not public, so reflection reads them; the stored hit must
        // be on the collider named hills.
        Assert.NotNull(typeof(thirdperson_controler).GetField("agent", BindingFlags.NonPublic | BindingFlags.Instance)
            .GetValue(player.GetComponent<thirdperson_controler>()));
        var hit = (RaycastHit)typeof(thirdperson_controler).GetField("hit", BindingFlags.NonPublic | BindingFlags.Instance)
            .GetValue(player.GetComponent<thirdperson_controler>());
        Assert.Equal("hills", hit.collider.name);
    }
}
