// The start: builds the three levels as the Unity editor would and plays Unity's part from typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// X of the last button placed. Each Button call adds 2 before using it, and nothing resets it,
	/// so every button in every level and every reload gets its own x (2, 4, 6, ...). That keeps
	/// the half-unit boxes that Raycast checks around them from ever overlapping.
	/// </summary>
	static float buttonX;

	public static void Main()
	{
		Boot();
		string line;
		// The loop ends once a script has called Application.Quit or the input runs out, and each
		// command's answer is printed on its own line.
		while (!Host.quit && (line = Console.ReadLine()) != null)
		{
			Console.WriteLine(Do(line));
		}
	}

	public static void Boot()
	{
		Host.Start(new[] { "Launcher", "MainMenu", "Game" }, new Action[] { Launcher, Menu, Game });
	}

	// Carries out one command and tells what the screen shows after it.
	public static string Do(string command)
	{
		// Repeated spaces collapse, so "wait   2" still splits into two words.
		string[] words = command.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		float seconds;
		if (words.Length == 2 && words[0] == "press")
		{
			// Find sees only active objects and takes the first one of that name in creation
			// order, so a button inside a hidden menu answers "no" plus its name.
			GameObject target = GameObject.Find(words[1]);
			if (!target)
			{
				return "no " + words[1];
			}
			// Press points the mouse at the object's own position and runs one frame with Fire1
			// down.
			Host.Press(target);
		}
		else if (words.Length == 1 && words[0] == "release")
		{
			Host.Release();
		}
		else if (words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
		{
			// Runs one frame for each 1/60 s of the wait, rounded: "wait 1.1" runs 66 frames and
			// "wait 0.001" runs none. The count ignores Time.timeScale, so at timeScale 0 the
			// frames still run but game time stands still.
			for (int i = 0; i < Math.Round(seconds * 60) && !Host.quit; i++)
			{
				Host.Frame();
			}
		}
		else if (words.Length == 3 && words[0] == "touch")
		{
			GameObject a = GameObject.Find(words[1]), b = GameObject.Find(words[2]);
			if (!a || !b)
			{
				// When both objects are missing, the first name is the one reported.
				return "no " + (a ? words[2] : words[1]);
			}
			Host.Touch(a, b);
		}
		else
		{
			return "unknown command: " + command;
		}
		// Any matched command answers with the screen, even one that ran no frame, such as "wait
		// 0".
		return Shows();
	}

	// The names of the active objects, repeats counted, and the text of each TextMesh.
	public static string Shows()
	{
		List<string> seen = new List<string>();
		List<int> counts = new List<int>();
		// Host.objects is in creation order and holds no prefabs, so the answer lists objects in
		// the order the level builders made them.
		foreach (GameObject o in Host.objects)
		{
			if (o.activeInHierarchy)
			{
				TextMesh text = o.GetComponent<TextMesh>();
				// The text is part of the key, so two objects with one name but different texts
				// are listed apart, while 100 idle balls collapse into "Ball x100".
				string shown = text ? o.name + " \"" + text.text + "\"" : o.name;
				int i = seen.IndexOf(shown);
				if (i < 0)
				{
					seen.Add(shown);
					counts.Add(1);
				}
				else
				{
					counts[i]++;
				}
			}
		}
		for (int i = 0; i < seen.Count; i++)
		{
			if (counts[i] > 1)
			{
				seen[i] += " x" + counts[i];
			}
		}
		return string.Join(", ", seen);
	}

	static void Launcher()
	{
		// The object named AdMob is built and then pulled out of the level, becoming the launcher
		// script's prefab.
		Make("OnApplicationStaRT").AddComponent<OnApplicationStaRT>().adMob = Prefab(Make("AdMob"));
	}

	static void Menu()
	{
		MainMenu menu = Make("MainMenu").AddComponent<MainMenu>();
		menu.music = Make("music");
		menu.music.AddComponent<AudioSource>();
		menu.sfxOn = Make("sfxOn");
		menu.sfxOff = Make("sfxOff");
		menu.musicOn = Make("musicOn");
		menu.musicOff = Make("musicOff");
		menu.googleOn = Make("googleOn");
		menu.googleOff = Make("googleOff");
		menu.black = Black();
		// These buttons are kept in no field; Do's press finds them by name. Since menu is null,
		// each stands on its own and is active from the start.
		foreach (string tag in new[] { "Play", "Quit", "Music", "SFX", "Google", "Facebook" })
		{
			Button(tag, null);
		}
	}

	static void Game()
	{
		GameObject controllerObject = Body("GameController", "GameController", 0, 0);
		controllerObject.AddComponent<AudioSource>();
		GameController controller = controllerObject.AddComponent<GameController>();
		controller.music = Make("music");
		controller.music.AddComponent<AudioSource>();
		controller.music.AddComponent<Music>().cont = controller;
		// These start inactive, so they stay out of Shows and Find until a script activates them;
		// the ball, score and level texts made below start visible.
		controller.tilt = Make("tilt", false);
		controller.scoreFinalText = Text("scoreFinalText", false);
		controller.levelFinalText = Text("levelFinalText", false);
		controller.bestText = Text("bestText", false);
		controller.bestTextLevel = Text("bestTextLevel", false);
		controller.bestTextBeated = Make("bestTextBeated", false);
		controller.ballCounter = Text("ballCounter", true);
		controller.scoreText = Text("scoreText", true);
		controller.levelText = Text("levelText", true);
		Button("Play", null);
		controller.pauseButton = Button("Pause", null);
		controller.tiltButton = Button("Tilt", null);
		controller.pauseMenu = MenuOf("pauseMenu", "Resume", "Restart", "Quit");
		controller.endMenu = MenuOf("endMenu", "Restart", "Quit");
		controller.watchVideoMenu = MenuOf("watchVideoMenu", "Watch", "DWatch");
		controller.watchVideoMenuFinished = MenuOf("watchVideoMenuFinished", "Continue");
		controller.fader = MenuOf("fader");
		controller.levelup = new AudioClip { name = "levelup" };
		controller.end = new AudioClip { name = "end" };
		controller.black = Black();

		Sprite sprite = new Sprite { name = "ball" }, chip = new Sprite { name = "chip" };
		// The ball prefab is named lowercase "ball" and is the only ball with BallScriptExtra, so
		// commands naming "ball" reach copies made from it, not the 100 "Ball" objects.
		controller.ball = Prefab(Ball("ball", 0));
		BallScriptExtra extra = controller.ball.AddComponent<BallScriptExtra>();
		extra.sprite = sprite;
		extra.spritecChip = chip;
		// The 100 level balls are stacked at y 4.27 and stay kinematic until play, each with its
		// own BallScript and GameStart wired to the controller.
		for (int i = 0; i < 100; i++)
		{
			BallScript ball = Ball("Ball", 4.27f).AddComponent<BallScript>();
			ball.rigidbody2D.isKinematic = true;
			ball.gameController = controller;
			ball.sprite = sprite;
			ball.spritecChip = chip;
			ball.gameObject.AddComponent<GameStart>().game = controller;
		}

		string[] cups = { "Cup", "CupGreen", "CupBlue", "CupOrange", "CupPink", "CupPurple", "CupRed" };
		DestroySpawnCup spawner = Body("DestroySpawnCup", "Untagged", -8, -2.07f).AddComponent<DestroySpawnCup>();
		spawner.gameController = controller;
		spawner.cups = new GameObject[cups.Length];
		// Each colour is made twice: once in the level at x = i * 2 - 6, running from -6 for Cup
		// to 6 for CupRed, and once at 0 as the spawner's prefab.
		for (int i = 0; i < cups.Length; i++)
		{
			Cup(cups[i], i * 2 - 6);
			spawner.cups[i] = Prefab(Cup(cups[i], 0));
		}
		// Teleporter and Remover lie below the row of cups at y -2.07.
		Body("Teleporter", "Teleporter", 0, -6);
		Body("Remover", "Remover", 0, -8);
		GameObject kinematic = Body("Kinematic", "Untagged", 0, 3);
		kinematic.AddComponent<Animation>();
		kinematic.AddComponent<KinematicScript>().gameController = controller;
		Door door = Make("Door").AddComponent<Door>();
		door.open = Make("open", false);
		door.close = Make("close");
		door.gameController = controller;
		Button("Doors", null);
	}

	static GameObject Make(string name, bool active = true)
	{
		// Setting the state here runs before any component exists, so no OnDisable reaches
		// anything, and SetActive(true) does nothing because objects start active.
		GameObject o = new GameObject(name);
		o.SetActive(active);
		return o;
	}

	// Prefabs stay outside the level.
	static GameObject Prefab(GameObject o)
	{
		// Once out of Host.objects, the object is skipped by Find, by Frame and by level
		// unloading; Object.Instantiate puts copies back in.
		Host.objects.Remove(o);
		return o;
	}

	static GameObject Body(string name, string tag, float x, float y)
	{
		GameObject o = Make(name);
		o.tag = tag;
		o.transform.position = new Vector3(x, y, 0);
		o.AddComponent<Collider2D>();
		return o;
	}

	// A button is named after its tag and stands at its own point, above the play area.
	static GameObject Button(string tag, GameObject menu)
	{
		// The += runs first, so the first button ever made stands at x 2. Its y of 10 keeps every
		// button clear of the other bodies, whose y is at most 4.27.
		GameObject o = Body(tag, tag, buttonX += 2, 10);
		o.AddComponent<Animation>();
		if (menu)
		{
			// A child is active in the hierarchy only while its menu is, and MenuOf makes menus
			// inactive, so these buttons can be pressed only after a script shows the menu.
			o.transform.parent = menu.transform;
		}
		return o;
	}

	static GameObject MenuOf(string name, params string[] buttons)
	{
		GameObject menu = Make(name, false);
		menu.AddComponent<Animation>();
		foreach (string tag in buttons)
		{
			Button(tag, menu);
		}
		return menu;
	}

	static GameObject Text(string name, bool active)
	{
		GameObject o = Make(name, active);
		o.AddComponent<TextMesh>();
		return o;
	}

	static GUITexture Black()
	{
		GUITexture black = Make("black").AddComponent<GUITexture>();
		// The cover is opaque black with alpha 1. It has no collider, so presses never land on it.
		black.color = Color.black;
		return black;
	}

	static GameObject Ball(string name, float y)
	{
		GameObject o = Body(name, "Ball", 0, y);
		o.AddComponent<SpriteRenderer>();
		o.AddComponent<Rigidbody2D>();
		return o;
	}

	static GameObject Cup(string tag, float x)
	{
		GameObject o = Body(tag, tag, x, -2.07f);
		o.AddComponent<SpriteRenderer>();
		o.AddComponent<AudioSource>();
		// Each cup, prefab or not, gets its own clip named "clear", which the AudioSource stub
		// prints as "sound clear".
		o.AddComponent<CupMover>().clear = new AudioClip { name = "clear" };
		return o;
	}
}
