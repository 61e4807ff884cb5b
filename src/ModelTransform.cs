/*
 * Keeps a visual model at a fixed offset from a physics object and turns it to face that object's
 * horizontal velocity.
 */
using UnityEngine;

public class ModelTransform : MonoBehaviour
{
	public GameObject playerPhysics;
	public float rotationThreshold;
	private Vector3 offsetPos;
	private Vector3 offsetRot;

	void Start ()
	{
		offsetPos = transform.position - playerPhysics.transform.position;
		offsetRot = transform.rotation.eulerAngles;
	}

	void FixedUpdate ()
	{
		transform.position = playerPhysics.transform.position + offsetPos;

		var x = -playerPhysics.rigidbody.velocity.x;
		var z = playerPhysics.rigidbody.velocity.z;

		// Below the threshold on both axes the previous heading is kept rather than recomputed
		// from tiny velocities.
		if (Mathf.Abs (x) > rotationThreshold || Mathf.Abs (z) > rotationThreshold) {
			// Worked values: x velocity 1 gives Atan2(0, -1) = 180 degrees, and z velocity 1 gives
			// 90; either is added to the starting Euler angles.
			var rotationY = Mathf.Rad2Deg * Mathf.Atan2 (z, x);
		
			Quaternion rot = new Quaternion ();
			rot.eulerAngles = new Vector3 (0, rotationY, 0) + offsetRot;
			transform.rotation = rot;
		}
	}
}
