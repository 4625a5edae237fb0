using UnityEngine;

/// <summary>
/// Keeps the camera on its startup direction from the parent and pulls it closer when something
/// blocks the line.
/// </summary>
public class camera_collision : MonoBehaviour
{
	/// <summary>
	/// If the start localPosition is zero, this direction is zero and the camera sits on the
	/// parent.
	/// </summary>
	Vector3 dollyDir;
	public Vector3 dollyDiradjusted;
	public float Distance;
	public float MinDistance = 1.0f;
	public float MaxDistance = 4.0f;
	public float Smooth = 10.0f;

	void Awake()
	{
		//caching the direction of the camera when the game is launched(from the controller to the camera attached in this case)
		dollyDir = transform.localPosition.normalized;
		Distance = transform.localPosition.magnitude;

	}

	/// <summary>
	/// A hit at 2.0 gives a distance of 1.8. A hit at 0.5 clamps up to MinDistance, 1.0.
	/// </summary>
	void Update()
	{
		//calculating the future camera position from the controller
		Vector3 desiredCameraPos = transform.parent.TransformPoint(dollyDir * MaxDistance);
		
		//Checking if this position hits something
		RaycastHit hit;
		
		//In this statement it is casting a check from the transform of the thing this is attached to (controller) to the desiredcameraposition(camera),
		//If there is a hit, the hit variable will have the object that is hit compared to the controller position
		if (Physics.Linecast(transform.parent.position, desiredCameraPos, out hit))
		{
			//If there is a hit on the camera (thrid person camera hits check the statement Vector3 desiredCameraPos. It goes from the controller to third person camera)
			Distance = Mathf.Clamp(hit.distance * 0.9f, MinDistance, MaxDistance);

		}
		else 
		{
			Distance = MaxDistance;
		}
		// At 60 fps, Smooth 10 closes about a sixth of the gap each frame. Lerp clamps t at 1.
		transform.localPosition = Vector3.Lerp(transform.localPosition, dollyDir * Distance, Time.deltaTime * Smooth);

	}
}
