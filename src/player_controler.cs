/*
 * Caches the Animator and Rigidbody, publishing the body through a static so other scripts can
 * reach it, and each frame feeds the inspector speed into the "movment" animator float.
 */
using UnityEngine;
using ControlFreak2;

public class player_controler : MonoBehaviour
{

    private Quaternion target_rotation;
    Animator animator;
    /// <summary>
    /// Static, so the last instance to run Start owns it.
    /// </summary>
    public static Rigidbody rb;
    public float rotation_speed = 450;
    public float jump_power = 2;
    public float speed;
    float current;
    public static bool moving;
    // Use this for initialization
    void Start()
    {
        animator = GetComponent<Animator>();
        rb = GetComponent<Rigidbody>();



    }

    // Update is called once per frame
    void Update()
    {
        animating();

    }
    void animating()
    {
        animator.SetFloat("movment", speed);
    }

}
