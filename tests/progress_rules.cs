/*
 * Checks that saving earned xp raises the player level at most once and keeps the leftover xp.
 */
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
        // 20 plus 12 makes 32; 7 is saved as leftover and the level goes from 2 to 3.
        ui.save_xp();
        Assert.Equal(7f, PlayerPrefs.GetFloat("xpxp"));
        Assert.Equal(3, PlayerPrefs.GetInt("lvlv"));
        Assert.True(menu_ui.active_lv_up);

        UI.total_xp = 4;
        ui.save_xp();
        // The saved 7 plus 4 makes 11, with no new level.
        Assert.Equal(11f, PlayerPrefs.GetFloat("xpxp"));
        Assert.Equal(3, PlayerPrefs.GetInt("lvlv"));
    }
}
