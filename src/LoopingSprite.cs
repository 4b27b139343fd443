/*
 * Scrolls the renderer's main texture each frame by adding scrollSpeed over time and keeping the
 * offset wrapped into the 0 to 1 UV range.
 */
using UnityEngine;

public class LoopingSprite : MonoBehaviour {

	//placed on a gameobject with a renderer component.

	public Renderer renderer;

	public Vector2 scrollSpeed;

	Vector2 offset;

	void Update () {

		offset += scrollSpeed * Time.deltaTime;

		//wrap the values around 1 since UVs is a 0-1 space
		offset.x = offset.x % 1F;
		offset.y = offset.y % 1F;

		//inorder to scroll it both ways.
		//reset to keep with value ranges.
		if (offset.x < 0) offset.x ++;
		if (offset.y < 0) offset.y ++;

		//set the material
		renderer.material.SetTextureOffset("_MainTex", offset);

	}

}
