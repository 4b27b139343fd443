/*
 * Saves a PNG of what maincamera sees whenever K is pressed. It renders into an offscreen texture
 * at resWidth × resHeight regardless of screen size and writes the file into a screenshots folder
 * under the data path.
 */
using UnityEngine;
using System.IO;
using System;

public class HiResScreenShots : MonoBehaviour
{
	public Camera maincamera;
	public int resWidth = 3300; 
	public int resHeight = 2550;

	public static string  ScreenShotName()
	{
		// Names carry only day, hour, minute and second, so two shots in the same second share a
		// file.
		return Application.dataPath + "/screenshots/screen_" + DateTime.Now.ToString("dd_HH-mm-ss") + ".png";
	}

	// Update is called once per frame
	void LateUpdate()
	{
		if (Input.GetKeyDown("k"))
		{
			RenderTexture rt = new RenderTexture(resWidth, resHeight, 24);
			maincamera.targetTexture = rt;
			Texture2D screenShot = new Texture2D(resWidth, resHeight, TextureFormat.RGB24, false);
			maincamera.Render();
			RenderTexture.active = rt;
			screenShot.ReadPixels(new Rect(0, 0, resWidth, resHeight), 0, 0);
			maincamera.targetTexture = null;
			RenderTexture.active = null;
			Destroy(rt);
			byte[] bytes = screenShot.EncodeToPNG();
			Destroy(screenShot);
			string filename = ScreenShotName();
			// Creates the screenshots folder on first use so the write can succeed.
			Directory.CreateDirectory(Path.GetDirectoryName(filename));
			File.WriteAllBytes(filename, bytes);
		}
	}

}
