using UnityEngine;

/// <summary>
/// Helicopter boss. Like TANK it counts itself in current_boss and keeps its health as a fraction
/// (total_health 100 gives 1.0); at 0 it counts the kill and is removed.
/// </summary>
public class helicoopter : MonoBehaviour
{
    public float total_health = 100;
    public float current_health;

    void Start()
    {
        enemy_generator.current_boss++;
        current_health = total_health / 100f;
    }

    public void take_damage(float e)
    {
        if (current_health > 0)
        {
            current_health -= e;
        }
        if (current_health <= 0)
        {
            enemy_generator.enemy_destroy++;
            UI.machine_destroy++;
            Destroy(gameObject);
        }
    }
}
