/*
 * Builds the level layout that the host registers under the four level names: managers, the
 * player, its camera rig and weapons, the HUD, tagged marker objects, colliders, an enemy
 * generator with soldier, tank and helicopter prefabs, a friend and a walker. The steps depend on
 * earlier ones, because the rig fills fields of the player's th_player and finds its children by
 * name, and the HUD reaches the player's damage_coll and the rig's pivot. Distances run along z
 * ahead of the player at the origin.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// "scene 1" to "scene 4": one layout, the season and level picked by the menu's statics. The
/// player stands at the origin facing +z; soldiers come from +z to cover and go points in the aim
/// line, and everything the scripts look up by tag is here. Art is blank.
/// </summary>
public static class level_scene
{
    public static void build()
    {
        kit.world("game manager").AddComponent<game_manager>();
        kit.world("music", "music").AddComponent<AudioSource>();
        // show prints each drawn overlay by its texture's name, so this name is what labels the
        // fader's texture in the output.
        kit.world("fader").AddComponent<Fading>().fadeouttexture = new Texture2D(1, 1) { name = "fade" };

        // This order is required: build_camera_rig reads components and children made by
        // build_player, and build_hud needs both the player and the pivot.
        GameObject player = build_player();
        GameObject pivot = build_camera_rig(player);
        build_hud(player, pivot);

        kit.world("player position", "player position");
        kit.world("rotate position", "rotate position");
        kit.world("direction", "direction", new Vector3(0, 0, 0.6f));
        kit.world("playerpos", "playerpos", new Vector3(0, 0, 0.3f));
        // There are cover points at z 25 and 35 and go points at z 60, 70 and 80. Between them, at
        // z 55, are three spawn points spaced 0.3 apart across x.
        kit.world("cover point", "cover_pos", new Vector3(0, 0, 25));
        kit.world("cover point", "cover_pos", new Vector3(0, 0, 35));
        foreach (float z in new[] { 60f, 70f, 80f }) kit.world("go point", "go_pos", new Vector3(0, 0, z));
        foreach (float x in new[] { -0.3f, 0f, 0.3f }) kit.world("spawn point", "generate", new Vector3(x, 0, 55));
        kit.world("tank go point", "tankgp", new Vector3(0, 0, 40));
        kit.world("tank shot point", "tankexpos", new Vector3(0, 0, 0.6f));
        kit.world("friend target", "fr transform", new Vector3(3, 0, 30));
        kit.world("friend aim", "fr rot", new Vector3(3, 0.2f, 30));

        // The player stands at the origin with radius 0.5, and the cover volume's centre is about
        // 1.08 away. That is less than 0.5 + 0.7 = 1.2, so the two overlap from the first frame.
        GameObject cover = kit.world("cover volume", "Untagged", new Vector3(0, -0.4f, -1));
        kit.collider(cover, 0.7f, true);
        cover.AddComponent<player_cover>();
        // At z 140 with radius 40, this trigger spans z 100 to 180, beyond the farthest go point
        // at z 80.
        GameObject backdrop = kit.world("hills", "wall", new Vector3(0, 0, 140));
        kit.collider(backdrop, 40, true);
        backdrop.AddComponent<wall>();
        GameObject shell_catcher = kit.world("sandbags", "wall", new Vector3(2, 0.2f, 0.5f));
        kit.collider(shell_catcher, 1, true);
        shell_catcher.AddComponent<wall>();
        // The rock and the barrel are solid colliders, not triggers, placed 8 to each side at z
        // 30.
        kit.collider(kit.world("rock", "ground", new Vector3(-8, 0, 30)), 2);
        kit.collider(kit.world("barrel", "metal", new Vector3(8, 0, 30)), 1);

        build_generator();
        build_friend();
        build_walker(player);
    }

    static GameObject build_player()
    {
        GameObject p = kit.world("player", "Player");
        kit.collider(p, 0.5f);
        p.AddComponent<Rigidbody>();
        Animator anim = p.AddComponent<Animator>();
        // For c = 1, reaload runs at 1.0 s and re_active_reload at 1.5 s; for c = 3 they run at
        // 2.0 s and 2.5 s. The second therefore always follows 0.5 s after the first. Values are
        // boxed ints, and Animator matches with Equals, so a float 1 would not match.
        for (int c = 1; c <= 3; c++)
        {
            anim.AddEvent("reload c", c, 0.5f + 0.5f * c, "reaload");
            anim.AddEvent("reload c", c, 1f + 0.5f * c, "re_active_reload");
        }
        // Animator schedules events only when a parameter changes value, so setting switch true
        // twice in a row queues these once.
        anim.AddEvent("switch", true, 0.3f, "switch_weapone");
        anim.AddEvent("switch", true, 0.6f, "reactive_switch");
        p.AddComponent<th_player>();
        p.AddComponent<player_controler>();
        p.AddComponent<thirdperson_controler>();
        p.AddComponent<player>();
        p.AddComponent<characterInvertory>();
        string[] sides = { "front", "back", "left", "right" };
        Vector3[] at = { new Vector3(0, 0, 0.6f), new Vector3(0, 0, -0.6f), new Vector3(-0.6f, 0, 0), new Vector3(0.6f, 0, 0) };
        // There are four child colliders of radius 0.3, one 0.6 out on each side, each tagged with
        // its own side name.
        for (int i = 0; i < 4; i++) kit.collider(kit.world(sides[i], sides[i], at[i], p.transform), 0.3f);
        // The damage zone is a trigger under and behind the player. build_hud later finds its
        // damage_coll through GetComponentInChildren.
        GameObject zone = kit.world("damage zone", "Untagged", new Vector3(0, -0.5f, -1.5f), p.transform);
        kit.collider(zone, 0.8f, true);
        zone.AddComponent<damage_coll>();
        kit.world("camera target", "Untagged", new Vector3(0, 0.3f, 0), p.transform);
        kit.world("machine gun", "Untagged", new Vector3(0.8f, 0.3f, 0.5f), p.transform);
        return p;
    }

    static GameObject build_camera_rig(GameObject player)
    {
        // The th_player added by build_player receives the camera, machine gun, target and weapons
        // here.
        th_player th = player.GetComponent<th_player>();
        // The pivot is a root object, not a child of the player; it is linked to the player only
        // through camera_follow's fields.
        GameObject pivot = kit.world("camera pivot", "Untagged", new Vector3(0, 0.3f, 0));
        pivot.AddComponent<Animator>();
        camera_follow follow = pivot.AddComponent<camera_follow>();
        // Transform.Find matches the child's name exactly, so renaming "camera target" in
        // build_player makes this null and .gameObject throws.
        follow.camera_follow_obj = player.transform.Find("camera target").gameObject;
        follow.player_obj = player;
        GameObject shake = kit.world("camera shake", "Untagged", Vector3.zero, pivot.transform);
        // The hierarchy runs pivot, shake, camera, so the camera sits at world (0.6, 1.1, -3). Its
        // "MainCamera" tag is what Camera.main looks for.
        GameObject cam = kit.world("main camera", "MainCamera", new Vector3(0.6f, 0.8f, -3), shake.transform);
        th.cam = cam.AddComponent<Camera>();
        cam.AddComponent<camera_collision>();
        cam.AddComponent<camera_shaker>().camera = shake.transform;
        follow.camera_obj = cam;
        th.machine_gun = player.transform.Find("machine gun");
        th.target = kit.world("gun target", "Untagged", new Vector3(0, 0, 20), pivot.transform).transform;

        // Only the rifle starts active. It holds 30 rounds of 210, the pistol has infinite ammo at
        // 12, and the rpg holds 1 rocket of 5.
        auto_fire rifle = weapon("rifle", pivot, true);
        rifle.auto_firing = true;
        rifle.fire_rate = 0.1f;
        rifle.current_ammo = 30;
        rifle.total_ammo = 210;
        auto_fire pistol = weapon("pistol", pivot, false);
        pistol.fire_rate = 0.3f;
        pistol.infinite_ammo = true;
        pistol.ammo = pistol.total_ammo = 12;
        auto_fire rpg = weapon("rpg", pivot, false);
        rpg.RPG = true;
        rpg.fire_rate = 1;
        rpg.current_ammo = 1;
        rpg.total_ammo = 5;
        kit.world("r ejector", "r ejector", new Vector3(0, 0, 0.6f), rpg.transform).AddComponent<rocket_luncher>();
        kit.world("loaded rocket", "n rocket", new Vector3(0, 0, 0.3f), rpg.transform);
        // The rocket is a root object made into a prefab, with a trigger of radius 0.2 and a
        // Rigidbody.
        GameObject rocket = kit.world("rocket", "ex2");
        kit.collider(rocket, 0.2f, true);
        rocket.AddComponent<Rigidbody>();
        rocket.AddComponent<rocket>();
        rpg.rocket = kit.prefab(rocket);
        // This order fixes the weapon indices: 0 rifle, 1 pistol, 2 rpg.
        th.weapons = new[] { rifle.gameObject, pistol.gameObject, rpg.gameObject };
        return pivot;
    }

    /// <summary>A weapon under the camera pivot, so the view aims it; rifle and pistol eject shells.</summary>
    static auto_fire weapon(string name, GameObject pivot, bool active)
    {
        GameObject w = kit.world(name, "Untagged", new Vector3(0, -0.1f, 0.5f), pivot.transform);
        w.SetActive(active);
        w.AddComponent<AudioSource>();
        w.AddComponent<weapon>();
        auto_fire f = w.AddComponent<auto_fire>();
        // sfx index 0 is the shot clip and index 1 the reload clip, named after the weapon.
        f.sfx = new[] { new AudioClip(name + " shot"), new AudioClip(name + " reload") };
        f.enemy_damage = 0.1f;
        f.ray_position = kit.world(name + " sight", "Untagged", new Vector3(0, 0, 0.5f), w.transform).transform;
        f.muzzle_flash = kit.world(name + " flash", "Untagged", new Vector3(0, 0, 0.6f), w.transform);
        f.trace = kit.many(2, i => kit.world(name + " trace " + i, "Untagged", Vector3.zero, w.transform));
        // Every weapon gets its own three prefabs, in the order blood, dust, spark.
        f.bullet_holes = kit.many(3, i => kit.prefab(kit.world(new[] { "blood", "dust", "spark" }[i])));
        // The rpg returns here, so it has no ejector and its bullet_shell stays unset.
        if (name == "rpg") return f;
        GameObject ejector = kit.world(name + " ejector", "ejector", new Vector3(0.1f, 0.1f, 0), w.transform);
        // A 90° turn about y points the ejector's forward from +z to +x, the weapon's right side.
        ejector.transform.localRotation = Quaternion.Euler(0, 90, 0);
        GameObject shell = kit.world(name + " shell");
        shell.AddComponent<Rigidbody>();
        kit.collider(shell, 0.05f, true);
        shell.AddComponent<bullet_shel>().speed_shell = 5;
        f.bullet_shell = kit.prefab(shell);
        return f;
    }

    static void build_hud(GameObject player, GameObject pivot)
    {
        GameObject hud = kit.panel("hud", null);
        // The "ui" object is not a panel, so show lists it as a tagged world object, not among the
        // UI elements.
        GameObject o = kit.world("ui", "ui");
        o.AddComponent<AudioSource>();
        o.AddComponent<AudioListener>();
        UI ui = o.AddComponent<UI>();
        ui.sfx = new[] { new AudioClip("tick"), new AudioClip("kill") };
        ui.arrow_flash_speed = 0.5f;
        ui.kill_per = "kills";
        ui.xp_per = "xp";
        ui.destroy_per = "machines";
        ui.totalxp_per = "total xp";
        ui.gameplay_ui = kit.panel("gameplay", hud);
        GameObject canvas = kit.panel("controls", ui.gameplay_ui);
        // The tag is set after creation because panel takes no tag.
        canvas.tag = "canvas";
        ui.cross_hair = kit.ui<Image>("crosshair", canvas);
        ui.health_bar = kit.ui<Image>("health", canvas);
        ui.ammo_text = kit.text("ammo", canvas);
        ui.wave_text = kit.text("wave", canvas);
        ui.text_icons = kit.many(2, i => kit.panel(i == 0 ? "wave icon" : "rest icon", canvas));
        // Arrow indices are 0 center, 1 front, 2 back, 3 right, 4 left.
        ui.arrows = kit.many(5, i => kit.ui<Image>("arrow " + new[] { "center", "front", "back", "right", "left" }[i], canvas));
        ui.fire_btn = kit.button("fire button", canvas).gameObject;
        ui.reload_btn = kit.button("reload button", canvas).gameObject;
        ui.change_btn = kit.button("weapon buttons", canvas).gameObject;
        ui.jotStick_btn = kit.button("joystick", canvas).gameObject;
        ui.zoom_btn = kit.button("zoom button", canvas).gameObject;
        ui.gun_icon = kit.many(4, i => kit.panel("gun icon " + i, canvas));
        // The three gun locks, for guns 1 to 3, start hidden; the four gun icons start shown.
        ui.gun_lock = kit.many(3, i => kit.panel("gun " + (i + 1) + " lock", canvas, false));
        ui.edie_marker = kit.ui<Image>("hit marker", canvas);
        // The cover key is placed under gameplay, not under the tagged controls panel.
        ui.cover_mode_key = kit.button("cover key", ui.gameplay_ui).gameObject;
        ui.damage_image = kit.ui<Image>("damage flash", hud);
        ui.pain_image = kit.ui<Image>("pain", hud);
        ui.pain_text = kit.text("pain text", hud).gameObject;
        ui.edie_image = kit.ui<Image>("kill flash", hud);
        // Index 0 is the win panel and index 1 the lose panel; the three xp texts sit inside the
        // win panel.
        ui.panels = new[] { kit.panel("win panel", hud), kit.panel("lose panel", hud) };
        ui.enemy_kill_text = kit.text("kills xp", ui.panels[0]);
        ui.machine_destroy_text = kit.text("machines xp", ui.panels[0]);
        ui.total_xp_text = kit.text("total xp", ui.panels[0]);
        kit.ui<test1>("menu shortcut", hud);
        ui.new_gun = kit.panel("new gun panel", hud);
        ui.new_f_panel = kit.panel("new friend panel", hud);
        ui.help_panel = kit.panel("help panel", hud);
        ui.helps = kit.many(3, i => kit.panel("help page " + (i + 1), ui.help_panel, false));
        // The damage overlay starts hidden and goes to the damage zone's damage_coll under the
        // player.
        player.GetComponentInChildren<damage_coll>().canvas = kit.panel("damage overlay", hud, false);

        // Both the compass and the waypoint on the pivot point at this one mission object.
        GameObject mission = kit.world("mission point", "Untagged", new Vector3(10, 1, 40));
        test compass = kit.ui<test>("compass", hud);
        compass.player = player.transform;
        // These casts hold because panel always adds a RectTransform.
        compass.north_layer = (RectTransform)kit.panel("compass north", compass.gameObject).transform;
        compass.mission_layer = (RectTransform)kit.panel("compass mission", compass.gameObject).transform;
        compass.mission_place = mission.transform;
        waypoint w = pivot.AddComponent<waypoint>();
        w.hud = hud.transform;
        w.target = mission.transform;
        // The marker prefab is a root panel with a RawImage, which show prints as shown or hidden
        // with its position.
        GameObject marker = kit.prefab(kit.panel("marker", null));
        marker.AddComponent<RawImage>();
        w.hud_marker = marker.transform;
    }

    static void build_generator()
    {
        enemy_generator g = kit.world("enemy generator").AddComponent<enemy_generator>();
        g.g_rate = 3;
        // All three soldier prefabs come from the same builder with the same settings and differ
        // only in name.
        g.enemy = soldier("soldier");
        g.enemy2 = new[] { soldier("soldier b"), soldier("soldier c") };
        // The tank spawns at z 80, level with the last go point, and the helicopter at (0, 1, 30).
        g.tank_generator = kit.world("tank spawn", "Untagged", new Vector3(0, 0, 80)).transform;
        g.helicoopter_generator = kit.world("helicopter spawn", "Untagged", new Vector3(0, 1, 30)).transform;
        g.tank = tank();
        GameObject heli = kit.world("helicopter", "helicoopter");
        kit.collider(heli, 2);
        heli.AddComponent<helicoopter>();
        g.helicoopter = kit.prefab(heli);
    }

    static GameObject soldier(string name)
    {
        GameObject s = kit.world(name, "enemy");
        kit.collider(s, 0.6f);
        s.AddComponent<NavMeshAgent>();
        s.AddComponent<AudioSource>();
        Animator anim = s.AddComponent<Animator>();
        // reload true runs re_active_reload after 2 s. Both cover true and cover fire false run
        // fire_in_cover after 1 s, each only when the value changes.
        anim.AddEvent("reload", true, 2, "re_active_reload");
        anim.AddEvent("cover", true, 1, "fire_in_cover");
        anim.AddEvent("cover fire", false, 1, "fire_in_cover");
        enemy_soldier e = s.AddComponent<enemy_soldier>();
        e.sfx = new[] { new AudioClip("soldier shot") };
        e.fire_rate = 0.2f;
        e.currnt_ammo = e.total_ammo = 10;
        e.canvas = kit.world("health canvas", "Untagged", new Vector3(0, 1, 0), s.transform);
        e.muzzle = kit.world("muzzle", "Untagged", new Vector3(0, 0.2f, 0.8f), s.transform);
        e.ray = kit.world("ray", "Untagged", new Vector3(0, 0.2f, 0.7f), s.transform);
        e.explode = kit.world("explosion", "Untagged", Vector3.zero, s.transform);
        // The explosion child starts hidden.
        e.explode.SetActive(false);
        e.weapone = kit.world("soldier rifle", "Untagged", new Vector3(0.2f, 0.2f, 0.4f), s.transform);
        rb_control rag = s.AddComponent<rb_control>();
        GameObject[] bones = { kit.world("chest", "Untagged", new Vector3(0, 0.25f, 0), s.transform), kit.world("legs", "Untagged", new Vector3(0, -0.25f, 0), s.transform) };
        // rb and coll are built from the same array, so index 0 is the chest and index 1 the legs
        // in both.
        rag.rb = System.Array.ConvertAll(bones, b => { Rigidbody r = b.AddComponent<Rigidbody>(); r.isKinematic = true; return r; });
        rag.coll = System.Array.ConvertAll(bones, b => kit.collider(b, 0.25f, true));
        return kit.prefab(s);
    }

    static GameObject tank()
    {
        GameObject t = kit.world("tank", "tank");
        kit.collider(t, 1.5f);
        t.AddComponent<NavMeshAgent>();
        t.AddComponent<Animator>();
        t.AddComponent<AudioSource>();
        TANK k = t.AddComponent<TANK>();
        k.speed = 4;
        k.stop = 2;
        k.can_fire = true;
        // Base is the tank's root, and head is the turret child 1 above it.
        k.Base = t.transform;
        k.head = kit.world("turret", "Untagged", new Vector3(0, 1, 0), t.transform).transform;
        k.ray_position = kit.world("sight", "Untagged", new Vector3(0, 0.5f, 2), t.transform).transform;
        k.muzzle = kit.world("muzzle", "Untagged", new Vector3(0, 1, 2), t.transform);
        k.canvas = kit.panel("tank health canvas", t);
        // panel takes no position, so the health canvas is moved to 3 above the tank after it is
        // made.
        k.canvas.transform.localPosition = new Vector3(0, 3, 0);
        k.h_bar = kit.ui<Image>("tank health", k.canvas);
        k.bullet_hole = kit.prefab(kit.world("shell blast"));
        k.burn = kit.many(2, i => kit.world("fire " + i, "Untagged", new Vector3(0, 1, 0), t.transform));
        return kit.prefab(t);
    }

    static void build_friend()
    {
        // The friend starts at (3, 0, -2), and its post is 3 units ahead at (3, 0, 1).
        GameObject f = kit.world("friend", "friend", new Vector3(3, 0, -2));
        kit.collider(f, 0.5f);
        f.AddComponent<NavMeshAgent>();
        f.AddComponent<Animator>().AddEvent("reload", true, 2, "re_active_reload");
        friend_soldier s = f.AddComponent<friend_soldier>();
        s.speed = 3;
        s.fire_rate = 0.3f;
        s.current_ammo = s.total_ammo = 20;
        s.go_position = kit.world("friend post", "Untagged", new Vector3(3, 0, 1)).transform;
        s.canvas = kit.world("health canvas", "Untagged", new Vector3(0, 1, 0), f.transform);
        s.muzzle = kit.world("muzzle", "Untagged", new Vector3(0, 0.2f, 0.8f), f.transform);
        s.ray = kit.world("ray", "Untagged", new Vector3(0, 0.2f, 0.7f), f.transform).transform;
        // The friend sits at z -2, so local z 27 puts this trigger at world z 25. With radius 12
        // it spans z 13 to 37, covering both cover points. It starts hidden.
        s.d_colider = kit.world("friend fire", "p damage", new Vector3(0, 0, 27), f.transform);
        kit.collider(s.d_colider, 12, true);
        s.d_colider.SetActive(false);
    }

    static void build_walker(GameObject player)
    {
        // The walker starts at (-10, 0, 20) with its goal at z 5, and both rotation targets are
        // the player.
        GameObject w = kit.world("walker", "Untagged", new Vector3(-10, 0, 20));
        w.AddComponent<NavMeshAgent>();
        w.AddComponent<Animator>();
        new_AI ai = w.AddComponent<new_AI>();
        ai.speed = 2;
        ai.go_position = kit.world("walker goal", "Untagged", new Vector3(-10, 0, 5)).transform;
        ai.rot_position = player.transform;
        ai.rot_position2 = player.transform;
        ai.ray_position = kit.world("walker eyes", "Untagged", new Vector3(0, 0, 0.7f), w.transform).transform;
    }
}
