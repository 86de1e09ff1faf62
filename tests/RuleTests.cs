/*
 * Checks the rules the jobs rest on: score values and their cap, and one menu step per joystick
 * push with clamping at both ends. It also covers the name keyboard, leaderboard rows past the top
 * ten and a missing score server. Further tests cover confirms ignored while requests or messages
 * are pending, the shields' hit cooldown, lives after a cleared wave and the swarm's speed
 * thresholds. Each test starts from Play's constructor state and uses the same commands and
 * helpers as the job tests.
 */
using System.Linq;
using System.Net.Http;
using UnityEngine;
using Xunit;

// The rules and branches the jobs rest on.
public class RuleTests : Play
{
	[Fact]
	public void ScoreGivesEachTypeItsPointsPadsToSixDigitsAndCaps ()
	{
		ToGame ();
		ScoreManager score = Get<ScoreManager> ("Global");
		// AlienType2 gives 20, and AlienType3 plus UFO_Type add 130 more for 150. Ten thousand
		// more UFO hits would pass six digits, so the display caps at 999999.
		score.updateScoreDisplay ("AlienType2");
		Assert.Equal ("SCORE\n000020", Label ("Score").text);
		score.updateScoreDisplay ("AlienType3");
		score.updateScoreDisplay ("UFO_Type");
		Assert.Equal ("SCORE\n000150", Label ("Score").text);
		for (int i = 0; i < 10000; i++) score.updateScoreDisplay ("UFO_Type");
		Assert.Equal ("SCORE\n999999", Label ("Score").text);
	}

	[Fact]
	public void BothMenusMoveOneStepPerPushAndClampAtTheEnds ()
	{
		// A push counts once, and the next only after the stick rests at -7.5 between them. Here
		// -9 is up and clamps at Play, -6 moves down to News, and -5 right after it adds no step.
		Run ("wait 8", "touch Joy_Head", "drag -9", "drag -7.5", "drag -6", "drag -5");
		Assert.Equal (Yellow, Label ("News").color);
		Run ("drag -7.5", "drag -6", "drag -7.5", "drag -6");
		Assert.Equal (Yellow, Label ("Website").color);
		Assert.Equal (-2f, Find ("MenuArrow").transform.position.y);
		// Three upward pushes from Website clamp at Play.
		Run ("drag -7.5", "drag -9", "drag -7.5", "drag -9", "drag -7.5", "drag -9");
		Assert.Equal (Yellow, Label ("Play").color);
		// Restarting the player returns to the splash, so ToPlay can reach the game again.
		Player.Start ("http://127.0.0.1:1");
		ToPlay ();
		GameOverMenu ();
		// The game-over menu follows the same rules, with -7 as its downward push: Share after one
		// push, Quit after two more, arrow at y -1.
		Run ("touch Joy_Head", "drag -9", "drag -7.5", "drag -7", "drag -6");
		Assert.Equal (Yellow, Label ("Share").color);
		Run ("drag -7.5", "drag -7", "drag -7.5", "drag -7");
		Assert.Equal (Yellow, Label ("Quit").color);
		Assert.Equal (Color.white, Label ("Retry").color);
		Assert.Equal (-1f, Find ("MenuArrow").transform.position.y);
	}

	[Fact]
	public void NameKeyboardReopensWhenEmptyAndCutsAtTenCharacters ()
	{
		ToPlay ();
		Invade ();
		TouchScreenKeyboard first = TouchScreenKeyboard.opened;
		// Delete on an empty name keeps "_", and enter then opens a new keyboard instead of
		// sending the name.
		Run ("delete");
		Assert.Equal ("_", Label ("Name").text);
		Run ("enter");
		Assert.NotSame (first, TouchScreenKeyboard.opened);
		Assert.Equal ("_", Label ("Name").text);
		// Of twelve typed letters, only the first ten are kept.
		Run ("type ABCDEFGHIJKL");
		Assert.Equal ("ABCDEFGHIJ", Label ("Name").text);
		Run ("delete");
		Assert.Equal ("ABCDEFGHI", Label ("Name").text);
		Assert.True (Label ("NamePrompt").enabled);
		Run ("enter");
		Assert.False (Label ("NamePrompt").enabled);
	}

	[Fact]
	public void RankPastTenAddsAYellowRowAfterTheTopTen ()
	{
		string url = WithServer ();
		using (HttpClient client = new HttpClient ()) {
			// Eleven scores from 101 to 111 fill the board before play: P11 ranks first and P2
			// tenth, pushing P1 out.
			for (int i = 1; i <= 11; i++) client.GetStringAsync (url + "/AddScore.php?name=P" + i + "&score=" + (100 + i)).Wait ();
		}
		ToPlay ();
		GameOverMenu ();
		Assert.Equal ("P11", Label ("PlayerName1").text);
		Assert.Equal ("P2", Label ("PlayerName10").text);
		Assert.DoesNotContain (Enumerable.Range (1, 10), row => Label ("PlayerName" + row).color.Equals (Color.yellow));
		// The player's 0 ranks 12th and is shown in an eleventh row in yellow, while no top-ten
		// row is yellow.
		Assert.Equal (new[] { "12th", "Al", "0" }, new[] { "Position11", "PlayerName11", "PlayerScore11" }.Select (name => Label (name).text));
		Assert.All (new[] { "Position11", "PlayerName11", "PlayerScore11" }, name => Assert.Equal (Color.yellow, Label (name).color));
	}

	[Fact]
	public void NoScoreServerShowsConnectionErrorAndGivesTheFireButtonBack ()
	{
		ToPlay ();
		// With no server, the name label shows the error, the fire button returns and no rows
		// appear.
		GameOverMenu ();
		Assert.Equal ("Connection Error", Label ("Name").text);
		Assert.True (Label ("Name").enabled);
		Assert.True (Find ("FireButton").activeSelf);
		AssertRows ();
	}

	[Fact]
	public void ConfirmIsIgnoredWhileTheLeaderboardOrAPostIsPending ()
	{
		WithServer ();
		ToPlay ();
		Invade ();
		SpaceShip ship = Get<SpaceShip> ("SpaceShip");
		// Both confirms after enter arrive while the leaderboard request is pending and are
		// ignored, so a second later the game is still over.
		Run ("type Al", "enter", "touch FireButton", "release", "touch FireButton", "release", "wait 1");
		Assert.True (ship.GAMEOVER);
		Run ("touch Joy_Head", "drag -7", "release", "touch FireButton", "release", "wait 0.5");
		Assert.True (Label ("FacebookMessage").enabled);
		// A confirm while the post message is up is ignored too; once the message hides after 2 s,
		// Retry restarts play.
		Run ("touch Joy_Head", "drag -8", "release", "touch FireButton", "release", "wait 1");
		Assert.True (ship.GAMEOVER);
		Run ("wait 1", "touch FireButton", "release", "wait 0.5");
		Assert.False (ship.GAMEOVER);
	}

	[Fact]
	public void ShieldIgnoresHitsForATenthOfASecondAndRearmsAlienLasers ()
	{
		ToPlay ();
		// The shield takes the hit on Unit1 but ignores the hit on Unit3 one frame later, until
		// 0.1 s has passed.
		Shoot (Get<BaseBasicUnit> ("Base1_Unit1"));
		Shoot (Get<BaseBasicUnit> ("Base1_Unit3"));
		Assert.Equal ("base_damage_1", Get<SpriteRenderer> ("Base1_Unit1").sprite.name);
		Assert.Equal ("base_full", Get<SpriteRenderer> ("Base1_Unit3").sprite.name);
		Run ("wait 0.1");
		Shoot (Get<BaseBasicUnit> ("Base1_Unit3"));
		Assert.Equal ("base_damage_1", Get<SpriteRenderer> ("Base1_Unit3").sprite.name);
		GameObject laser = Get<Swarm> ("Swarm").laserType2;
		for (int f = 0; f < 800 && !laser.activeSelf; f++) Engine.Step ();
		// An alien laser placed on Base1_Unit2 is disabled, damages the unit and fires again
		// within 800 frames.
		laser.transform.position = Find ("Base1_Unit2").transform.position;
		Run ("wait 0.1");
		Assert.False (laser.activeSelf);
		Assert.Equal ("base_damage_1", Get<SpriteRenderer> ("Base1_Unit2").sprite.name);
		for (int f = 0; f < 800 && !laser.activeSelf; f++) Engine.Step ();
		Assert.True (laser.activeSelf);
	}

	[Fact]
	public void ClearedWaveAtFullLivesKeepsThree ()
	{
		ToPlay ();
		// Clearing the wave while holding all three lives leaves three.
		foreach (Alien alien in Aliens ()) Shoot (alien);
		Run ("wait 2.1");
		Assert.All (new[] { "Life1", "Life2", "Life3" }, name => Assert.True (Find (name).activeSelf));
	}

	[Fact]
	public void SwarmStepsFasterAt25And15And5And1Left ()
	{
		ToPlay ();
		Swarm swarm = Get<Swarm> ("Swarm");
		// Records alienSpeed after each of 34 kills. Index 9 (25 aliens left) drops it from 1 to
		// 0.8, index 19 (15 left) to 0.4, index 29 (5 left) to 0.1 and index 33 (1 left) to 0.05.
		float[] speeds = Aliens ().Take (34).Select (alien => {
			Shoot (alien);
			return swarm.alienSpeed;
		}).ToArray ();
		Assert.Equal (new[] { 1f, 0.8f, 0.8f, 0.4f, 0.4f, 0.1f, 0.1f, 0.05f }, new[] { 8, 9, 18, 19, 28, 29, 32, 33 }.Select (kill => speeds [kill]));
	}
}
