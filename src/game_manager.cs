using UnityEngine;

/// <summary>
/// Shared level state: the last cover and go slots handed to a soldier (-1 before the first, so
/// the first soldier of a wave takes slot 0), and the machine-gun mode picked in the menu.
/// </summary>
public class game_manager : MonoBehaviour
{
    public static int current_cover = -1;
    public static int current_go = -1;
    public static bool active_mg;
}
