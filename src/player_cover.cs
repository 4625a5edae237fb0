/*
 * Marks a cover spot. While a collider tagged "Player" is inside this trigger, the shared static
 * flags can_cover and cover_mod are true; leaving clears both. Start resets both flags and looks
 * up the tagged player position and an auto_fire instance.
 */
using UnityEngine;

public class player_cover : MonoBehaviour
{
    public Transform  player_position;
    public float find_distance = 5;
    /// <summary>
    /// Shared by every cover spot, so leaving any one spot clears the flags even if the player is
    /// inside another.
    /// </summary>
    public static bool can_cover=false;
    public static bool cover_mod;
    auto_fire  fire_script;

    void Start()
    {

        player_position = GameObject.FindGameObjectWithTag("player position").transform;
        fire_script = FindObjectOfType<auto_fire>();
        can_cover = false;
        cover_mod = false;

    }

    void Update()
    {

    }
    /// <summary>
    /// Sets can_cover by straight-line distance; 4 units away with the default 5 gives true.
    /// </summary>
    void find_player()
    {
        
            if (Vector3.Distance(transform.position, player_position.transform.position) < find_distance)
            {
                can_cover = true;

            }
            else
            {
                can_cover = false;
            }
        
    }
    public void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            can_cover = true;
            cover_mod = true;
        }
    }
    public void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            can_cover = false;
            cover_mod = false;
        }
    }
}
