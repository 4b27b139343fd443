/*
 * Circles this object around pivotObject at the distance measured in Awake by spinning direction1
 * and placing it along that axis's right; zrotate spins it per frame.
 */
using UnityEngine;
public class Orbit3D : MonoBehaviour
{

	public Transform pivotObject;
	public float distance;
	public Transform direction1;
	public float speed = 1f;
	public float zrotate = 0.05f;
	void Awake() {
		distance = Vector3.Distance(transform.position, pivotObject.position);
	}
	void Update ()
	{
		direction1.Rotate(Vector3.forward, speed * Time.deltaTime, Space.Self);

		transform.position = pivotObject.position;
		transform.position += direction1.right * distance;

		transform.Rotate(new Vector3(0, 0, zrotate));
	}
}
