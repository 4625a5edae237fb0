/*
 * Moves a NavMeshAgent toward go_position, eases its body toward rot_position and its aim
 * transform toward rot_position2, and casts a 20-unit ray along the aim each frame. The ray's
 * result, stored in go_to_player, sets the stopping distance for the next frame's move. The
 * distance is 10 while the ray hits the player, 2 when it hits anything else, and unchanged when
 * it hits nothing. The "move" animation is on while the agent is farther than that distance.
 */
using UnityEngine;
public class new_AI : MonoBehaviour
{
    Animator animator;
    NavMeshAgent agent;
    public Transform go_position;
    public Transform rot_position;
    public Transform rot_position2;
    public Transform ray_position;

    public float speed;
    public float rot_speed;
    bool go_to_player;
    void Start()
    {
        agent = GetComponent<NavMeshAgent>();

        animator = GetComponent<Animator>();
    }
    void Update()
    {

        move();
        rotation();
        ray();


    }
    void move()
    {
        agent.speed = speed;
        agent.SetDestination(go_position.position);
        // move runs before ray in Update, so this reads the flag set on the previous frame.
        if (go_to_player)
        {
            agent.stoppingDistance = 2;
        }
        else
        {
            agent.stoppingDistance = 10;
        }
        agent.SetDestination(go_position.position);
        // Compares straight-line distance, not path length, with the stopping distance to switch
        // the walk animation.
        if (Vector3.Distance(transform.position, go_position.position) < agent.stoppingDistance)
        {

            animator.SetBool("move", false);

        }
        else
        {
            animator.SetBool("move", true);

        }
    }
    void rotation()
    {
        Vector3 rotPo = rot_position.transform.position - transform.position;
        // A factor of 2·deltaTime covers about 3% of the remaining angle per frame at 60 fps, so
        // the body turns gradually.
        transform.rotation = Quaternion.Slerp(transform.rotation,
                Quaternion.LookRotation(rotPo), 2 * Time.deltaTime);

        Vector3 rotPo2 = rot_position2.transform.position - ray_position.transform.position;
        // At 60 fps the factor is about 0.83, and below 50 fps it reaches 1, where Slerp clamps
        // and the aim snaps fully.
        ray_position.transform.rotation = Quaternion.Slerp(ray_position.transform.rotation,
                Quaternion.LookRotation(rotPo2), 50 * Time.deltaTime);


    }
    void ray()
    {
        Vector3 fronttt = ray_position.transform.forward;
        Debug.DrawRay(ray_position.transform.position, fronttt * 20, Color.red);
        RaycastHit hit;
        // With no hit within 20 units, go_to_player keeps its last value.
        if (Physics.Raycast(ray_position.transform.position, ray_position.transform.forward, out hit, 20))
        {
            if (hit.collider.CompareTag("Player"))
            {
                go_to_player = false;
            }
            else
            {
                go_to_player = true;
            }

        }


    }
}
