/*
 * Scene 1 (SpaceMap): the star system's map.
 */
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	// SpaceMap, XmlScript, TranslateMap, PlanetNames, Tutorial1 on one object; six planets on rotating points around the sun.
	static void SpaceMapScene()
	{
		GameObject o = Make("SpaceMap");
		SpaceMap map = o.AddComponent<SpaceMap>();
		map.spacexml = o.AddComponent<XmlScript>();
		map.locale = o.AddComponent<TranslateMap>();
		o.AddComponent<PlanetNames>();
		Tutorial1 tutorial = o.AddComponent<Tutorial1>();
		tutorial.enabled = false;

		map.sun = Make<Renderer>("Sun").gameObject;
		map.planets = new GameObject[6];
		map.points = new Transform[6];
		for (int i = 0; i < 6; i++)
		{
			map.points[i] = Make("Point" + i).transform;
			map.planets[i] = Make<Renderer>("Planet" + i, map.points[i]).gameObject;
			map.planets[i].transform.localPosition = new Vector3(1f + i * 0.5f, 0f, 0f);
		}
		map.planetmats = new Material[4];
		for (int i = 0; i < 4; i++)
		{
			map.planetmats[i] = new Material { name = "planet" + i };
			map.planetmats[i].SetColor("_EmissionColor", Color.black);
		}
		map.psprites = Sprites("Map/planet", 4);
		map.nebulas = Sprites("Map/nebula", 3);
		map.stars = Sprites("Map/stars", 3);
		map.bigstars = Sprites("Map/bigstars", 3);

		map.currentprefab = Engine.Prefab("Current");
		Make<Text>("youarehere", map.currentprefab.transform).text = "ВЫ ЗДЕСЬ";

		map.uicanv = Make<Canvas>("uicanv", o.transform);
		map.iplanetcanv = Make<Canvas>("iplanetcanv", o.transform);
		map.completecanv = Make<Canvas>("completecanv", o.transform);
		map.cargocanv = Make<Canvas>("cargocanv", o.transform);
		map.iplanetcanv.enabled = map.completecanv.enabled = map.cargocanv.enabled = false;
		foreach (string cargo in new[] { "Organic", "Metal", "Fuel", "O2", "Energy" })
		{
			Make<PlusMinus>(cargo + "Plus", map.cargocanv.transform).spacemap = map;
			Make<PlusMinus>(cargo + "Minus", map.cargocanv.transform).spacemap = map;
		}

		tutorial.uicanv = map.uicanv.gameObject;
		tutorial.uidark = Make("uidark", map.uicanv.transform);
		tutorial.uitext = Make("uitext", map.uicanv.transform);
		tutorial.skip = Make("skip", map.uicanv.transform);
		Make<Text>("skiptext", tutorial.skip.transform).text = "Пропустить обучение";
		tutorial.pinfocanv = Make("pinfocanv", map.iplanetcanv.transform);
		tutorial.pinfodark = Make("pinfodark", tutorial.pinfocanv.transform);
		tutorial.pinfotext = Make("pinfotext", tutorial.pinfocanv.transform);
		foreach (GameObject g in new[] { tutorial.uidark, tutorial.uitext, tutorial.skip, tutorial.pinfocanv, tutorial.pinfodark, tutorial.pinfotext }) g.SetActive(false);
		HardCodeLab.TutorialMaster.tutorial.tmObject.UICanvas = tutorial.uicanv;
		HardCodeLab.TutorialMaster.tutorial.tmObject.darkBackgroundUI = tutorial.uidark;
		HardCodeLab.TutorialMaster.tutorial.tmObject.textUI = tutorial.uitext;
	}
}
