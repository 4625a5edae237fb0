/*
 * Builds the menu layout, loaded first as index 0: a game manager, a music object whose
 * AudioSource becomes audio_m, a root canvas panel, and a menu object holding menu_ui with the
 * texts, buttons and panels it reads. Every element is a panel under the canvas, so show lists the
 * active ones by name.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>The "menu" scene: the menu_ui object with every panel, button and text that it reads.</summary>
public static class menu_scene
{
    public static void build()
    {
        kit.world("game manager").AddComponent<game_manager>();
        GameObject music = kit.world("menu music");
        GameObject canvas = kit.panel("menu canvas", null);
        GameObject menu = kit.world("menu");
        menu.AddComponent<AudioSource>();
        menu_ui m = menu.AddComponent<menu_ui>();
        m.audio_m = music.AddComponent<AudioSource>();
        m.music_obj = music;
        m.click_fx = new AudioClip("click");
        m.enable_locks = true;
        m.active_gun_lock = true;
        m.player_lv = kit.text("player level", canvas);
        m.c_xp = kit.text("xp", canvas);
        m.xp_bar = kit.ui<Image>("xp bar", canvas);
        // Graphics buttons are indexed 0 low, 1 medium, 2 high; music buttons are 0 on and 1 off.
        m.graph_btn = kit.many(3, i => kit.button(new[] { "graphics low", "graphics medium", "graphics high" }[i], canvas));
        m.music_btn = kit.many(2, i => kit.button(i == 0 ? "music on" : "music off", canvas));
        m.start_graph_panel = kit.panel("graphics panel", canvas);
        m.story_panel = kit.panel("story panel", canvas);
        m.load_panel = kit.panel("loading panel", canvas);
        m.lv_up_panel = kit.panel("level up panel", canvas);
        m.lv_up = kit.text("new level", m.lv_up_panel);
        m.level_panel = kit.panel("level panel", canvas);
        m.sea_panels = kit.many(5, i => kit.panel("season panel " + i, m.level_panel));
        m.season_keys = kit.many(5, i => kit.button("season key " + i, m.level_panel));
        // There are five season panels and keys but only four locks, for seasons 1 to 4, and all
        // the locks start hidden.
        m.sea_lock = kit.many(4, i => kit.panel("season " + (i + 1) + " lock", m.level_panel, false));
        m.levels = kit.many(8, i => kit.button("level " + (i + 1), m.level_panel));
        // Level i + 1 is at index i in both levels and passLevel_image.
        m.passLevel_image = kit.many(8, i => kit.ui<Image>("level " + (i + 1) + " passed", m.level_panel).gameObject);
        m.buy_panel = kit.panel("buy panel", canvas);
        m.buy_lock = kit.panel("full game lock", m.buy_panel);
        m.unlock_btn = kit.button("unlock full game", m.buy_panel).gameObject;
        // The payment panel starts hidden, and its thanks text is the only item in pay_txt.
        m.sucses_pay = kit.panel("payment done", m.buy_panel, false);
        m.pay_txt = new[] { kit.text("payment thanks", m.sucses_pay).gameObject };
    }
}
