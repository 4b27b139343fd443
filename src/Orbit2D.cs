/*
 * Moves this object in a circle around pivotObject. Each frame it spins direction1, places the
 * object at the start-up distance along that axis's right direction, clamps z, and rotates the
 * shadow to follow.
 */
using UnityEngine;
public class Orbit2D : MonoBehaviour
{
	
	public Transform pivotObject;
	public Transform shadow;
	public float distance;
	public Transform direction1;
	public float speed = 1f;
	void Awake() {
		// The radius is measured once here and never updated.
		distance = Vector3.Distance(transform.position, pivotObject.position);
	}
	void Update ()
	{
		direction1.Rotate(Vector3.forward, speed * Time.deltaTime, Space.Self);

		transform.position = pivotObject.position;
		transform.position += direction1.right * distance;

		if (transform.position.z > 1.54f) {
			transform.position = new Vector3 (transform.position.x
				, transform.position.y
				, 1.54f);
		}
		if (transform.position.z < -7f) {
			transform.position = new Vector3 (transform.position.x
				, transform.position.y
				, -7f);
		}

		transform.Rotate(new Vector3(0, 0, 0.05f));

		shadow.localRotation = new Quaternion(0, 0, direction1.rotation.z, direction1.rotation.w);

	}
}
