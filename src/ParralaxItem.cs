/*
 * Drifts and spins the object forever. Start picks a random velocity per axis between minDirection
 * and maxDirection, and Update moves it by that velocity times scale each second.
 */
using UnityEngine;

class ParralaxItem : MonoBehaviour {

    public Vector3 minDirection;
    public Vector3 maxDirection;
    public Vector3 rotationAxis;
    public float rotationSpeed;
    public float scale = 1f;

    Vector3 direction;

	void Start () {
        direction = new Vector3(UnityEngine.Random.Range(minDirection.x, maxDirection.x),
            UnityEngine.Random.Range(minDirection.y, maxDirection.y),
            UnityEngine.Random.Range(minDirection.z, maxDirection.z));
	}

	void Update () {

        transform.position += direction * Time.deltaTime * scale;
        transform.Rotate(rotationAxis, rotationSpeed * Time.deltaTime); // also rotate 

	}
}
