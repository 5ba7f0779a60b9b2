/*
 * Runs the main menu. It restores the sound and sign-in flags from PlayerPrefs, shows a startup
 * interstitial once per launch, and tries Play Games sign-in. Each frame it then syncs the toggle
 * icons to those flags, handles taps on tagged colliders, and fades the overlay and music. Toggles
 * write to PlayerPrefs at once, so GameController reads the new values in its Start. Play and Quit
 * fade to black over a second before loading scene 2 or quitting.
 */
using UnityEngine;
using System.Collections;
using ChartboostSDK;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;

public class MainMenu : MonoBehaviour {

	
	int sfx ;
	int musicInt ;
	/// <summary>
	/// Becomes 1 after a failed sign-in, which stops automatic attempts on later menu visits; a
	/// successful sign-in sets it back to 0.
	/// </summary>
	int onlyOnce;
	int isLogedIn;
	int chartboostShow;
	
	
	bool blocker;
	bool blocker1;
	
	public GameObject music;
	public GameObject sfxOn;
	public GameObject sfxOff;
	public GameObject musicOn;
	public GameObject musicOff;
	public GameObject googleOn;
	public GameObject googleOff;
	public bool startFadeIn;
	public bool startFadeOut;
	public bool musicOut;
	public bool musicIn;
	
	public GUITexture black;


	
	// Use this for initialization
	void  Start (){
		if(music)
		{
			music.audio.volume = 0.5f;
		}
		PlayGamesPlatform.Activate();
		Time.timeScale = 1;
		chartboostShow = PlayerPrefs.GetInt ("ShowChartboostMenu");
			sfx = PlayerPrefs.GetInt ("SFXSounds");
				musicInt = PlayerPrefs.GetInt ("MusicSounds");
		black.pixelInset = new Rect(0,0,Screen.width,Screen.height);
		onlyOnce = PlayerPrefs.GetInt ("OnlyOnce");
		isLogedIn = PlayerPrefs.GetInt("IsLogedIn");
		
		black.enabled = true;
		startFadeIn = true;
		musicIn = true;
		StartCoroutine(Begin());
		// OnApplicationStaRT resets this flag to 0 on each launch, so the interstitial shows only
		// on the first menu visit of a launch.
		if(chartboostShow == 0)
		{
			Chartboost.showInterstitial(CBLocation.Startup);
			PlayerPrefs.SetInt("ShowChartboostMenu",1);
			chartboostShow ++;
		}
		
		if(onlyOnce == 0)
		{
			Debug.Log("OnlyOnce = 0");
			// The callback may arrive later; it only updates isLogedIn and onlyOnce, and Update
			// then switches the Google icon.
			Social.localUser.Authenticate((bool success) => {
				if(success)
				{
					isLogedIn = 1;
					PlayerPrefs.SetInt("IsLogedIn",1);
					onlyOnce = 0;
					PlayerPrefs.SetInt("OnlyOnce", 0);
					Debug.Log("LogedIn");
				}
				else
				{
					isLogedIn = 0;
					PlayerPrefs.SetInt("IsLogedIn",0);
					onlyOnce = 1;
					PlayerPrefs.SetInt("OnlyOnce", 1);
					Debug.Log("Failed");
				}
			});
		}
	}
	
	
	// Update is called once per frame
	void Update () 
	{
		// The icons and the music object are set from the flags every frame, so a toggle shows up
		// on the next frame.
		if(sfx == 0)
		{
			sfxOn.SetActive(false);
			sfxOff.SetActive(true);
		}
		else if(sfx == 1)
		{
			sfxOn.SetActive(true);
			sfxOff.SetActive(false);
		}
		if(musicInt == 0)
		{
			musicOn.SetActive(false);
			musicOff.SetActive(true);
			music.SetActive(false);
		}
		else if(musicInt == 1)
		{
			musicOn.SetActive(true);
			musicOff.SetActive(false);
			music.SetActive(true);
		}
		if(isLogedIn == 0)
		{
			googleOn.SetActive(false);                                                                      
			googleOff.SetActive(true);
		}
		else if(isLogedIn == 1)
		{
			googleOn.SetActive(true);                                                                      
			googleOff.SetActive(false);
		}
		
		Vector3 mouseInWorldCoords = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		RaycastHit2D hit =  Physics2D.Raycast(mouseInWorldCoords,Vector2.zero);
		
		if(hit.collider != null)
		{
			
			if(Input.GetButtonDown("Fire1") && hit.collider.tag == "Play" )
			{
				startFadeIn = false;
				musicOut = true;
				musicIn = false;
				StartCoroutine(Play());
				
			}
			if(Input.GetButtonDown("Fire1") && hit.collider.tag == "Quit" )
			{
				startFadeIn = false;
				musicOut = true;
				musicIn = false;
				StartCoroutine(Quit());
				
			}
			// The else-if matters: without it, the second check would see the value just set and
			// flip it straight back in the same frame.
			if(Input.GetButtonDown("Fire1") && hit.collider.tag == "Music" && musicInt == 0)
			{
				musicInt = 1;
				PlayerPrefs.SetInt ("MusicSounds", 1);
				
				
				
			}
			else if (Input.GetButtonDown("Fire1") && hit.collider.tag == "Music" && musicInt == 1)
			{
				
				musicInt = 0;
				PlayerPrefs.SetInt ("MusicSounds", 0);
			}
			
			if(Input.GetButtonDown("Fire1") && hit.collider.tag == "SFX" && sfx == 0)
			{
				sfx = 1;
				PlayerPrefs.SetInt ("SFXSounds", 1);
				
				
				
			}
			else if (Input.GetButtonDown("Fire1") && hit.collider.tag == "SFX"  && sfx == 1)
			{
				
				sfx = 0;
				PlayerPrefs.SetInt ("SFXSounds", 0);
			}
			// A signed-out tap starts sign-in, and a signed-in tap opens the leaderboard.
			if(Input.GetButtonDown("Fire1") && hit.collider.tag == "Google" && isLogedIn == 0 )
			{
				Social.localUser.Authenticate((bool success) => {
					if(success)
					{
						isLogedIn = 1;
						PlayerPrefs.SetInt("IsLogedIn",1);
						onlyOnce = 0;
						PlayerPrefs.SetInt("OnlyOnce", 0);
						
					}
					else
					{
						isLogedIn = 0;
						PlayerPrefs.SetInt("IsLogedIn",0);
						onlyOnce = 1;
						PlayerPrefs.SetInt("OnlyOnce", 1);
					}
				});
				
				Debug.Log("StartLogin");
			}
			else if(Input.GetButtonDown("Fire1") && hit.collider.tag == "Google" && isLogedIn == 1)
			{
				Social.ShowLeaderboardUI();
			}
			if(Input.GetButtonDown("Fire1") && hit.collider.tag == "Facebook")
			{
				Application.OpenURL("https://social.example/OfficialGamePage");
			}
			
		}
		if(startFadeOut)
		{
			black.color = Color.Lerp(black.color, Color.black, 1 * Time.deltaTime);
		}
		if(startFadeIn)
		{
			black.color = Color.Lerp(black.color, Color.clear, 3 * Time.deltaTime);
		}
		
		if(musicOut && musicInt == 1)
		{
			musicIn = false;
			music.audio.volume -= Time.deltaTime * 0.5f;		
		}
		if(musicIn && musicInt == 1)
		{
			if(music.audio.volume <= 0.5f)
			{
				music.audio.volume += Time.deltaTime * 0.1f;
			}		
		}
	}
	/// <summary>
	/// The overlay fades in for 2 seconds, and after 6 seconds in all the music ramp stops.
	/// </summary>
	IEnumerator Begin()
	{
		yield return new WaitForSeconds(2);
		startFadeIn = false;
		yield return new WaitForSeconds(4);
		musicIn = false;
	}
	
	
	/// <summary>
	/// The scene is loaded by build index after the one-second fade.
	/// </summary>
	IEnumerator Play()
	{
		startFadeOut = true;
		Time.timeScale = 0.95f;
		yield return new WaitForSeconds(1);
		Application.LoadLevel(2);
	}
	
	IEnumerator Quit()
	{
		startFadeOut = true;
		Time.timeScale = 0.95f;
		yield return new WaitForSeconds(1);
		Application.Quit();
	}
	
	
	
	
}
