/*
 * xUnit tests drive the three example levels through Program.Do, the same commands the console
 * loop takes. They check what Do answers, what was printed to Console, the stored PlayerPrefs and
 * fields of the live GameController. Each test object clears the stored prefs, resets sign-in
 * refusal and captures Console into its own writer, so Printed and Count see only that test's
 * output. The helpers build on one another: Menu boots and waits past the launcher into the main
 * menu, Round presses Play there and waits for the game level, and Playing presses the game
 * level's own Play to set the round going. Where commands alone would take too long, tests set
 * controller fields such as level, score or isAvaliable directly.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using GooglePlayGames;
using UnityEngine;
using Xunit;

// The engine stand-in is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test for each thing the game does, then the rules these rest on, each through the levels
// the example builds.
public class GameTests
{
	/// <summary>
	/// Collects every Console write made during this test. Do's answers are returned, not printed,
	/// so the writer holds only what the stubs and scripts print.
	/// </summary>
	readonly StringWriter output = new StringWriter();

	public GameTests()
	{
		// The prefs map is static and outlives each test, so DeleteAll empties both that map and
		// the file named by PLAYERPREFS (PlayerPrefs.txt by default).
		PlayerPrefs.DeleteAll();
		PlayGamesPlatform.refuseSignIn = false;
		// From here on, every Console write from the stubs and scripts goes to this test's writer.
		Console.SetOut(output);
	}

	static string Do(string command) { return Program.Do(command); }
	static GameObject Find(string name) { return GameObject.Find(name); }
	string Printed() { return output.ToString(); }
	/// <summary>
	/// Counts non-overlapping occurrences in everything printed so far in this test. Escape makes
	/// the text match literally.
	/// </summary>
	int Count(string printed) { return Regex.Matches(Printed(), Regex.Escape(printed)).Count; }

	static void Menu()
	{
		Program.Boot();
		// 3.1 s is 186 frames, just past the launcher's switch to the main menu, which the launch
		// test places between 2.9 s and 3.1 s.
		Do("wait 3.1");
	}

	static GameController Controller() { return Find("GameController").GetComponent<GameController>(); }

	static GameController Round()
	{
		Menu();
		Do("press Play");
		// 1.1 s covers the fade after Play; the Play test shows the game level loads between 0.9 s
		// and 1.1 s.
		Do("wait 1.1");
		return Controller();
	}

	static GameController Playing()
	{
		GameController controller = Round();
		// This Play is the game level's own button, made by Game(), not the main menu's.
		Do("press Play");
		return controller;
	}

	static void OutOfBalls(string name, int count)
	{
		for (int i = 0; i < count; i++)
		{
			// At each touch, Find takes the first active object of that name.
			Do("touch " + name + " Teleporter");
		}
	}

	// No rewarded video is ready, so the round ends when the balls run out.
	static void GameOver(GameController controller)
	{
		// With isAvaliable false, no watch-video offer appears. The 2.7 s is the sum of the waits
		// after which the game-over test sees the end menu, both final texts and bestTextBeated.
		controller.isAvaliable = false;
		OutOfBalls("Ball", 100);
		Do("wait 2.7");
	}

	/// <summary>
	/// Inactive cups count too, but prefab cups don't, since they sit outside Host.objects.
	/// </summary>
	static int CupCount() { return Host.objects.FindAll(o => o.name.StartsWith("Cup")).Count; }

	[Fact]
	public void LaunchTurnsSoundOnAndOpensTheMainMenuAfterThreeSeconds()
	{
		PlayerPrefs.SetInt("IsLogedIn", 1);
		PlayerPrefs.SetInt("ShowChartboostMenu", 1);
		Program.Boot();
		// After 2.9 s (174 frames) the launcher is still loaded; 0.2 s more, 186 frames in all,
		// brings the main menu.
		Do("wait 2.9");
		Assert.Equal(1, PlayerPrefs.GetInt("SFXSounds"));
		Assert.Equal(1, PlayerPrefs.GetInt("MusicSounds"));
		// Launch clears the stored sign-in and ad-menu flags left from an earlier run and switches
		// both sound settings on.
		Assert.Equal(0, PlayerPrefs.GetInt("IsLogedIn"));
		Assert.Equal(0, PlayerPrefs.GetInt("ShowChartboostMenu"));
		Assert.IsType<PlayGamesPlatform>(Social.Active);
		Assert.Equal(0, Application.loadedLevel);
		Do("wait 0.2");
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void MainMenuFadesInShowsTheStartupAdOnceAndSignsIn()
	{
		Menu();
		Do("wait 2");
		// Two seconds into the main menu, the black cover has faded to near-zero alpha.
		Assert.True(Find("black").GetComponent<GUITexture>().color.a < 0.01f);
		Assert.True(Find("music").audio.volume < 0.6f);
		Assert.Equal(1, PlayerPrefs.GetInt("IsLogedIn"));
		Assert.True(Find("googleOn"));
		// Loading the main menu again still counts one Startup interstitial, so that ad is shown
		// on the first visit only.
		Application.LoadLevel("MainMenu");
		Do("wait 0.1");
		Assert.Equal(1, Count("ad: interstitial Startup"));
	}

	[Fact]
	public void MusicAndSfxButtonsToggleAndStoreTheChoice()
	{
		Menu();
		Do("press Music");
		Do("press SFX");
		Do("wait 0.1");
		Assert.Equal(0, PlayerPrefs.GetInt("MusicSounds"));
		Assert.Equal(0, PlayerPrefs.GetInt("SFXSounds"));
		// Find ignores inactive objects, so false here means the music object was switched off.
		Assert.False(Find("music"));
		Assert.True(Find("musicOff") && Find("sfxOff"));
		Do("press Music");
		Do("wait 0.1");
		Assert.Equal(1, PlayerPrefs.GetInt("MusicSounds"));
		Assert.True(Find("music") && Find("musicOn"));
	}

	[Fact]
	public void GoogleButtonSignsInThenShowsTheLeaderboard()
	{
		// A stored OnlyOnce of 1 keeps the menu from signing in by itself. The first Google press
		// therefore signs in, and only the second shows the leaderboard.
		PlayerPrefs.SetInt("OnlyOnce", 1);
		Menu();
		Assert.True(Find("googleOff"));
		Do("press Google");
		Assert.Equal(1, PlayerPrefs.GetInt("IsLogedIn"));
		Assert.DoesNotContain("leaderboard:", Printed());
		Do("press Google");
		Assert.Contains("leaderboard:", Printed());
	}

	[Fact]
	public void FacebookButtonOpensTheGamePage()
	{
		Menu();
		Do("press Facebook");
		Assert.Contains("open https://social.example/OfficialGamePage", Printed());
	}

	[Fact]
	public void PlayOpensTheGameAfterTheFadeAndQuitEndsTheRun()
	{
		Menu();
		Do("press Play");
		Do("wait 0.9");
		Assert.Equal(1, Application.loadedLevel);
		Do("wait 0.2");
		Assert.Equal(2, Application.loadedLevel);
		// Menu() boots again from level 0, so this Quit is the main menu's button.
		Menu();
		Do("press Quit");
		Do("wait 1.1");
		// Host.quit stays set; the next Boot clears it through Host.Start.
		Assert.True(Host.quit);
	}

	[Fact]
	public void RoundStartsWithHundredBallsAndPlayReleasesThem()
	{
		Round();
		// Shows lists objects in creation order, so this substring needs ballCounter, scoreText
		// and levelText made one after another with no active object between them.
		string shown = Do("wait 0.1");
		Assert.Contains("ballCounter \"100\", scoreText \"0\", levelText \"Level 1\"", shown);
		Assert.Contains("Ball x100", shown);
		Assert.Equal(0, PlayerPrefs.GetFloat("Speed"));
		// Balls wait kinematic, and Speed stays stored as 0, until the round's own Play.
		Assert.True(Find("Ball").rigidbody2D.isKinematic);
		Do("press Play");
		Do("wait 0.1");
		Assert.Equal(1.2f, PlayerPrefs.GetFloat("Speed"));
		Assert.False(Find("Ball").rigidbody2D.isKinematic);
		Assert.Contains("animation Kinematic", Printed());
		Assert.Contains("animation Pause PauseButtonFadeInStart", Printed());
		Assert.Contains("animation Tilt PauseButtonFadeInStart", Printed());
	}

	[Fact]
	public void CupsScoreAndColouredCupsGiveTheirBonus()
	{
		GameController controller = Playing();
		Assert.Contains("scoreText \"1\"", Do("touch Ball Cup"));
		// The level is set directly; 6 is enough for the green cup to turn active, as the
		// coloured-cup test shows.
		controller.level = 6;
		// A cup touching GameController is what turns it active once the level allows.
		Do("touch CupGreen GameController");
		Do("touch Ball CupGreen");
		// The score goes from 1 to 9 on the green cup, then a plain cup adds 9 more to reach 18,
		// with the ball now tinted green.
		Assert.Equal(9, controller.score);
		Assert.Equal((Color)new Color32(90, 201, 75, 255), Find("Ball").GetComponent<SpriteRenderer>().color);
		Do("touch Ball Cup");
		Assert.Equal(18, controller.score);

		// SpawnBalls makes a copy of the lowercase "ball" prefab, the only kind with
		// BallScriptExtra.
		controller.SpawnBalls();
		Do("wait 0.1");
		BallScriptExtra extra = Find("ball").GetComponent<BallScriptExtra>();
		Do("touch ball CupGreen");
		// Here the green cup adds 6 (18 to 24) and switches the sprite to the chip sprite; Remover
		// switches it back.
		Assert.Equal(24, controller.score);
		Assert.Equal(extra.spritecChip, extra.GetComponent<SpriteRenderer>().sprite);
		Do("touch ball Remover");
		Assert.Equal(extra.sprite, extra.GetComponent<SpriteRenderer>().sprite);
	}

	[Fact]
	public void TeleporterSendsScoredBallsBackAndLosesTheOthers()
	{
		GameController controller = Playing();
		GameObject scored = Find("Ball");
		Do("touch Ball Cup");
		// The scored ball is moved onto the teleporter and comes back to the top row at y 4.27
		// without the counter dropping.
		scored.transform.position = new Vector3(0, -6, 0);
		Do("touch Ball Teleporter");
		Assert.Equal(4.27f, scored.transform.position.y);
		Assert.Equal(100, controller.balls);
		Do("wait 3.1");
		// 3.1 s later that ball has been destroyed, and the counter still stands at 100.
		Assert.False(scored);
		Assert.Equal(100, controller.balls);

		GameObject cleared = Find("Ball");
		Do("touch Ball Cup");
		Do("touch Ball Remover");
		// A ball cleared by Remover after scoring is lost at the teleporter: the counter drops to
		// 99 and the ball is destroyed in that same frame.
		Assert.Contains("ballCounter \"99\"", Do("touch Ball Teleporter"));
		Assert.False(cleared);
	}

	[Fact]
	public void ScoreGainsRaiseTheLevelAndSpeed()
	{
		GameController controller = Playing();
		// 39 plain cups, one point each, stay at level 1, and the 40th reaches level 2, raising
		// Speed from 1.2 to 1.3.
		for (int i = 0; i < 39; i++)
		{
			Do("touch Ball Cup");
		}
		Assert.Contains("levelText \"Level 1\"", Do("wait 0.1"));
		Do("touch Ball Cup");
		Assert.Contains("levelText \"Level 2\"", Do("wait 0.1"));
		// The 3 is decimal places of precision, since 1.3 is not exact as a float.
		Assert.Equal(1.3f, PlayerPrefs.GetFloat("Speed"), 3);
		Assert.Contains("sound levelup", Printed());
	}

	[Fact]
	public void ColouredCupTurnsActiveOnlyOnceTheLevelAllows()
	{
		GameController controller = Playing();
		Do("touch CupGreen GameController");
		Assert.Equal("CupGreen", Find("CupGreen").tag);
		controller.level = 6;
		Do("touch CupGreen GameController");
		Assert.Equal("CupGreenActive", Find("CupGreen").tag);
		Assert.Equal((Color)new Color32(90, 201, 75, 255), Find("CupGreen").GetComponent<SpriteRenderer>().color);
	}

	[Fact]
	public void CupsRideTheConveyorSoundOnceAndAreReplaced()
	{
		Round();
		float x = Find("Cup").transform.position.x;
		Do("wait 1");
		// Before the round's Play, the cup doesn't move in 1 s.
		Assert.Equal(x, Find("Cup").transform.position.x);
		Do("press Play");
		Do("wait 1");
		// After Play the cup moves left about 1.2 units in 1 s, matching the stored Speed of 1.2;
		// the check uses one decimal place.
		Assert.Equal(x - 1.2f, Find("Cup").transform.position.x, 1);
		Do("touch Ball Cup");
		Do("touch Ball Cup");
		// Scoring twice on one cup plays "clear" only once.
		Assert.Equal(1, Count("sound clear"));
		GameObject cup = Find("Cup");
		Do("touch Cup DestroySpawnCup");
		Assert.False(cup);
		// The destroyed cup is replaced: the count stays at 7 and a new cup stands at x 6.24.
		Assert.Equal(7, CupCount());
		Assert.True(Host.objects.Exists(o => o.name.StartsWith("Cup") && o.transform.position.x == 6.24f));
	}

	[Fact]
	public void PauseMenuResumesRestartsAndQuits()
	{
		GameController controller = Playing();
		Do("press Pause");
		Assert.Contains("ad: interstitial Pause", Printed());
		// 1.2 s after Pause the game is frozen at timeScale 0. Do's waits still run frames, so
		// Resume can be pressed.
		Do("wait 1.2");
		Assert.Equal(0, Time.timeScale);
		Do("press Resume");
		Do("wait 1.2");
		Assert.False(Find("pauseMenu"));
		Assert.Equal(1, Time.timeScale);
		Do("press Pause");
		Do("wait 1.2");
		Do("press Restart");
		Do("wait 1.1");
		// Restart reloads the game level, so a different controller is found.
		Assert.NotSame(controller, Controller());
		Do("press Play");
		Do("press Pause");
		Do("wait 1.2");
		Do("press Quit");
		Do("wait 1.1");
		// Quit from the pause menu returns to the main menu, level 1.
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void TiltShowsForAboutASecond()
	{
		Playing();
		Do("press Tilt");
		Assert.True(Find("tilt"));
		Do("wait 1.1");
		// Tilt is still shown at 1.1 s and hidden by 1.3 s.
		Assert.True(Find("tilt"));
		Do("wait 0.2");
		Assert.False(Find("tilt"));
	}

	[Fact]
	public void RewardedVideoGivesTwentyBallsOnce()
	{
		GameController controller = Playing();
		OutOfBalls("Ball", 100);
		Assert.True(Find("watchVideoMenu"));
		// While the offer is open, Speed is stored as 0; after Continue it is back to 1.2.
		Assert.Equal(0, PlayerPrefs.GetFloat("Speed"));
		Do("press Watch");
		Assert.Contains("ad: rewarded video Default", Printed());
		Assert.True(Find("watchVideoMenuFinished"));
		Do("press Continue");
		// Continue gives 20 balls.
		Assert.Contains("ballCounter \"20\"", Do("wait 1.2"));
		Assert.False(Find("watchVideoMenuFinished"));
		Assert.Equal(1.2f, PlayerPrefs.GetFloat("Speed"));
		// These 20 balls are copies of the lowercase prefab, hence "ball". Running out again goes
		// straight to the end menu, so the video is offered only once.
		OutOfBalls("ball", 20);
		Do("wait 0.6");
		Assert.True(Find("endMenu"));
		Assert.False(Find("watchVideoMenu"));
	}

	[Fact]
	public void DontWatchEndsTheRound()
	{
		Playing();
		OutOfBalls("Ball", 100);
		Assert.True(Find("watchVideoMenu"));
		Do("press DWatch");
		// Declining skips the video, and 0.6 s later the end menu is up with both offers hidden.
		Do("wait 0.6");
		Assert.True(Find("endMenu"));
		Assert.False(Find("watchVideoMenu"));
		Assert.False(Find("watchVideoMenuFinished"));
	}

	[Fact]
	public void GameOverShowsTheResultAndStoresTheBest()
	{
		GameController controller = Playing();
		Do("touch Ball Cup");
		Do("touch Ball Remover");
		controller.isAvaliable = false;
		OutOfBalls("Ball", 100);
		// With no video ready, the offer never shows.
		Assert.False(Find("watchVideoMenu"));
		Do("wait 0.6");
		Assert.True(Find("endMenu"));
		// Game over switches the music object off.
		Assert.False(Find("music"));
		Assert.Contains("sound end", Printed());
		Assert.Equal(3, PlayerPrefs.GetInt("NormalScore"));
		Assert.Equal(3, PlayerPrefs.GetInt("NormalLevel"));
		string shown = Do("wait 0.8");
		Assert.Contains("scoreFinalText \"1\"", shown);
		// The end screen shows in steps after the balls run out: the score text by 1.4 s, the
		// level text by 2.0 s and bestTextBeated by 2.7 s.
		Assert.DoesNotContain("levelFinalText", shown);
		Assert.Contains("levelFinalText \"Level 1\"", Do("wait 0.6"));
		Assert.Contains("bestTextBeated", Do("wait 0.7"));
		Do("touch Cup DestroySpawnCup");
		// After game over the destroyed cup is not replaced, leaving 6 of the 7.
		Assert.Equal(6, CupCount());
		Do("press Quit");
		Do("wait 1.1");
		Do("press Google");
		// The round's score of 1 reached the leaderboard, which the main menu's Google button
		// prints.
		Assert.Contains("leaderboard: LEADERBOARD_ID_PLACEHOLDER 1", Printed());
	}

	[Fact]
	public void DoorOpensWhilePressedInARunningRound()
	{
		Round();
		Do("press Doors");
		// Before the round's Play, the doors stay shut.
		Assert.False(Find("open"));
		Do("press Play");
		Do("press Doors");
		Assert.True(Find("open"));
		Assert.False(Find("close"));
		// Release ends the press: open hides and close shows again.
		Do("release");
		Assert.True(Find("close"));
		Do("press Doors");
		Do("press Pause");
		// Pausing while the button is held shuts the doors.
		Assert.False(Find("open"));
	}

	[Fact]
	public void ActiveCupReplacesTheEarlierColourBonus()
	{
		GameController controller = Playing();
		// Level 12 lets both green and blue turn active.
		controller.level = 12;
		Do("touch CupGreen GameController");
		Do("touch CupBlue GameController");
		Do("touch Ball CupGreen");
		Do("touch Ball CupBlue");
		int before = controller.score;
		Do("touch Ball Cup");
		// A plain cup then adds 15, not the 9 that follows green alone, so the bonus of the later
		// colour is the one kept.
		Assert.Equal(before + 15, controller.score);
	}

	[Fact]
	public void LastTierRaisesTheLevelButNotTheSpeed()
	{
		GameController controller = Playing();
		// A score of 1920 at level 90 gives three level-ups in one frame, to 93, while speed stays
		// 1.2.
		controller.level = 90;
		controller.score = 1920;
		Do("wait 0.1");
		Assert.Equal(93, controller.level);
		Assert.Equal(1.2f, controller.speed);
		Assert.Equal(1.2f, PlayerPrefs.GetFloat("Speed"));
	}

	[Fact]
	public void KeptBestIsShownWhenNotBeaten()
	{
		PlayerPrefs.SetInt("NormalScore", 300);
		PlayerPrefs.SetInt("NormalLevel", 9);
		GameOver(Playing());
		// The stored 300 is kept when the round scores less.
		Assert.Equal(300, PlayerPrefs.GetInt("NormalScore"));
		string shown = Do("wait 0.1");
		Assert.Contains("bestText \"100\", bestTextLevel \"Level 3\"", shown);
		Assert.DoesNotContain("bestTextBeated", shown);
	}

	[Fact]
	public void InterstitialShowsOnTheThirdGameOverOnly()
	{
		// The counter goes from 1 to 2 on the first game over with no ad shown; the next game over
		// shows the GameOver interstitial and resets the counter to 0.
		PlayerPrefs.SetInt("ChartBOOSTAds", 1);
		GameOver(Playing());
		Assert.Equal(0, Count("ad: interstitial GameOver"));
		Assert.Equal(2, PlayerPrefs.GetInt("ChartBOOSTAds"));
		Do("press Restart");
		Do("wait 1.1");
		// After Restart, the new level's Play must be pressed before another round can end.
		Do("press Play");
		GameOver(Controller());
		Assert.Equal(1, Count("ad: interstitial GameOver"));
		Assert.Equal(0, PlayerPrefs.GetInt("ChartBOOSTAds"));
	}

	[Fact]
	public void PauseRestartAndTiltTapsAreIgnoredOutsideTheirConditions()
	{
		GameController controller = Round();
		// Before the round's Play, Pause and Tilt presses do nothing.
		Do("press Pause");
		Do("press Tilt");
		Assert.False(Find("pauseMenu"));
		Assert.False(Find("tilt"));
		Do("press Play");
		Do("press Pause");
		// A second Pause press while paused is ignored, so only one Pause interstitial is counted.
		Do("press Pause");
		Assert.Equal(1, Count("ad: interstitial Pause"));
		Do("press Restart");
		Do("wait 1.2");
		// Restart pressed right after pausing, without the 1.2 s wait the other pause test allows,
		// leaves the same controller in place.
		Assert.Same(controller, Controller());
	}

	[Fact]
	public void FailedAutomaticSignInIsNotTriedAgain()
	{
		PlayGamesPlatform.refuseSignIn = true;
		Menu();
		// After the refused sign-in, OnlyOnce is stored as 1.
		Assert.Equal(1, PlayerPrefs.GetInt("OnlyOnce"));
		Assert.Equal(0, PlayerPrefs.GetInt("IsLogedIn"));
		PlayGamesPlatform.refuseSignIn = false;
		Menu();
		Assert.Equal(0, PlayerPrefs.GetInt("IsLogedIn"));
		// Across both launches, "OnlyOnce = 0" is printed only once, on the first.
		Assert.Equal(1, Count("OnlyOnce = 0"));
	}

	[Fact]
	public void LaterLaunchKeepsTheStoredSoundChoice()
	{
		Menu();
		Do("press SFX");
		// The second boot keeps SFX off and Music on through PlayerPrefs, and shows sfxOff.
		Menu();
		Assert.Equal(0, PlayerPrefs.GetInt("SFXSounds"));
		Assert.Equal(1, PlayerPrefs.GetInt("MusicSounds"));
		Assert.True(Find("sfxOff"));
	}
}
