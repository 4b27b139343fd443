/*
 * Lets the player drag the main camera sideways across the ground sprite. Start computes the
 * horizontal limits and moves the camera to the left one. LateUpdate pans the camera while the
 * first button or touch is held.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
	private float Origin;
	private float Diference;
	private float XPos;
	private bool Drag = false;
	private float rightBound, leftBound;
	private SpriteRenderer spriteL;

	// Use this for initialization
	private void Start ()
	{
		float camHeight = Camera.main.orthographicSize;
		// orthographicSize is half the view height, so this is half the view width. For example,
		// size 5 on a 1920×1080 screen gives 8.89, and a 40-unit sprite then gives leftBound
		// −11.11 and rightBound 30.31.
		float camWidth = camHeight * Screen.width / Screen.height;
		spriteL = GameObject.Find("Ground").GetComponentInChildren<SpriteRenderer>();

		leftBound = camWidth - (spriteL.sprite.bounds.size.x / 2);
		rightBound = (spriteL.sprite.bounds.size.x / 2) - camWidth + 19.2f;

		Camera.main.transform.position = new Vector3(leftBound, Camera.main.transform.position.y, Camera.main.transform.position.z);
	}

	// Update is called once per frame
	private void LateUpdate ()
	{
		if (Input.GetMouseButton(0))
		{
			Diference = Camera.main.ScreenToWorldPoint(Input.mousePosition).x - Camera.main.transform.position.x;
			if (!Drag)
			{
				Drag = true;
				Origin = Camera.main.ScreenToWorldPoint(Input.mousePosition).x;
			}
		} 
		else 
		{
			Drag = false;
		}
		if (Drag)
		{
			// On the first held frame this equals the camera's own x, so the view does not jump.
			// On later frames the world point first pressed stays under the pointer.
			XPos = Origin - Diference;
			if (XPos < leftBound)
				XPos = leftBound;
			else if (XPos > rightBound)
				XPos = rightBound;
			Camera.main.transform.position = new Vector3(XPos, Camera.main.transform.position.y, Camera.main.transform.position.z);
		}
	}
}
