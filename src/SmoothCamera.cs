/*
 * Eases the camera each frame toward a point 0.75 units above the target and offsetX to its right,
 * using SmoothDamp with dampTime and a velocity carried between frames.
 */
using UnityEngine;

public class SmoothCamera : MonoBehaviour
{	

	public Transform target;
	public float offsetX;
	public float dampTime = 0.15f;
	private Vector3 velocity = Vector3.zero;

	void Update()
	{
		if (target)
		{
			var point = GetComponent<Camera>().WorldToViewportPoint(new Vector3(target.position.x,target.position.y + 0.75f,target.position.z));
			// The gap between that point and the world point at viewport centre, at the target's
			// depth.
			var delta = new Vector3(target.position.x + offsetX,target.position.y + 0.75f,target.position.z) - GetComponent<Camera>().ViewportToWorldPoint(new Vector3(0.5f, 0.5f, point.z));
			var destination = transform.position + delta;
			transform.position = Vector3.SmoothDamp(transform.position, destination, ref velocity, dampTime);
		}
	}

}
