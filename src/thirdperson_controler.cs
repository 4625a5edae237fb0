/*
 * Requires a NavMeshAgent and caches it along with the Animator and Rigidbody. Each frame, a
 * primary press read through the ControlFreak2 input layer casts a ray from the main camera
 * through the pointer, and the result is kept in hit.
 */
using UnityEngine;
using ControlFreak2;

[RequireComponent(typeof(NavMeshAgent))]
public class thirdperson_controler : MonoBehaviour
{
    private Quaternion target_rotation;
    Animator animator;
    public static Rigidbody rb;
    public float rotation_speed = 450;
    public float jump_power = 2;

    RaycastHit hit = new RaycastHit();
    public float speed;
    float current;
    public static bool moving;
    NavMeshAgent agent;
    public GameObject dd;
    // Use this for initialization
    void Start()
    {
        animator = GetComponent<Animator>();
        rb = GetComponent<Rigidbody>();
        hit = new RaycastHit();
        agent = GetComponent<NavMeshAgent>();
    }

    // Update is called once per frame
    void Update()
    {

        if (CF2Input.GetMouseButtonDown(0))
        {
            // Camera.main returns the camera tagged MainCamera; this line needs one in the scene.
            Ray ray = Camera.main.ScreenPointToRay(CF2Input.mousePosition);
            if (Physics.Raycast(ray.origin, ray.direction, out hit))
            {
            }
        }
        
    }

}
