/*
 * Runs at launch. On first run, marked by "MuskaOn", it turns on sound effects and music. It
 * resets the per-launch sign-in and menu-ad flags, signs out, caches the startup interstitial,
 * then after three seconds spawns the ad object and loads MainMenu.
 */
using UnityEngine;
using System.Collections;
using ChartboostSDK;

using GooglePlayGames;
using UnityEngine.SocialPlatforms;

public class OnApplicationStaRT : MonoBehaviour {

	public GameObject adMob;
	int onlyOnce;

	void Start () 
	{
		onlyOnce = PlayerPrefs.GetInt ("MuskaOn");
		if(onlyOnce == 0)
		{
			PlayerPrefs.SetInt ("SFXSounds",1);
			PlayerPrefs.SetInt ("MusicSounds",1);
			PlayerPrefs.SetInt ("MuskaOn",1);
		}

		PlayGamesPlatform.Activate ();
		StartCoroutine(Go());
		((PlayGamesPlatform)Social.Active).SignOut ();
	}
	IEnumerator Go()
	{

		Chartboost.cacheInterstitial(CBLocation.Startup);
				PlayerPrefs.SetInt("IsLogedIn", 0);
		PlayerPrefs.SetInt("ShowChartboostMenu",0);
		yield return new WaitForSeconds(3);
			Instantiate(adMob,new Vector3(0, 0, 0), Quaternion.identity);
		Application.LoadLevel("MainMenu");
	}

}
