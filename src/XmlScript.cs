/*
 * Copies SpaceXML's public fields between the SpaceMap on this object and the DES-encrypted XML
 * file Space.rs, matching fields by name through reflection. SaveParams builds a SpaceXML from the
 * map and writes it; LoadParams reads one back into the map and then calls ApplyMap. Flight either
 * closes the map or records the move, saves, and opens the loading scene. Awake must run first, as
 * all three use the map it fetches.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Reflection;

// Space.rs: SpaceMap's fields named as SpaceXML's, saved and loaded; the flight from the map.
public class XmlScript : MonoBehaviour {

	private SpaceMap map;

	void Awake ()
	{
		map = GetComponent<SpaceMap> ();
	}

	public void SaveParams()
	{
		SpaceXML spacexml = new SpaceXML ();
		foreach (FieldInfo field in typeof(SpaceXML).GetFields ()) {
			// Each SpaceXML field needs a SpaceMap field of the same name, or GetField returns
			// null and the copy throws.
			field.SetValue (spacexml, typeof(SpaceMap).GetField (field.Name).GetValue (map));
		}

		XmlSerializer serializer = new XmlSerializer( typeof(SpaceXML) );
		string key = "CHANGEME"; //Key must have 8 symbols

		DESCryptoServiceProvider cryptic = new DESCryptoServiceProvider(); 
		cryptic.Key = Encoding.ASCII.GetBytes(key);
		// Key and IV are the same bytes, as in OnPlanet, so either side can read the other's file.
		cryptic.IV = Encoding.ASCII.GetBytes(key); 
		ICryptoTransform desencrypt = cryptic.CreateEncryptor(); 

		// The same folder OnPlanet.Awake picks: the data path off Android, the persistent one on
		// it.
		if (Application.platform != RuntimePlatform.Android) {
			using( FileStream file = new FileStream(Application.dataPath + "/Space.rs",FileMode.Create,FileAccess.Write))
			{
				using (CryptoStream cryptostreamEncr = new CryptoStream(file, desencrypt, CryptoStreamMode.Write))
				{
					serializer.Serialize(cryptostreamEncr, spacexml);
				}
			}
		}
		else {
			using( FileStream file = new FileStream(Application.persistentDataPath + "/Space.rs",FileMode.Create,FileAccess.Write))
			{
				using (CryptoStream cryptostreamEncr = new CryptoStream(file, desencrypt, CryptoStreamMode.Write))
				{
					serializer.Serialize(cryptostreamEncr, spacexml);
				}
			}
		}
	}

	public void LoadParams()
	{
		SpaceXML spacexml = null;

		XmlSerializer serializer = new XmlSerializer( typeof(SpaceXML) );
		string key = "CHANGEME"; //Key must have 8 symbols

		DESCryptoServiceProvider cryptic = new DESCryptoServiceProvider(); 
		cryptic.Key = Encoding.ASCII.GetBytes(key);
		cryptic.IV = Encoding.ASCII.GetBytes(key); 
		ICryptoTransform desdecrypt = cryptic.CreateDecryptor(); 

		if (Application.platform != RuntimePlatform.Android) {
			using( FileStream file = new FileStream(Application.dataPath + "/Space.rs",FileMode.Open,FileAccess.Read))
			{
				using (CryptoStream cryptostreamDecr = new CryptoStream(file, desdecrypt, CryptoStreamMode.Read))
				{
					spacexml = serializer.Deserialize(cryptostreamDecr) as SpaceXML;
				}
			}
		}
		else {
			using( FileStream file = new FileStream(Application.persistentDataPath + "/Space.rs",FileMode.Open,FileAccess.Read))
			{
				using (CryptoStream cryptostreamDecr = new CryptoStream(file, desdecrypt, CryptoStreamMode.Read))
				{
					spacexml = serializer.Deserialize(cryptostreamDecr) as SpaceXML;
				}
			}
		}

		// A missing file makes the FileStream throw first, so the map is left untouched.
		foreach (FieldInfo field in typeof(SpaceXML).GetFields ()) {
			typeof(SpaceMap).GetField (field.Name).SetValue (map, field.GetValue (spacexml));
		}

		map.ApplyMap ();
	}

	public void Flight(int id)
	{
		if (id == map.currentplanet) {
			map.Close ();
		} else {
			// Kept before currentplanet is overwritten; the save must come before the scene loads,
			// so that the planet scene reads the new planet.
			map.lastplanet = map.currentplanet;
			map.currentplanet = id;
			SaveParams ();

			// Tells Loading (scene 3) which scene to open next, as OnPlanet.Leave does with 0 and
			// 1.
			PlayerPrefs.SetInt ("Scene", 5);
			PlayerPrefs.Save ();
			UnityEngine.SceneManagement.SceneManager.LoadScene(3);
		}
	}
}
