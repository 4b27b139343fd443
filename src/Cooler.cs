using UnityEngine;

public class Cooler : MonoBehaviour {

	// Update is called once per frame
	void Update () {
		transform.Rotate(new Vector3(0, 0, Random.Range(4, 16)));
	}
}
