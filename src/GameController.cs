/*
 * Plays one round: it counts the balls left, turns score into levels that raise the ball speed,
 * and drives the pause, video-continue and end screens while fading the screen overlay and music.
 * Each frame, Update ramps the volume and overlay, ends the round when no balls remain, tests taps
 * against tagged colliders under the pointer, refreshes the text and checks level-up thresholds.
 * Speed is written to the "Speed" PlayerPrefs key, and it stays 0 until Play is tapped and while
 * the continue offer shows. Transitions are coroutines that hold Time.timeScale just under 1, wait
 * for animations, then set the final scale.
 */
using UnityEngine;
using System.Collections;
using ChartboostSDK;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;


public class GameController : MonoBehaviour {
	
	/// <summary>
	/// The round ends only when this equals 0 exactly; it starts at 100 and each continue adds 20.
	/// </summary>
	public int balls; 
	public int score; 
	public int scoreChange;


	/// <summary>
	/// Records are read once in Start; GameOver compares against these cached values and writes new
	/// records only to PlayerPrefs.
	/// </summary>
	private int bestScore;
	private int bestLevel;

	public float speed;
	public int level;

	public int sfx;
	public int musicInt;

	public bool start;
	/// <summary>
	/// Set when a pause or an offer choice begins, so a second tap cannot start another; PauseOff
	/// and Continue clear it.
	/// </summary>
	public bool blocker;
	public bool blockerTilt;
	/// <summary>
	/// True while the pause menu, continue offer or end screen is up; only then do Resume, Restart,
	/// Quit, Watch, DWatch and Continue respond.
	/// </summary>
	public bool isPaused;

	



	public bool startFadeIn;
	public bool startFadeOut; 
	public bool gameOver;
	/// <summary>
	/// Makes the zero-ball handling in Update run once; tapping Continue clears it so the next
	/// empty round is handled again.
	/// </summary>
	public bool isFinished;

	public bool musicOut;
	public bool musicIn;

	/// <summary>
	/// Cleared when Watch is tapped, so the video offer appears at most once per scene load and
	/// later empty rounds go straight to GameOver.
	/// </summary>
	public bool allowVideo;
	public bool isAvaliable;
	public bool fromVideo;



	public GameObject music;
	public GameObject ball;
	public GameObject tilt;

	public GameObject scoreFinalText; 
	public GameObject levelFinalText; 
	public GameObject bestText;
	public GameObject bestTextLevel;
	public GameObject bestTextBeated;

	public GameObject ballCounter;
	public GameObject scoreText;  
	public GameObject levelText;

	public GameObject pauseButton;
	public GameObject tiltButton;
	public GameObject pauseMenu;
	public GameObject endMenu;
	public GameObject watchVideoMenu;
	public GameObject watchVideoMenuFinished;

	public GameObject fader;
	public AudioClip levelup;
	public AudioClip end;



	public GUITexture black;
	public int chartboostCount;

	void  Start (){
		isAvaliable = false;
		Chartboost.cacheInterstitial(CBLocation.Pause);
		Chartboost.cacheRewardedVideo(CBLocation.Default);
		black.pixelInset = new Rect(0,0,Screen.width,Screen.height);
		black.enabled = true;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		chartboostCount = PlayerPrefs.GetInt ("ChartBOOSTAds");

		bestScore = PlayerPrefs.GetInt ("NormalScore");
		bestLevel = PlayerPrefs.GetInt ("NormalLevel");


		balls = 100;
			level = 3;

		start = true;
		blocker = false;
		isPaused = false;
		startFadeIn = true;
		startFadeOut = false;
		isFinished = false;
		musicOut = false;
		musicIn = true;
		allowVideo = true;
		fromVideo = false;
		Time.timeScale = 1;
		sfx = PlayerPrefs.GetInt ("SFXSounds");
		musicInt = PlayerPrefs.GetInt ("MusicSounds");
		PlayerPrefs.SetFloat("Speed",0f);
				speed = 1.2f;
				score = 0;
		if(musicInt == 1)
		{
			music.SetActive(true);
		}
		else if(musicInt == 0)
		{
			music.SetActive(false);
		}
		StartCoroutine(Begin());
		
	}
	public void SpawnBalls()
	{
		// Spawns 20 balls at one fixed point and counts them in, which is how a continue refills
		// the round.
		for(int a=0;a<20;a++)
		{
			Instantiate(ball,new Vector3(0,4.27f,-0.2f),Quaternion.identity);
		}
		balls += 20;
	}
	void OnEnable()
	{
		Chartboost.didCacheRewardedVideo += RewardedVideoCached;
		Chartboost.didCompleteRewardedVideo += RewardedVideoCompleted;
	}
	void OnDisable()
	{
		Chartboost.didCacheRewardedVideo -= RewardedVideoCached;
		Chartboost.didCompleteRewardedVideo -= RewardedVideoCompleted;
	}
	void RewardedVideoCached(CBLocation location)
	{
		isAvaliable = true;
	}
	// After the video, the continue offer gives way to the menu with the Continue button.
	void RewardedVideoCompleted(CBLocation location, int reward)
	{
		if(watchVideoMenu.activeSelf)
		{
			watchVideoMenu.SetActive(false);
			watchVideoMenuFinished.SetActive(true);
			watchVideoMenuFinished.animation.Play("FadeInGUI");
		}
	}
	void Update () 
	{
		// Fading out lowers the volume by 0.5 per second, so it goes from 0.5 to silence in about
		// one second, and it clears musicIn so the two ramps do not fight.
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
		if(startFadeOut)
		{
			// Using deltaTime as the Lerp fraction moves the color a share of the remaining
			// distance each frame; fade-in moves three times as fast.
			black.color = Color.Lerp(black.color, Color.black, 1 * Time.deltaTime);
		}
		if(startFadeIn)
		{
			black.color = Color.Lerp(black.color, Color.clear, 3 * Time.deltaTime);
		}
		// With a rewarded video cached and the offer unused, running out of balls opens the
		// continue offer; otherwise the end screen runs. After Watch clears allowVideo, the next
		// empty round skips the offer.
		if(balls == 0 && !isFinished)
		{
			// End game
			if(!allowVideo)
			{
				StartCoroutine(GameOver());
				isFinished = true;
			}
			else if(isAvaliable)
			{
				PlayerPrefs.SetFloat("Speed",0f);
				ShowVideo();
				isFinished = true;
			}
			else
			{
				StartCoroutine(GameOver());
				isFinished = true;
				
			}

		}

		// A raycast with a zero direction acts as a point test, returning the 2D collider under
		// the pointer.
		Vector3 mouseInWorldCoords = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		RaycastHit2D hit =  Physics2D.Raycast(mouseInWorldCoords,Vector2.zero);

		if(hit.collider != null)
		{

			if(Input.GetButtonDown("Fire1") && hit.collider.tag == "Play" && start == true)
			{


				start = false;
					pauseButton.animation.Play("PauseButtonFadeInStart");
					tiltButton.animation.Play("PauseButtonFadeInStart");

					PlayerPrefs.SetFloat("Speed",1.2f);


			}

			if(Input.GetButtonDown("Fire1") && hit.collider.tag == "Pause" && start == false && isPaused == false && blocker == false)
			{
					blocker = true;
					Chartboost.showInterstitial(CBLocation.Pause);
					StartCoroutine(Pause());

			}


			if(Input.GetButtonDown("Fire1") && hit.collider.tag == "Resume" && start == false && isPaused == true )
			{
				StartCoroutine(PauseOff());
			}



			if(Input.GetButtonDown("Fire1") && hit.collider.tag == "Restart" && start == false && isPaused == true)
			{
				isPaused = false;
				StartCoroutine(Restart());
			}

			if(Input.GetButtonDown("Fire1") && hit.collider.tag == "Tilt" && start == false && blockerTilt == false)
			{
				blockerTilt = true;
				StartCoroutine(Tilt());
			}

			if(Input.GetButtonDown("Fire1") && hit.collider.tag == "Quit" && start == false && isPaused == true)
			{
				isPaused = false;
				StartCoroutine(Quit());
			}
			if(Input.GetButtonDown("Fire1") && hit.collider.tag == "Watch" && isPaused == true && blocker == false)
			{
				Debug.Log("Watch");
				// Clearing allowVideo means the offer is not shown again in this scene, and
				// blocker keeps Watch and DWatch from firing again while the video plays.
				allowVideo = false;
				Chartboost.showRewardedVideo(CBLocation.Default);
				 

				blocker = true;

			}

			if(Input.GetButtonDown("Fire1") && hit.collider.tag == "DWatch" && isPaused == true && blocker == false)
			{
				fromVideo = true;
				watchVideoMenu.SetActive(false);
				StartCoroutine(GameOver());
				blocker = true;
				
			}
			if(Input.GetButtonDown("Fire1") && hit.collider.tag == "Continue" && isPaused == true)
			{

				SpawnBalls();
				isFinished = false;

							// Puts back the speed from before it was zeroed for the continue offer.
							PlayerPrefs.SetFloat("Speed",speed);
				StartCoroutine(Continue());
				
			}
		}
		ballCounter.GetComponent<TextMesh>().text = "" + balls;
		scoreText.GetComponent<TextMesh>().text = "" + score /3;
		levelText.GetComponent<TextMesh>().text = "Level " + level/3;

		// Each check needs the level to be under its cap and enough score gained since the last
		// level-up. Because a level-up sets scoreChange to score, later checks in the same frame
		// see a gain of 0, so there is at most one level-up per frame. Below level 15 each step
		// needs 120 stored points; from 15 it needs 240, from 30 480, from 60 960, and from 90
		// 1920 with no speed gain. Speed goes from 1.2 to 1.6 over the four steps to level 15.
		if(level < 15 &&score - scoreChange>= 120)
		{

			Debug.Log("Levelup");
			speed += 0.1f;
			scoreChange = score;
			PlayerPrefs.SetFloat("Speed",speed);
			
			level+=3;
			if(sfx == 1)
			{
				audio.PlayOneShot(levelup);
			}

		}
		if(level < 30 &&score - scoreChange>= 240)
		{
			
			Debug.Log("Levelup");
			speed += 0.1f;
			scoreChange = score;
			PlayerPrefs.SetFloat("Speed",speed);
			level+=3;
			if(sfx == 1)
			{
				audio.PlayOneShot(levelup);
			}
		}
		if(level < 60 &&score - scoreChange>= 480)
		{
			
			Debug.Log("Levelup");
			speed += 0.1f;
			scoreChange = score;
			PlayerPrefs.SetFloat("Speed",speed);
			level+=3;
			if(sfx == 1)
			{
				audio.PlayOneShot(levelup);
			}
		}
		if(level < 90 &&score - scoreChange>= 960)
		{
			
			Debug.Log("Levelup");
			speed += 0.1f;
			scoreChange = score;
			PlayerPrefs.SetFloat("Speed",speed);
			level+=3;
			if(sfx == 1)
			{
				audio.PlayOneShot(levelup);
			}
		}
		if(level < 3000 &&score - scoreChange>= 1920)
		{
			
			Debug.Log("Levelup");
			scoreChange = score;
			level+=3;
			if(sfx == 1)
			{
				audio.PlayOneShot(levelup);
			}
		}



	}
	/// <summary>
	/// A cup entering this trigger takes its color once the level allows it and is retagged, so it
	/// is colored only once. Shown level 2 unlocks green, and each further two shown levels unlock
	/// blue, orange, pink, purple and red.
	/// </summary>
	void OnTriggerEnter2D(Collider2D other) {
		if (other.tag == "CupGreen" && level >= 6)
			{
				other.GetComponent<SpriteRenderer>().color = new Color32(90, 201, 75, 255); 

				other.tag = "CupGreenActive";
			} 


		if (other.tag == "CupBlue" && level >= 12)
			{
				other.GetComponent<SpriteRenderer>().color = new Color32(48, 155, 199, 255);
				
				other.tag = "CupBlueActive";
			}

		if (other.tag == "CupOrange" && level >= 18)
			{
				other.GetComponent<SpriteRenderer>().color = new Color32(248, 147, 40, 255);
				
				other.tag = "CupOrangeActive";
			}

		if (other.tag == "CupPink" && level >= 24)
			{
				other.GetComponent<SpriteRenderer>().color = new Color32(251, 85, 171, 255);
				
				other.tag = "CupPinkActive";
			}

		if (other.tag == "CupPurple" && level >= 30)
			{
				other.GetComponent<SpriteRenderer>().color = new Color32(138, 86, 202, 255);
				
				other.tag = "CupPurpleActive";
			}

		if (other.tag == "CupRed" && level >= 36)
			{
				other.GetComponent<SpriteRenderer>().color = new Color32(212, 62, 62, 255);
				
				other.tag = "CupRedActive";
			}
	}



	IEnumerator Pause () 
	{
		musicOut = true;
		// The slightly reduced time scale lets the fade animations play before time is fully
		// frozen after the wait below.
		Time.timeScale = 0.95f;
		pauseButton.animation.Play("PauseButtonFadeOut");
		tiltButton.animation.Play("PauseButtonFadeOut");
		pauseMenu.SetActive(true);
		pauseMenu.animation.Play("FadeInGUI");
		fader.animation.Play("FadeInGUI");
		// The wait runs on scaled time, so it has to finish before timeScale drops to 0, at which
		// point such waits would never end.
		yield return new WaitForSeconds(1.1f);
		isPaused = true;
		tiltButton.SetActive(false);
		Time.timeScale = 0;
		music.audio.Pause();
		musicOut = false;
	}

	IEnumerator PauseOff () 
	{
		musicIn = true;
		tiltButton.SetActive(true);
		if(musicInt == 1)
		{
			music.audio.Play();
		}
		// Time is at 0 here, so the scale is raised before the wait; otherwise the 1.1 second wait
		// would never elapse.
		Time.timeScale = 0.98f;
		pauseButton.animation.Play("PauseButtonFadeIn");
		tiltButton.animation.Play("PauseButtonFadeIn");
		fader.animation.Play("FadeOutGUI");
		pauseMenu.animation.Play("FadeOutGUI");
		yield return new WaitForSeconds(1.1f);
		pauseMenu.SetActive(false);
		blocker = false;
		Time.timeScale = 1;
		isPaused = false;
	}

	IEnumerator Continue () 
	{
		musicOut = false;
		musicIn = true;
		tiltButton.SetActive(true);
		if(musicInt == 1)
		{
			music.audio.Play();
		}
		Time.timeScale = 0.95f;
		pauseButton.animation.Play("PauseButtonFadeIn");
		tiltButton.animation.Play("PauseButtonFadeIn");
		fader.animation.Play("FadeOutGUI");
		watchVideoMenuFinished.animation.Play("FadeOutGUI");
		yield return new WaitForSeconds(1.1f);
		watchVideoMenuFinished.SetActive(false);
		isPaused = false;
		blocker = false;
		Time.timeScale = 1;
	}

	IEnumerator Restart()
	{
		// Reloads the current scene after a one-second fade, and Start then resets every field.
		startFadeOut = true;
				Time.timeScale = 0.95f;
		yield return new WaitForSeconds(1);
		Application.LoadLevel(Application.loadedLevel);
	}
	IEnumerator Tilt()
	{
		tilt.SetActive(true);
		Time.timeScale = 0.95f;
		yield return new WaitForSeconds(0.2f);
		Time.timeScale = 1;
		yield return new WaitForSeconds(1);
		tilt.SetActive(false);
		blockerTilt = false;
	}
	IEnumerator Quit()
	{
		startFadeOut = true;
		Time.timeScale = 0.95f;
		yield return new WaitForSeconds(1);
		Application.LoadLevel("MainMenu");
	}

	IEnumerator Begin()
	{
		// The overlay fades in for 2 seconds, then after 6 seconds in all the music ramp stops, so
		// the volume holds where it reached.
		yield return new WaitForSeconds(2);
		startFadeIn = false;
		yield return new WaitForSeconds(4);
		musicIn = false;
	}
	void ShowVideo()
	{
		// Unlike Pause, time keeps running near full speed while the offer shows; isPaused enables
		// the Watch and DWatch taps.
		Time.timeScale = 0.95f;
		musicOut = true;
		isPaused = true;
		pauseButton.animation.Play("PauseButtonFadeOut");
		tiltButton.animation.Play("PauseButtonFadeOut");
		watchVideoMenu.SetActive(true);
		watchVideoMenu.animation.Play("FadeInGUI");
		fader.animation.Play("FadeInGUI");
	}
	public IEnumerator GameOver () 
	{
		Chartboost.showRewardedVideo(CBLocation.Default);
		gameOver = true;
		// The count survives restarts in PlayerPrefs: the second game over caches the interstitial
		// and the third shows it and resets the count to 0, so it appears on every third end
		// screen.
		chartboostCount++;
		PlayerPrefs.SetInt("ChartBOOSTAds",chartboostCount);
		if(chartboostCount==2)
		{
			Chartboost.cacheInterstitial(CBLocation.GameOver);
			Debug.Log("CACHE");
		}
		if(chartboostCount>=3)
		{
			Chartboost.showInterstitial(CBLocation.GameOver);
			chartboostCount = 0;
			PlayerPrefs.SetInt("ChartBOOSTAds",0);
			Debug.Log("SHOW");
		}
		musicIn = false;
		musicOut = true;
		yield return new WaitForSeconds(0.5f);
		Time.timeScale = 0.95f;

		if(sfx == 1)
		{
			audio.PlayOneShot(end);
		}

		isPaused = true;
		if(!fromVideo)
		{
			pauseButton.animation.Play ("PauseButtonFadeOut");
			tiltButton.animation.Play ("PauseButtonFadeOut");
			fader.animation.Play ("FadeInGUI");
		}
		endMenu.SetActive(true);
		endMenu.animation.Play("FadeInGUI");


		scoreFinalText.GetComponent<TextMesh>().text = "" + score/3;
		levelFinalText.GetComponent<TextMesh>().text = "Level " + level/3;
		// A higher score is saved; otherwise the previous best is filled in and the record label
		// is hidden. The level record is checked separately below.
		if(bestScore < score)
		{
			PlayerPrefs.SetInt ("NormalScore", score);
			
			
		}
		else if(bestScore >= score)
		{
			bestText.GetComponent<TextMesh>().text = "" + bestScore/3;
			bestTextLevel.GetComponent<TextMesh>().text = "Level " + bestLevel/3;

			bestTextBeated.SetActive(false);
		
		}
		if(bestLevel < level)
		{
				PlayerPrefs.SetInt ("NormalLevel", level);
		}
		yield return new WaitForSeconds (0.81f);
		scoreFinalText.SetActive(true);
		yield return new WaitForSeconds (0.55f);
		levelFinalText.SetActive(true);
		yield return new WaitForSeconds (0.65f);
		if(bestScore < score)
		{
			bestTextBeated.SetActive(true);
		}
		else if(bestScore >= score)
		{
			
			bestText.SetActive(true);
			bestTextLevel.SetActive(true);
		}
		// The reported value is the shown score, which is the stored score divided by 3.
		Social.ReportScore(score/3, "LEADERBOARD_ID_PLACEHOLDER", (bool success) => {});
	}
}
