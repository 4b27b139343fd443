/*
 * Runs the rewarded-video flow for the base. ShowButton reveals the reward button, AdsWarning
 * opens the prompt, and AdsYes hides the prompt and calls CheckRewardAds, whose false result opens
 * the no-ads canvas. When a video finishes, ShowRewardAds adds random amounts to the five
 * resources on the shared OnPlanet object and refreshes its labels in the chosen language. It then
 * copies the totals into planetxml and saves. Each close handler hides its canvas and the reward
 * button.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class Ads : MonoBehaviour
{
	public Canvas warning;
	public Canvas noads;
	public Canvas award;
	public OnPlanet onplanet;
	public GameObject awardbutton;
	public Text titleads;
	public Text titleno;
	public Text titleaward;
	public Text infoads;
	public Text infono;
	public Text infoaward;
	/// <summary>
	/// Set once in Start from the "Lang" preference, and picks Russian or English for the reward
	/// texts.
	/// </summary>
	private bool rus;
	private float metal, organic, fuel, o2, energy;
	// Use this for initialization
	private void Start ()
	{
		if (!Advertisement.isInitialized)
		{
			Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID");
		}
		if (PlayerPrefs.GetString("Lang") == "RU")
		{
			rus = true;
		}
		else
		{
			rus = false;
	}
		// English texts are written only when the language is not Russian and the active scene is
		// "OnPlanet"; otherwise the texts keep what the scene already holds. infoaward is filled
		// later, for each reward.
		if (!rus && UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "OnPlanet")
		{
			titleads.text = "GIFT";
			titleno.text = "FAILURE";
			titleaward.text = "REWARD";
			infoads.text = "Would you like to watch a video and get resources as a reward?";
			infono.text = "Sorry, no ads are available now. But we are searching for them, please, come back later!";
	}
}

	public void AdsWarning ()
	{
		warning.enabled = true;
	}

	public void AdsYes ()
	{
		warning.enabled = false;
		// CheckRewardAds returns true whenever the device reports a network, even if no video was
		// shown. So the no-ads canvas opens only when no video is ready and the device is offline.
		if (!CheckRewardAds())
		{
			noads.enabled = true;
		}
	}

	public void AdsNo ()
	{
		warning.enabled = false;
		awardbutton.SetActive(false);
	}

	public void NoAdsClose ()
	{
		noads.enabled = false;
		awardbutton.SetActive(false);
	}

	public void AwardClose ()
	{
		award.enabled = false;
		awardbutton.SetActive(false);
	}

	public static bool InternetStatus ()
	{
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			return true;
		}
		else
		{
			return false;
	}
}

	public void ShowButton ()
	{
		if (Advertisement.IsReady("rewardedVideo") && InternetStatus())
		{
			awardbutton.SetActive(true);
	}
	}

	public bool CheckRewardAds ()
	{
		ShowOptions options = new ShowOptions();
		options.resultCallback = ShowRewardAds;
		
		if (Advertisement.IsReady("rewardedVideo"))
		{
			Advertisement.Show("rewardedVideo", options);
			return true;
		}
		else if (InternetStatus() && !Advertisement.isInitialized)
			{
				// Initialization is started again here and true is returned, so the caller does
				// not open the no-ads canvas, although no video plays on this call.
				Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID");
				return true;
			}
		else if (InternetStatus() && Advertisement.isInitialized)
			{
				return true;
			}
		else
		{
			return false;
	}
	}

	public void ShowRewardAds (ShowResult result)
	{
		switch (result)
		{
			case ShowResult.Finished:
				// Random.Range with floats includes both ends. Metal and fuel get 20.1–50.1, while
				// organics, energy and oxygen get 0.1–15.1. For example, metal 35.456 is shown as
				// "+35.46" after Math.Round(…, 2).
				metal = UnityEngine.Random.Range(20.1f, 50.1f);
				organic = UnityEngine.Random.Range(0.1f, 15.1f);
				fuel = UnityEngine.Random.Range(20.1f, 50.1f);
				energy = UnityEngine.Random.Range(0.1f, 15.1f);
				o2 = UnityEngine.Random.Range(0.1f, 15.1f);
				onplanet.metal += metal;
				onplanet.fuel += fuel;
				onplanet.organic += organic;
				onplanet.energy += energy;
				onplanet.o2 += o2;
				if (rus)
				{
					infoaward.text = "Найдены следующие ресурсы:\r\n\r\nМеталлы: +" + Math.Round(metal, 2) + "\r\nОрганика: +" + Math.Round(organic, 2) + "\r\nТопливо: +" + Math.Round(fuel, 2) + "\r\nЭнергия: +" + Math.Round(energy, 2) + "\r\nКислород: +" + Math.Round(o2, 2) + "\r\n";
					onplanet.metaltext.text = "Металлы: " + Math.Round(onplanet.metal, 2) + " кг.";
					onplanet.organictext.text = "Органика: " + Math.Round(onplanet.organic, 2) + " кг.";
					onplanet.fueltext.text = "Топливо: " + Math.Round(onplanet.fuel, 2) + " галл.";
					onplanet.energytext.text = "Энергия: " + Math.Round(onplanet.energy, 2) + " А/ч.";
					onplanet.o2text.text = "Кислород: " + Math.Round(onplanet.o2, 2) + " куб.м.";
	}
				else
				{
					infoaward.text = "You get the following resources:\r\n\r\nMetal: +" + Math.Round(metal, 2) + "\r\nOrganics: +" + Math.Round(organic, 2) + "\r\nFuel: +" + Math.Round(fuel, 2) + "\r\nEnergy: +" + Math.Round(energy, 2) + "\r\nOxygen: +" + Math.Round(o2, 2) + "\r\n";
					onplanet.metaltext.text = "Metal: " + Math.Round(onplanet.metal, 2) + " kg.";
					onplanet.organictext.text = "Organics: " + Math.Round(onplanet.organic, 2) + " kg.";
					onplanet.fueltext.text = "Fuel: " + Math.Round(onplanet.fuel, 2) + " gl.";
					onplanet.energytext.text = "Energy: " + Math.Round(onplanet.energy, 2) + " A/h.";
					onplanet.o2text.text = "Oxygen: " + Math.Round(onplanet.o2, 2) + " c.m.";
	}
				// The new totals are copied into planetxml before SaveXML, so the saved state
				// includes the reward.
				onplanet.planetxml.metal = onplanet.metal;
				onplanet.planetxml.organic = onplanet.organic;
				onplanet.planetxml.fuel = onplanet.fuel;
				onplanet.planetxml.energy = onplanet.energy;
				onplanet.planetxml.o2 = onplanet.o2;
				onplanet.SaveXML();
				award.enabled = true;
				break;
			// Skipped and failed videos grant nothing and open no canvas.
			case ShowResult.Skipped:
				break;
			case ShowResult.Failed:
				break;
}
}
	
	public bool ShowAds ()
	{
		// Uses the same return rules as CheckRewardAds, but for the "video" placement and with no
		// result callback, so nothing is granted.
		if (Advertisement.IsReady("video"))
		{
			Advertisement.Show("video");
			return true;
		}
		else if (InternetStatus() && !Advertisement.isInitialized)
			{
				Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID");
				return true;
			}
		else if (InternetStatus() && Advertisement.isInitialized)
			{
				return true;
			}
		else
		{
			return false;
	}
}
}
