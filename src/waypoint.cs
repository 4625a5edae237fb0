/*
 * Keeps a spawned copy of a HUD marker pinned on screen just above a target as the camera sees it,
 * and hides the marker while the target is not in front.
 */
using UnityEngine;
using UnityEngine.UI;

public class waypoint : MonoBehaviour
{
   public Transform hud;
    public Transform hud_marker;
    public Transform target;
    public Camera cam;
    Transform wp;

    void Start()
    {
         // Replaces any camera set in the inspector with the first one found on this object or its
         // children.
         cam = GetComponentInChildren<Camera>();
        wp = Instantiate(hud_marker);
        wp = wp.GetComponent<RectTransform>();
     
        wp.transform.SetParent(hud.transform);

        wp.GetComponent<RawImage>().enabled = true;
    }

    // Update is called once per frame
    void Update()
    {
        float dot = Vector3.Dot((target.transform.position -
             cam.transform.position).normalized, cam.transform.forward);
        // Zero or below means the target is beside or behind the camera, where a projected point
        // would be misleading.
        if (dot <= 0f)
        {
            wp.GetComponent<RawImage>().enabled = false;
            return;
        }
        else
        {
            wp.GetComponent<RawImage>().enabled = true;
            // Raises the aim point by the target's world Y scale; a target at height 2 with scale
            // 1.5 puts the marker at 3.5.
            wp.GetComponent<RectTransform>().position =
                cam.WorldToScreenPoint(
                    new Vector3(target.transform.position.x, 
                    target.transform.position.y + 
                    target.transform.lossyScale.y, 
                    target.transform.position.z));
        }
    }
}
