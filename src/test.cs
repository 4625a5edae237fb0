/*
 * Turns compass UI layers. Each frame, the north layer looks toward a point built from the
 * player's x and y. On request, the mission layer takes a rotation pointing from mission_place
 * toward this object, combined with north_direction read as Euler angles.
 */
using UnityEngine;
using UnityEngine.UI;

public class test : MonoBehaviour
{
    public Vector3 north_direction;
    public Transform player;
    public Quaternion mission_direction;

    public RectTransform north_layer;
    public RectTransform mission_layer;
    public Transform mission_place;
    // Use this for initialization
    void Start()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
        change_north_direction();
	}

    public void change_north_direction()
    {

        north_direction = new Vector3(player.position.x, player.position.y, 0);
        north_layer.LookAt(north_direction);

    }

    public void change_mission_direction()
    {

        Vector3 rotPo = transform.position - mission_place.position;
        mission_direction = Quaternion.LookRotation(rotPo);

        // Edits the quaternion components directly: y moves into z, and x and y become 0, while w
        // is kept and nothing is renormalized.
        mission_direction.z = mission_direction.y;
        mission_direction.x = 0;
        mission_direction.y = 0;
        mission_layer.localRotation = mission_direction * Quaternion.Euler(north_direction);

    }
}
