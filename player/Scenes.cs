// The engine host's part: builds the three scenes the scripts expect and wires each field as the
// scripts read it. Missing art is blank: sprites and clips are placeholders with names and lengths.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	// What a tap on a menu text does, as the scene's buttons would.
	public static readonly Dictionary<string, Action> clicks = new Dictionary<string, Action> ();

	public static void Register (string scoreServerURL)
	{
		// Each builder runs on Engine.Load; the game scene's lambda keeps the URL given here for
		// every later rebuild.
		Engine.Register ("Splash", Splash);
		Engine.Register ("RetroInvaders_Menu", Menu);
		Engine.Register ("SpaceInvaders", () => Game (scoreServerURL));
	}

	/// <summary>
	/// A null sprite gives no renderer and a zero width gives no collider, so the height counts
	/// only when a width is given.
	/// </summary>
	static GameObject Make (string name, float x, float y, string sprite, float width = 0, float height = 0, string tag = "Untagged")
	{
		GameObject go = new GameObject (name);
		go.tag = tag;
		go.transform.position = new Vector3 (x, y, 0);
		if (sprite != null) go.AddComponent<SpriteRenderer> ().sprite = new Sprite (sprite);
		if (width > 0) go.AddComponent<BoxCollider2D> ().size = new Vector2 (width, height);
		return go;
	}

	static Text Label (string name, string text, float x, float y)
	{
		// Labels have no collider, so a touch on one can only act through the clicks table.
		Text label = Make (name, x, y, null).AddComponent<Text> ();
		label.text = text;
		return label;
	}

	static void Camera ()
	{
		// An orthographic size of 5 gives a view 10 units tall; at 1280 by 720 it is about 17.78
		// wide, so x runs from about -8.89 to 8.89.
		new GameObject ("Main Camera").AddComponent<Camera> ().orthographicSize = 5f;
	}

	static void Splash ()
	{
		Camera ();
		SplashScreen splash = new GameObject ("Splash").AddComponent<SplashScreen> ();
		splash.firstSprite = Make ("FirstSplash", 0, 0, "splash_1");
		splash.secondSprite = Make ("SecondSplash", 0, 0, "splash_2");
	}

	static TouchControl Controls (GameObject host)
	{
		TouchControl touch = host.AddComponent<TouchControl> ();
		touch.joyStickObject = Make ("Joy_Stick", -7.5f, -4.3f, "joystick");
		// Only the joystick head and the fire button get 0.8 by 0.8 colliders, so raycasts at
		// touch points can find them.
		touch.joyHeadObject = Make ("Joy_Head", -7.5f, -4.3f, "joystick_head", 0.8f, 0.8f);
		// Parenting the head to the stick makes it follow the stick's transform.
		touch.joyHeadObject.transform.parent = touch.joyStickObject.transform;
		touch.fireButtonObject = Make ("FireButton", 7.5f, -4.3f, "fire_button", 0.8f, 0.8f);
		return touch;
	}

	// No ship here, so the touch controls drive the menu.
	static void Menu ()
	{
		Camera ();
		GameObject host = new GameObject ("Menu");
		MenuSystem menu = host.AddComponent<MenuSystem> ();
		host.AddComponent<SoundManager> ().sound_Menu = new AudioClip ("menu", 0.5f);
		Controls (host);
		menu.mainMenu_PlayMessage = Label ("Play", "PLAY", 0, 0);
		menu.mainMenu_NewsMessage = Label ("News", "NEWS", 0, -1);
		menu.mainMenu_WebsiteMessage = Label ("Website", "WEBSITE", 0, -2);
		menu.menuArrowObject = Make ("MenuArrow", -2, 0, "arrow");
	}

	static GameObject AlienPrefab (string name, string tag, string sprite)
	{
		// The renderer starts on the "_1" frame, and the tag marks the alien type for the scripts.
		GameObject prefab = Make (name, 0, 0, sprite + "_1", 0.4f, 0.4f, tag);
		Alien alien = prefab.AddComponent<Alien> ();
		alien.spriteImage_1 = new Sprite (sprite + "_1");
		alien.spriteImage_2 = new Sprite (sprite + "_2");
		Animator animator = prefab.AddComponent<Animator> ();
		animator.stateLength = 0.5f;
		animator.enabled = false;
		// Taken out of the scene, the prefab itself never runs or collides; only the copies the
		// swarm makes do.
		Engine.Prefab (prefab);
		return prefab;
	}

	static void Game (string scoreServerURL)
	{
		Camera ();
		GameObject global = new GameObject ("Global");
		MenuSystem menu = global.AddComponent<MenuSystem> ();
		SoundManager sound = global.AddComponent<SoundManager> ();
		ScoreManager score = global.AddComponent<ScoreManager> ();
		TouchControl touch = Controls (global);
		menu.scoreServerURL = scoreServerURL;
		sound.sound_alienMove = new AudioClip ("alien_move", 0.1f);
		sound.sound_alienDie = new AudioClip ("alien_die", 0.3f);
		sound.sound_alienShoot = new AudioClip ("alien_shoot", 0.2f);
		sound.sound_UFO = new AudioClip ("ufo", 1f);
		sound.sound_playerShoot = new AudioClip ("player_shoot", 0.2f);
		sound.sound_explosion = new AudioClip ("explosion", 1f);
		sound.sound_Menu = new AudioClip ("menu", 0.5f);

		score.scoreDisplay = Label ("Score", "SCORE\n000000", -6, 4.5f);
		score.bestDisplay = Label ("Best", "BEST\n000000", 6, 4.5f);
		menu.gameOverMessage = Label ("GameOver", "GAME OVER", 0, 4);
		menu.retryMessage = Label ("Retry", "RETRY", -6, 1);
		menu.shareMessage = Label ("Share", "SHARE", -6, 0);
		menu.quitMessage = Label ("Quit", "QUIT", -6, -1);
		// The table is static and never cleared, so each build of this scene overwrites these keys
		// and points them at that build's MenuSystem.
		clicks ["Retry"] = () => menu.gameOverSelect (1);
		clicks ["Share"] = () => menu.gameOverSelect (2);
		clicks ["Quit"] = () => menu.gameOverSelect (3);
		menu.menuArrowObject = Make ("MenuArrow", -7.5f, 1, "arrow");
		menu.facebookMessage = Label ("FacebookMessage", "Connecting to facebook", 0, 2);
		menu.name = Label ("NamePrompt", "ENTER YOUR NAME", 0, 3);
		menu.nameMessage = Label ("Name", "", 0, 2.5f);
		// Ten rows of position, name and score, then the row for a rank past 10.
		menu.textArray = new List<Text> ();
		// Eleven rows of three labels give 33 texts in the order position, name, score; rows step
		// down 0.5 from y 3, so row 11 sits at -2.
		string[] positions = { "1st", "2nd", "3rd", "4th", "5th", "6th", "7th", "8th", "9th", "10th", "" };
		for (int row = 0; row < positions.Length; row++) {
			float y = 3f - row * 0.5f;
			menu.textArray.Add (Label ("Position" + (row + 1), positions [row], 2, y));
			menu.textArray.Add (Label ("PlayerName" + (row + 1), "", 3.5f, y));
			menu.textArray.Add (Label ("PlayerScore" + (row + 1), "", 6, y));
		}

		// The ship is at y -3.5, below the bases at -2.2 and the game-over line at -3.
		GameObject ship = Make ("SpaceShip", 0, -3.5f, "ship", 0.6f, 0.4f);
		SpaceShip spaceShip = ship.AddComponent<SpaceShip> ();
		ship.AddComponent<Animator> ().stateLength = 0.5f;
		spaceShip.Laser = Make ("PlayerLaser", 0, 0, "laser", 0.1f, 0.3f, "PlayerLaser");
		spaceShip.spriteImage_1 = new Sprite ("ship");
		spaceShip.speed = 5f;
		spaceShip.laserSpeed = 8f;
		spaceShip.globalObject = global;
		touch.spaceShipObject = ship;
		menu.spaceshipObject = ship;

		// The UFO starts at the top left; its AudioSource is handed to the SoundManager below.
		GameObject ufoObject = Make ("UFO", -6, 3, "ufo", 1f, 0.5f, "UFO_Type");
		ufoObject.AddComponent<UFO> ().scoreManagerObject = global;
		ufoObject.AddComponent<Animator> ().stateLength = 0.5f;
		sound.audioSource_UFO = ufoObject.AddComponent<AudioSource> ();
		spaceShip.ufoObject = ufoObject;

		GameObject swarmObject = new GameObject ("Swarm");
		Swarm swarm = swarmObject.AddComponent<Swarm> ();
		swarm.alienType1 = AlienPrefab ("Alien1", "AlienType1", "alien1");
		swarm.alienType2 = AlienPrefab ("Alien2", "AlienType2", "alien2");
		swarm.alienType3 = AlienPrefab ("Alien3", "AlienType3", "alien3");
		swarm.laserType1 = Make ("AlienLaser1", 0, 0, "alien_laser", 0.1f, 0.3f, "AlienLaser1");
		swarm.laserType2 = Make ("AlienLaser2", 0, 0, "alien_laser", 0.1f, 0.3f, "AlienLaser2");
		swarm.laserType3 = Make ("AlienLaser3", 0, 0, "alien_laser", 0.1f, 0.3f, "AlienLaser3");
		swarm.UFO = ufoObject;
		swarm.globalObject = global;
		swarm.spaceshipObject = ship;
		swarm.waveMessage = Label ("Wave", "WAVE 1", 0, 1);
		spaceShip.swarmObject = swarmObject;

		// Four bases of three units each, between the swarm and the ship.
		GameObject[] bases = new GameObject[4];
		for (int b = 0; b < 4; b++) {
			// Bases are centred at x -6, -2, 2 and 6; each has three 0.4-wide units at x - 0.4, x
			// and x + 0.4.
			float x = -6f + 4f * b;
			// The base parent has no sprite and no collider; only its units can be hit.
			bases [b] = Make ("Base" + (b + 1), x, -2.2f, null);
			bases [b].AddComponent<BaseOverall> ().swarmObject = swarmObject;
			for (int u = 0; u < 3; u++) {
				GameObject unit = Make ("Base" + (b + 1) + "_Unit" + (u + 1), x + (u - 1) * 0.4f, -2.2f, "base_full", 0.4f, 0.3f);
				unit.transform.parent = bases [b].transform;
				BaseBasicUnit basic = unit.AddComponent<BaseBasicUnit> ();
				basic.originalSpriteImage = new Sprite ("base_full");
				basic.spriteImage_1 = new Sprite ("base_damage_3");
				basic.spriteImage_2 = new Sprite ("base_damage_2");
				basic.spriteImage_3 = new Sprite ("base_damage_1");
			}
		}
		spaceShip.base_1 = bases [0];
		spaceShip.base_2 = bases [1];
		spaceShip.base_3 = bases [2];
		spaceShip.base_4 = bases [3];

		// 18 units wide, the line spans the whole view, from -9 to 9.
		Make ("GameOverLine", 0, -3f, null, 18f, 0.1f).AddComponent<GameOverLine> ().spaceShipObject = ship;

		LiveHolder lives = new GameObject ("Lives").AddComponent<LiveHolder> ();
		// Three life icons 0.5 apart sit in the top left corner, inside the view's edge at about
		// -8.89.
		lives.Life1 = Make ("Life1", -8.4f, 4.5f, "life");
		lives.Life2 = Make ("Life2", -7.9f, 4.5f, "life");
		lives.Life3 = Make ("Life3", -7.4f, 4.5f, "life");
		spaceShip.liveObject = lives.gameObject;
	}
}
