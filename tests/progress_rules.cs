using UnityEngine;
using Xunit;

public class progress_rules : game_test
{
    [Fact]
    public void save_xp_levels_up_once_and_carries_the_overflow()
    {
        UI ui = new GameObject("ui").AddComponent<UI>();
        menu_ui.current_xp = 20;
        menu_ui.player_level = 2;
        UI.total_xp = 12;
        ui.save_xp();
        Assert.Equal(7f, PlayerPrefs.GetFloat("xpxp"));
        Assert.Equal(3, PlayerPrefs.GetInt("lvlv"));
        Assert.True(menu_ui.active_lv_up);

        UI.total_xp = 4;
        ui.save_xp();
        Assert.Equal(11f, PlayerPrefs.GetFloat("xpxp"));
        Assert.Equal(3, PlayerPrefs.GetInt("lvlv"));
    }

    [Fact]
    public void rewards_are_only_raised()
    {
        menu_ui menu = new GameObject("menu").AddComponent<menu_ui>();
        menu.unlock_gun(2);
        menu.unlock_gun(1);
        menu.unlock_friend(1);
        menu.unlock_friend(0);
        Assert.Equal(2, PlayerPrefs.GetInt("gun_reward"));
        Assert.Equal(1, PlayerPrefs.GetInt("friends"));
        Assert.True(UI.active_gua && UI.active_new_f);
    }
}
