using UnityEngine;

/// <summary>
/// Sits on the RPG's ejector and keeps range, the launch force along the launcher's forward, which
/// each rocket reads once at spawn.
/// </summary>
public class rocket_luncher : MonoBehaviour
{
    public static Vector3 range;
    public float force = 2500f;

    void Update()
    {
        range = transform.forward * force;
    }
}
