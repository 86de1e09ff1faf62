/*
 * Drives the player through its jobs, one xUnit test each, using the command strings and scene
 * helpers of the Play base class. Play's constructor resets the prefs file and starts the player
 * before every test. Each test advances the engine with Engine.Step frames or timed "wait"
 * commands, then checks labels, transforms, components and, by reflection, private fields. Most
 * tests begin with ToGame or ToPlay, and several reach the game-over menu through Invade or
 * GameOverMenu, so their timings add to those helpers' waits.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Facebook.Unity;
using UnityEngine;
using Xunit;

// One test for each job of ../shared/jobs.md.
public class JobTests : Play
{
	/// <summary>
	/// Alpha in tenths for one whole fade: 21 values rising from 0 to 1 and falling back to 0.
	/// </summary>
	static readonly float[] Fade = { 0, 0.1f, 0.2f, 0.3f, 0.4f, 0.5f, 0.6f, 0.7f, 0.8f, 0.9f, 1, 0.9f, 0.8f, 0.7f, 0.6f, 0.5f, 0.4f, 0.3f, 0.2f, 0.1f, 0 };

	/// <summary>
	/// Rounds alpha to one decimal and appends it only when it differs from the last recorded step.
	/// Per-frame values 0.04, 0.06, 0.11, 0.12 record just 0 and 0.1, so the list equals Fade only
	/// if the alpha passed through every tenth in order.
	/// </summary>
	static void Seen (List<float> seen, float alpha)
	{
		float step = (float)Math.Round (alpha, 1);
		if (seen.Count == 0 || seen [seen.Count - 1] != step) seen.Add (step);
	}

	[Fact]
	public void J01_SplashFadesOneSpriteAfterTheOtherThenLoadsTheMenu ()
	{
		SpriteRenderer first = Get<SpriteRenderer> ("FirstSplash"), second = Get<SpriteRenderer> ("SecondSplash");
		List<float> firstSeen = new List<float> (), secondSeen = new List<float> ();
		// Capped at 500 frames, so a splash that never leaves ends the loop instead of hanging.
		for (int frame = 0; frame < 500 && Engine.scene == "Splash"; frame++) {
			Engine.Step ();
			// The two sprites are never visible together: the second fades only while the first is
			// fully transparent.
			Assert.True (first.color.a == 0 || second.color.a == 0);
			Seen (firstSeen, first.color.a);
			Seen (secondSeen, second.color.a);
		}
		Assert.Equal (Fade, firstSeen);
		Assert.Equal (Fade, secondSeen);
		Assert.Equal ("RetroInvaders_Menu", Engine.scene);
	}

	[Fact]
	public void J02_JoystickMovesTheMainMenuHighlight ()
	{
		// "drag -6" is one downward push, moving the highlight from Play to News, whose arrow sits
		// at y -1.
		Run ("wait 8", "touch Joy_Head", "drag -6");
		Assert.Equal (Yellow, Label ("News").color);
		Assert.Equal (Color.white, Label ("Play").color);
		Assert.Equal (-1f, Find ("MenuArrow").transform.position.y);
	}

	[Fact]
	public void J03_FireButtonConfirmsAfterTheMenuSound ()
	{
		TextWriter console = Console.Out;
		StringWriter printed = new StringWriter ();
		// Captures console output so the address the News option opens can be compared.
		Console.SetOut (printed);
		try {
			Run ("wait 8", "touch Joy_Head", "drag -6", "release", "touch FireButton", "release", "wait 0.5");
		} finally {
			Console.SetOut (console);
		}
		Assert.Equal ("open https://www.facebook.com/ExampleEatery/", printed.ToString ().Trim ());
		// The upward push returns to Play; the menu scene is still shown 0.4 s after confirming
		// and has changed by 0.5 s.
		Run ("touch Joy_Head", "drag -9", "release", "touch FireButton", "release", "wait 0.4");
		Assert.Equal ("RetroInvaders_Menu", Engine.scene);
		Run ("wait 0.1");
		Assert.Equal ("SpaceInvaders", Engine.scene);
	}

	[Fact]
	public void J04_WaveBannerThenTheSwarmMarchesAndDropsAtTheEdge ()
	{
		// ToGame stops while the wave banner is still up, so the aliens are still hidden.
		ToGame ();
		List<Alien> aliens = Aliens ();
		Assert.Equal (35, aliens.Count);
		Assert.All (aliens, a => Assert.False (a.GetComponent<SpriteRenderer> ().enabled));
		// Maps rows 0 to 4 to the single tag found in each: two rows of type 1, two of type 2 and
		// one of type 3.
		Assert.Equal (new[] { "AlienType1", "AlienType1", "AlienType2", "AlienType2", "AlienType3" },
			Enumerable.Range (0, 5).Select (row => aliens.Where (a => a.getRow () == row).Select (a => a.gameObject.tag).Distinct ().Single ()));
		Assert.True (Label ("Wave").enabled);
		Run ("wait 2");
		// Disabling the ship's collider keeps alien fire from ending the game during the long
		// waits below.
		Get<BoxCollider2D> ("SpaceShip").enabled = false;
		Assert.False (Label ("Wave").enabled);
		Assert.All (aliens, a => Assert.True (a.GetComponent<SpriteRenderer> ().enabled));
		Transform swarm = Find ("Swarm").transform;
		Vector3 start = swarm.position;
		string frame = aliens [0].GetComponent<SpriteRenderer> ().sprite.name;
		Run ("wait 1");
		// One second of marching moves the swarm 0.1 to the right and changes the aliens' sprite
		// frame.
		Assert.Equal (start.x + 0.1f, swarm.position.x, 3);
		Assert.NotEqual (frame, aliens [0].GetComponent<SpriteRenderer> ().sprite.name);
		// Steps until the swarm first drops, at most 5000 frames; the drop is 0.2, and the march
		// then turns to the left.
		for (int f = 0; f < 5000 && swarm.position.y == start.y; f++) Engine.Step ();
		Assert.Equal (start.y - 0.2f, swarm.position.y, 3);
		float edge = swarm.position.x;
		Run ("wait 1");
		Assert.Equal (edge - 0.1f, swarm.position.x, 3);
	}

	[Fact]
	public void J05_KeysAndJoystickMoveTheShipUpToTheEdges ()
	{
		ToPlay ();
		Transform ship = Find ("SpaceShip").transform;
		Run ("right", "wait 0.98");
		// From the ToPlay start, 0.98 s of "right" reaches x 5 and further moving stops at the
		// edge, 8.29. The joystick held at -8.5 drives the ship to -8.29, and releasing it leaves
		// it there.
		Assert.Equal (5f, ship.position.x, 2);
		Run ("wait 2");
		Assert.Equal (8.29f, ship.position.x, 2);
		Run ("stop", "touch Joy_Head", "drag -8.5", "wait 4");
		Assert.Equal (-8.29f, ship.position.x, 2);
		Run ("release", "wait 0.5");
		Assert.Equal (-8.29f, ship.position.x, 2);
	}

	[Fact]
	public void J06_OneLaserAtATimeNotDuringTheBanner ()
	{
		// ToGame only: with the banner still up, the first "fire" must leave the laser inactive.
		ToGame ();
		GameObject laser = Get<SpaceShip> ("SpaceShip").Laser;
		Run ("fire");
		Assert.False (laser.activeSelf);
		Run ("wait 2", "right", "wait 0.98", "stop", "fire");
		Assert.True (laser.activeSelf);
		float y = laser.transform.position.y;
		// A second fire while the laser flies does not restart it; the laser keeps rising above
		// its launch height.
		Run ("fire");
		Assert.True (laser.transform.position.y > y);
		float top = y;
		// Keeps the laser's last height before it turns inactive, which must lie between 2.8 and
		// 3.
		for (int f = 0; f < 100 && laser.activeSelf; f++) {
			top = laser.transform.position.y;
			Engine.Step ();
		}
		Assert.False (laser.activeSelf);
		Assert.InRange (top, 2.8f, 3f);
		// Touching the fire button fires just as the fire key does.
		Run ("touch FireButton");
		Assert.True (laser.activeSelf);
	}

	[Fact]
	public void J07_ShotAlienExplodesScoresAndTheColumnGetsANewShooter ()
	{
		ToPlay ();
		// A shot from the ship's ToPlay position hits an alien in row 0 within 0.6 s, worth 10
		// points.
		Run ("fire", "wait 0.6");
		Alien hit = Aliens ().Single (a => a.DESTROYED);
		Assert.Equal (0, hit.getRow ());
		Assert.Equal ("Explosion", hit.GetComponent<Animator> ().state);
		Assert.Equal ("SCORE\n000010", Label ("Score").text);
		Assert.False (Get<SpaceShip> ("SpaceShip").Laser.activeSelf);
		// Reads the private shooter list by reflection: one alien per column of 7, all in row 0
		// except the hit column, where row 1 takes over. A hit in column 2 expects 0, 0, 1, 0, 0,
		// 0, 0.
		List<GameObject> shooters = (List<GameObject>)Field (Get<Swarm> ("Swarm"), "arrayOfShootPos");
		Assert.Equal (Enumerable.Range (0, 7).Select (column => column == hit.getColumn () ? 1 : 0),
			shooters.Select (s => s.GetComponent<Alien> ().getRow ()));
		// Once its explosion has played, the hit alien's sprite is hidden.
		Run ("wait 0.5");
		Assert.False (hit.GetComponent<SpriteRenderer> ().enabled);
	}

	[Fact]
	public void J08_EachAlienLaserLeavesAShooterFallsAndRearms ()
	{
		ToPlay ();
		Swarm swarm = Get<Swarm> ("Swarm");
		GameObject[] lasers = { swarm.laserType1, swarm.laserType2, swarm.laserType3 };
		int[] shots = new int[3];
		float[] fall = new float[3];
		float[] last = new float[3];
		bool[] flying = new bool[3];
		// Runs until each of the three lasers has fired twice, at most 2500 frames. A laser that
		// turns active while not flying counts as a new shot and must start at a current shooter's
		// position. While it flies, fall holds its drop over the last frame: 0.2 expected for type
		// 1 and 0.1 for the others.
		for (int f = 0; f < 2500 && shots.Min () < 2; f++) {
			Engine.Step ();
			List<GameObject> shooters = (List<GameObject>)Field (swarm, "arrayOfShootPos");
			for (int i = 0; i < 3; i++) {
				Vector3 at = lasers [i].transform.position;
				if (lasers [i].activeSelf && !flying [i]) {
					shots [i]++;
					Assert.Contains (at, shooters.Select (s => s.transform.position));
				} else if (lasers [i].activeSelf) {
					fall [i] = last [i] - at.y;
				}
				flying [i] = lasers [i].activeSelf;
				last [i] = at.y;
			}
		}
		Assert.All (shots, n => Assert.True (n >= 2));
		Assert.Equal (0.2f, fall [0], 3);
		Assert.Equal (0.1f, fall [1], 3);
		Assert.Equal (0.1f, fall [2], 3);
	}

	[Fact]
	public void J09_EachHitDamagesAShieldUnitUntilItIsGone ()
	{
		ToPlay ();
		// Moving left for 1.18 s brings the ship to where its shots reach Base1_Unit2.
		Run ("left", "wait 1.18", "stop");
		SpriteRenderer unit = Get<SpriteRenderer> ("Base1_Unit2");
		List<string> seen = new List<string> ();
		// Each hit advances the unit's sprite one damage stage, and the fourth hit disables both
		// the sprite and the collider.
		for (int shot = 0; shot < 4; shot++) {
			Run ("fire", "wait 1");
			seen.Add (unit.enabled ? unit.sprite.name : "gone");
		}
		Assert.Equal (new[] { "base_damage_1", "base_damage_2", "base_damage_3", "gone" }, seen);
		Assert.False (Get<BoxCollider2D> ("Base1_Unit2").enabled);
	}

	[Fact]
	public void J10_UfoCrossesWithItsSoundIsShotAndComesBack ()
	{
		ToPlay ();
		Run ("left", "wait 2", "stop");
		Transform ufo = Find ("UFO").transform;
		AudioSource sound = Get<AudioSource> ("UFO");
		Assert.Equal (new Vector3 (-10, 3, 0), ufo.position);
		int waited = 0;
		// Counts frames, at 0.02 s each as the check below converts them, until the UFO leaves its
		// parked x of -10. Its first run must start 10 to 60 s in, with its sound playing.
		for (; waited < 3100 && ufo.position.x == -10; waited++) Engine.Step ();
		Assert.InRange (waited * 0.02f, 10f, 60f);
		Assert.True (sound.isPlaying);
		// Shot down, the UFO scores 100 from a score of 0 and its sound stops; 0.5 s later it is
		// parked again at (-10, 3, 0).
		Run ("fire", "wait 1");
		Assert.Equal ("SCORE\n000100", Label ("Score").text);
		Assert.False (sound.isPlaying);
		Run ("wait 0.5");
		Assert.Equal (new Vector3 (-10, 3, 0), ufo.position);
		// The second run is left alone: mid-crossing its volume is near 0.4, and the sound stops
		// once it parks just past x 10.
		for (waited = 0; waited < 3100 && ufo.position.x == -10; waited++) Engine.Step ();
		Run ("wait 1");
		Assert.InRange (sound.volume, 0.35f, 0.45f);
		for (waited = 0; waited < 500 && ufo.position.x < 9; waited++) Engine.Step ();
		Assert.True (sound.isPlaying);
		Run ("wait 1");
		Assert.False (sound.isPlaying);
		float parked = ufo.position.x;
		Assert.InRange (parked, 10f, 10.1f);
		// From the right-side parking place, the next run moves leftward at the same height of 3.
		for (waited = 0; waited < 3100 && ufo.position.x == parked; waited++) Engine.Step ();
		Run ("wait 1");
		Assert.True (ufo.position.x < parked);
		Assert.Equal (3f, ufo.position.y);
	}

	[Fact]
	public void J11_AHitCostsALifeFreezesPlayAndTheLastEndsTheGame ()
	{
		// ToPlay(false) leaves the ship's collider on, so alien lasers can hit it.
		ToPlay (false);
		Run ("right", "wait 2", "stop");
		Transform swarm = Find ("Swarm").transform;
		// HitShip's laser starts 0.5 above the ship; after its 0.1 s wait, the ship shows its
		// explosion.
		HitShip ();
		Assert.Equal ("Explosion", Get<Animator> ("SpaceShip").state);
		float x = swarm.position.x;
		// The swarm holds still for at least 0.3 s after the hit. The first life icon is gone by
		// 0.5 s, and the swarm marches again by 1.5 s.
		Run ("wait 0.3");
		Assert.Equal (x, swarm.position.x);
		Run ("wait 0.2");
		Assert.False (Find ("Life1").activeSelf);
		Assert.True (Find ("Life2").activeSelf);
		Run ("wait 1");
		Assert.NotEqual (x, swarm.position.x);
		HitShip ();
		Run ("wait 0.5");
		Assert.False (Find ("Life2").activeSelf);
		// The third hit ends the game, but only more than 0.5 s and at most 1 s after HitShip
		// returns, with the game-over label shown.
		HitShip ();
		Run ("wait 0.5");
		Assert.False (Get<SpaceShip> ("SpaceShip").GAMEOVER);
		Run ("wait 0.5");
		Assert.True (Get<SpaceShip> ("SpaceShip").GAMEOVER);
		Assert.True (Label ("GameOver").enabled);
	}

	[Fact]
	public void J12_AliensAtTheLineEndTheGame ()
	{
		ToPlay ();
		// Invade moves the swarm to y -2.9 for one frame, which is enough to end the game at once.
		Invade ();
		Assert.True (Get<SpaceShip> ("SpaceShip").GAMEOVER);
		Assert.True (Label ("GameOver").enabled);
	}

	[Fact]
	public void J13_ClearingTheWaveStartsTheNextWithALifeAndFasterShots ()
	{
		// A life is lost first so that the life regained on clearing the wave can be seen.
		ToPlay (false);
		Run ("right", "wait 2", "stop");
		HitShip ();
		Run ("wait 0.5");
		Assert.False (Find ("Life1").activeSelf);
		// Shoot places the player's laser on each alien for one frame, clearing the wave.
		foreach (Alien alien in Aliens ()) Shoot (alien);
		Swarm swarm = Get<Swarm> ("Swarm");
		Assert.True (swarm.getWaveStatus ());
		Run ("wait 2");
		Assert.Equal ("WAVE 2", Label ("Wave").text);
		Assert.True (Label ("Wave").enabled);
		// Two seconds later the second wave is set up behind its banner: swarm at the origin,
		// every alien alive but hidden, and the lost life restored.
		Assert.Equal (new Vector3 (0, 0, 0), swarm.transform.position);
		Assert.All (Aliens (), a => Assert.False (a.DESTROYED || a.GetComponent<SpriteRenderer> ().enabled));
		Assert.True (Find ("Life1").activeSelf);
		// The private laserMaxTime, read by reflection as a double, is 13.5 in wave 2.
		Assert.Equal (13.5, (double)Field (swarm, "laserMaxTime"), 3);
		Run ("wait 2");
		Assert.False (Label ("Wave").enabled);
		Assert.All (Aliens (), a => Assert.True (a.GetComponent<SpriteRenderer> ().enabled));
	}

	[Fact]
	public void J14_GameOverStopsPlayAndTheBestScoreOutlivesARestart ()
	{
		ToPlay ();
		// The shot scores 10, which becomes the best score.
		Run ("fire", "wait 1");
		Invade ();
		Assert.False (Get<SpriteRenderer> ("SpaceShip").enabled);
		Assert.False (Find ("Base1").activeSelf);
		Assert.False (Find ("Swarm").activeSelf);
		Assert.Equal (new Vector3 (-10, 3, 0), Find ("UFO").transform.position);
		Assert.All (new[] { "GameOver", "Retry", "Share", "Quit" }, name => Assert.True (Label (name).enabled));
		Assert.Equal (1f, Find ("MenuArrow").transform.position.y);
		Assert.True (Find ("MenuArrow").activeSelf);
		Assert.False (Label ("Score").enabled);
		// Starting the player again skips the prefs-file deletion done in Play's constructor, so
		// the best of 10 must survive.
		Player.Start ("http://127.0.0.1:1");
		ToGame ();
		Assert.Equal ("BEST\n000010", Label ("Best").text);
	}

	[Fact]
	public void J15_TheNamedScoreIsPostedAndTheTopScoresShown ()
	{
		WithServer ();
		ToPlay ();
		Run ("fire", "wait 1");
		Invade ();
		// The name keyboard opens showing "_", and the fire button stays hidden until a name is
		// sent.
		Assert.Equal ("_", TouchScreenKeyboard.opened.text);
		Assert.False (Find ("FireButton").activeSelf);
		Run ("type Zed", "enter", "wait 0.1");
		// AssertRows lists enabled "Player" labels in object order. With only Zed's 10 on the
		// server, that is one name and one score, and the player's own row is yellow.
		AssertRows ("Zed", "10");
		Assert.Equal (UnityEngine.Color.yellow, Label ("PlayerName1").color);
		Assert.True (Find ("FireButton").activeSelf);
	}

	[Fact]
	public void J16_JoystickPicksAGameOverOptionAndFireConfirmsIt ()
	{
		ToPlay ();
		GameOverMenu ();
		// "drag -7" moves the game-over highlight down from Retry (arrow at y 1) to Share (y 0);
		// touching the Retry label selects it directly.
		Run ("touch Joy_Head", "drag -7");
		Assert.Equal (Yellow, Label ("Share").color);
		Assert.Equal (0f, Find ("MenuArrow").transform.position.y);
		Run ("release", "touch Retry");
		Assert.Equal (Yellow, Label ("Retry").color);
		Assert.Equal (Color.white, Label ("Share").color);
		Assert.Equal (1f, Find ("MenuArrow").transform.position.y);
		// Confirming Retry keeps the game over for 0.4 s and restarts play by 0.5 s.
		Run ("touch FireButton", "release", "wait 0.4");
		Assert.True (Get<SpaceShip> ("SpaceShip").GAMEOVER);
		Run ("wait 0.1");
		Assert.False (Get<SpaceShip> ("SpaceShip").GAMEOVER);
	}

	[Fact]
	public void J17_RetryRestoresLivesBasesScoreAndTheFirstWave ()
	{
		ToPlay ();
		Run ("fire", "wait 1");
		// Damages a shield unit so the reset to base_full can be checked.
		Shoot (Get<BaseBasicUnit> ("Base1_Unit2"));
		Run ("wait 0.2");
		GameOverMenu ();
		// Retry is where the game-over menu starts, so fire confirms it. By 0.6 s later, lives,
		// bases and score are back, and the best of 10 stays shown.
		Run ("touch FireButton", "release", "wait 0.6");
		Assert.All (new[] { "Life1", "Life2", "Life3", "Base1" }, name => Assert.True (Find (name).activeSelf));
		Assert.Equal ("base_full", Get<SpriteRenderer> ("Base1_Unit2").sprite.name);
		Assert.Equal ("SCORE\n000000", Label ("Score").text);
		Assert.Equal ("BEST\n000010", Label ("Best").text);
		Assert.True (Label ("Best").enabled);
		Run ("wait 2");
		Assert.Equal ("WAVE 1", Label ("Wave").text);
		Assert.True (Label ("Wave").enabled);
		Transform swarm = Find ("Swarm").transform;
		Assert.Equal (new Vector3 (0, 0, 0), swarm.position);
		// The swarm sits at the origin under the WAVE 1 banner and moves right once the banner is
		// gone.
		Run ("wait 2.1");
		Assert.True (swarm.position.x > 0);
	}

	[Fact]
	public void J18_ShareLogsInPostsAScreenshotAndShowsTheLeaderboardAgain ()
	{
		WithServer ();
		ToPlay ();
		GameOverMenu ();
		// Deleting any old screenshot means the read below proves a new one was written.
		File.Delete (Path.Combine (Path.GetTempPath (), "screenshot.png"));
		Run ("touch Joy_Head", "drag -7", "release", "touch FireButton", "release", "wait 0.5");
		Assert.True (FB.IsLoggedIn);
		Assert.Equal ("Posted to facebook!", Label ("FacebookMessage").text);
		Assert.True (Label ("FacebookMessage").enabled);
		// While the post message shows, no leaderboard rows are visible; after 2 s it hides and
		// Al's row with 0 returns.
		AssertRows ();
		byte[] png = File.ReadAllBytes (Path.Combine (Path.GetTempPath (), "screenshot.png"));
		// The PNG signature's first 4 bytes, then the IHDR width and height, big-endian at bytes
		// 16 to 23 as EncodeToPNG writes them: 0,0,5,0 is 1280 and 0,0,2,208 is 720.
		Assert.Equal (new byte[] { 137, 80, 78, 71, 0, 0, 5, 0, 0, 0, 2, 208 }, png.Take (4).Concat (png.Skip (16).Take (8)));
		Run ("wait 2");
		Assert.False (Label ("FacebookMessage").enabled);
		AssertRows ("Al", "0");
	}

	[Fact]
	public void J19_QuitGoesBackToTheMenu ()
	{
		ToPlay ();
		GameOverMenu ();
		// Down to Share, back to rest at -7.5, then down again to Quit; fire confirms it, and the
		// player returns to the menu scene.
		Run ("touch Joy_Head", "drag -7", "drag -7.5", "drag -7", "release", "touch FireButton", "release", "wait 0.5");
		Assert.Equal ("RetroInvaders_Menu", Engine.scene);
	}
}
