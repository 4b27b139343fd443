/*
 * Fills the scene with a random backdrop once, in Start: each SpriteRenderer gets a sprite drawn
 * from its matching array. The three planets also get a random light tint and half scale, and each
 * planet's shadow is picked and then resized to that planet's height. Nothing changes after
 * startup.
 */
using UnityEngine;

public class MainPlanets : MonoBehaviour {

	public Sprite[] nebulas;
	public Sprite[] suns;
	public Sprite[] stars;
	public Sprite[] bigstars;
	public Sprite[] planets;
	public Sprite[] shadows;
	public SpriteRenderer Nebula;
	public SpriteRenderer Sun;
	public SpriteRenderer Star;
	public SpriteRenderer Bigstar;
	public SpriteRenderer Planet1;
	public SpriteRenderer Planet2;
	public SpriteRenderer Planet3;
	public SpriteRenderer Shadow1;
	public SpriteRenderer Shadow2;
	public SpriteRenderer Shadow3;

	// Use this for initialization
	void Start () {
	
		// The int overload of Random.Range excludes its upper bound, so the index runs from 0 to
		// Length - 1. Every sprite array must hold at least one entry.
		Nebula.sprite = nebulas [Random.Range (0, nebulas.Length)];
		Sun.sprite = suns [Random.Range (0, suns.Length)];
		Star.sprite = stars [Random.Range (0, stars.Length)];
		Bigstar.sprite = bigstars [Random.Range (0, bigstars.Length)];
		Planet1.sprite = planets [Random.Range (0, planets.Length)];
		// Each channel lies between 0.501 and 0.999, so planets are always tinted toward lighter
		// colours and stay fully opaque.
		Planet1.GetComponent<SpriteRenderer>().color = new Color(Random.Range (0.501f, 0.999f), Random.Range (0.501f, 0.999f), Random.Range (0.501f, 0.999f), 1);
		Planet1.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
		Shadow1.sprite = shadows [Random.Range (0, shadows.Length)];
		// Dividing the planet sprite's height by the shadow sprite's height makes their unscaled
		// heights match: a 2-unit planet and a 4-unit shadow give a shadow scale of 0.5.
		Shadow1.transform.localScale = new Vector3(Planet1.sprite.bounds.size.y / Shadow1.sprite.bounds.size.y, Planet1.sprite.bounds.size.y / Shadow1.sprite.bounds.size.y, 1f);
		Planet2.sprite = planets [Random.Range (0, planets.Length)];
		Planet2.GetComponent<SpriteRenderer>().color = new Color(Random.Range (0.501f, 0.999f), Random.Range (0.501f, 0.999f), Random.Range (0.501f, 0.999f), 1);
		Planet2.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
		Shadow2.sprite = shadows [Random.Range (0, shadows.Length)];
		Shadow2.transform.localScale = new Vector3(Planet2.sprite.bounds.size.y / Shadow2.sprite.bounds.size.y, Planet2.sprite.bounds.size.y / Shadow2.sprite.bounds.size.y, 1f);
		Planet3.sprite = planets [Random.Range (0, planets.Length)];
		Planet3.GetComponent<SpriteRenderer>().color = new Color(Random.Range (0.501f, 0.999f), Random.Range (0.501f, 0.999f), Random.Range (0.501f, 0.999f), 1);
		Planet3.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
		Shadow3.sprite = shadows [Random.Range (0, shadows.Length)];
		Shadow3.transform.localScale = new Vector3(Planet3.sprite.bounds.size.y / Shadow3.sprite.bounds.size.y, Planet3.sprite.bounds.size.y / Shadow3.sprite.bounds.size.y, 1f);
	
	}
}
