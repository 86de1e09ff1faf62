using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using Facebook.Unity;

public class MenuSystem : MonoBehaviour
{
	// 2016-02-25: Main Menu UI
	public Text mainMenu_PlayMessage;
	public Text mainMenu_NewsMessage;
	public Text mainMenu_WebsiteMessage;
	
	// 2016-03-06
	public Text facebookMessage;
	
	// 2016-02-25: Game Menu UI
	public Text gameOverMessage;
	public Text retryMessage;
	public Text shareMessage;
	public Text quitMessage;
	
	// HYBRID VARIABLES
	public GameObject spaceshipObject;
	
	// name prompt
	public Text nameMessage;
	public Text name;
	
	// highscore
	public List<Text> textArray;  // array of highscore texts
	
	private int gameOverMenuOption;
	private int mainMenuOption;
	private bool NEUTRAL_JOYSTICK;  //Joytick neutral?

	public GameObject menuArrowObject;

	// Sound object
	SoundManager soundManager;

	// Keyboard
	int MaxNameLength = 10;
	TouchScreenKeyboard keyboard;
	bool promptName;
	bool initial;

	// Highscore
	int highscore;
	string username;
	int rank;
	// Score server address (inspector setting)
	public string scoreServerURL = "http://203.0.113.10";

	// Facebook
	bool POSTING_FACEBOOK;
	bool RETRIEVE_LEADERBOARD;
	byte[] screenshot;
	
	void Awake() {
		if (!FB.IsInitialized) {
			// Initialize the Facebook SDK
			FB.Init(null, null, null);
		} else {
			// Already initialized, signal an app activation App Event
			FB.ActivateApp();
		}
	}

	void Start ()
	{
		// Get soundManager
		soundManager = GetComponent<SoundManager> ();

		// initial settings
		hideGameoverMenu ();
		
		// 2016-02-25
		// Facebook message
		if (facebookMessage) {
			facebookMessage.enabled = false;
		}

		gameOverMenuOption = 1;  // 1, 2, 3
		mainMenuOption = 1;  // 1, 2, 3
		NEUTRAL_JOYSTICK = true;
		
		// assign the menu settings
		/// MAIN MENU
		if (mainMenu_PlayMessage) {
			mainMenu_PlayMessage.color = new Color (1.0f, 0.99f, 0.01f);  // Yellow
		}
		/// GAME MENU
		if (retryMessage) {
			retryMessage.color = new Color (1.0f, 0.99f, 0.01f);  // Yellow
		}
	}

	void Update() {
		
		// Prompt
		if (promptName) {

			// The keyboard text is seeded with "_" as a placeholder. The first typed character
			// makes the length 2, so the placeholder is removed, and initial marks that a real
			// character now exists.
			if (!initial && keyboard.text.Length == 2) {
				initial = true;
				string keyboardText = keyboard.text.Remove (0, 1);
				keyboard.text = keyboardText;
			}
			
			// An empty field puts the placeholder back and clears initial, so a later done cannot
			// submit an empty name.
			if (keyboard.text.Length < 1) {
				keyboard.text = "_";
				initial = false;
			}
			
			if (keyboard.text.Length > MaxNameLength) {
				string forName = keyboard.text.Substring (0, MaxNameLength);
				keyboard.text = forName;
			}
			
			// Done with a real name submits the score; done with only the placeholder opens the
			// keyboard again.
			if (initial && keyboard.done) {
				
				username = keyboard.text;
				
				promptName = false;
				
				// Hide
				name.enabled = false;
				nameMessage.enabled = false;

				// Set highscore
				SetHighscore();
				
			} else if (keyboard.done) {
				NameEnter ();
			}
			
			nameMessage.text = keyboard.text;
		}
	}
	
	// HYBRID SUBROUTINES
	// menu selection (2016-02-26)
	// main menu
	public void mainMenuSelect(bool ADD)
	{
		// If neutral...
		if (NEUTRAL_JOYSTICK) {
			// assuming joystick has been moved, toggle neutral control status
			NEUTRAL_JOYSTICK = false;
			
			/// Increase or decrease the option as specified.
			if (ADD) {
				// Options are clamped to 1..3 with no wraparound.
				if (mainMenuOption != 3) mainMenuOption++;
			} else {
				if (mainMenuOption != 1)  mainMenuOption--;
			}
			
			// Position the arrow at the option
			Vector3 arrowPosition = mainMenu_PlayMessage.transform.position;
			
			// reset all to white
			mainMenu_PlayMessage.color = Color.white;
			mainMenu_NewsMessage.color = Color.white;
			mainMenu_WebsiteMessage.color = Color.white;
			
			switch (mainMenuOption){
				
				case 1:  // 1st option
					// Set to yellow... and assign the position to the arrowPosition
					mainMenu_PlayMessage.color = new Color (1.0f, 0.99f, 0.01f);  // Yellow
					arrowPosition = mainMenu_PlayMessage.transform.position;
				break;
				
				case 2:  // 2nd option
					// Set to yellow... and assign the position to the arrowPosition
					mainMenu_NewsMessage.color = new Color (1.0f, 0.99f, 0.01f);  // Yellow
					arrowPosition = mainMenu_NewsMessage.transform.position;
				break;
				
				case 3:  // 3rd option
					// Set to yellow... and assign the position to the arrowPosition
					mainMenu_WebsiteMessage.color = new Color (1.0f, 0.99f, 0.01f);  // Yellow
					arrowPosition = mainMenu_WebsiteMessage.transform.position;
				break;
				
				default:
				break;
			}
			
			// apply the new arrow position
			Vector3 menuArrowXYZ = menuArrowObject.transform.position;
			// Only the arrow's y follows the option; x and z keep their scene values.
			menuArrowObject.transform.position = new Vector3 (menuArrowXYZ.x, arrowPosition.y, menuArrowXYZ.z);
		}
	}
	
	// gameover menu
	public void gameoverMenuSelect(bool ADD)
	{
		// If neutral...
		if (NEUTRAL_JOYSTICK) {
			// assuming joystick has been moved, toggle neutral control status
			NEUTRAL_JOYSTICK = false;
			
			/// Increase or decrease the option as specified.
			if (ADD) {
				if (gameOverMenuOption != 3) gameOverMenuOption++;
			} else {
				if (gameOverMenuOption != 1)  gameOverMenuOption--;
			}
			
			// Position the arrow at the option
			Vector3 arrowPosition = retryMessage.transform.position;
			
			// reset all to white
			retryMessage.color = Color.white;
			shareMessage.color = Color.white;
			quitMessage.color = Color.white;
			
			switch (gameOverMenuOption){
				
				case 1:  // 1st option
					// Set to yellow... and assign the position to the arrowPosition
					retryMessage.color = new Color (1.0f, 0.99f, 0.01f);  // Yellow
					arrowPosition = retryMessage.transform.position;
				break;
				
				case 2:  // 2nd option
					// Set to yellow... and assign the position to the arrowPosition
					shareMessage.color = new Color (1.0f, 0.99f, 0.01f);  // Yellow
					arrowPosition = shareMessage.transform.position;
				break;
				
				case 3:  // 3rd option
					// Set to yellow... and assign the position to the arrowPosition
					quitMessage.color = new Color (1.0f, 0.99f, 0.01f);  // Yellow
					arrowPosition = quitMessage.transform.position;
				break;
				
				default:
				break;
			}
			
			// apply the new arrow position
			Vector3 menuArrowXYZ = menuArrowObject.transform.position;
			menuArrowObject.transform.position = new Vector3 (menuArrowXYZ.x, arrowPosition.y, menuArrowXYZ.z);
		}
	}

	// hybrid: confirm main menu selection... and do stuff
	public void mainMenuConfirm()
	{
		soundManager.playMenu ();
		
		float audioplaytime = soundManager.menuSoundLength ();
		StartCoroutine (confirmTheMenu (audioplaytime));
	}
	
	IEnumerator confirmTheMenu(float wait){
		yield return new WaitForSeconds(wait);
		
		Debug.Log ("confirmTheMenu: " + mainMenuOption);
		// Runs after the menu sound has finished, so the scene load or page open does not cut the
		// sound off.
		switch (mainMenuOption){
			
			case 1:  // 1st option
				// Go to the game scene
				Application.LoadLevel("SpaceInvaders");
			break;
			
			case 2:  // 2nd option
				// Open the social page
				Application.OpenURL("https://www.facebook.com/ExampleEatery/");
			break;
			
			case 3:  // 3rd option
				// Open the event page
				Application.OpenURL("http://eatery.example/the-50-cents-fest");
			break;
			
		}
	}
	
	// Neutralise
	public void joystickAtNeutral()
	{
		NEUTRAL_JOYSTICK = true;
	}
	
	// INTERNAL SUBROUTINES
	// hybrid code... show end session UI
	public void showGameoverMenu()
	{
		// Alter the position of the arrow (2016-02-26)
		Vector3 arrowPosition = retryMessage.transform.position;
		Vector3 menuArrowXYZ = menuArrowObject.transform.position;
		menuArrowObject.transform.position = new Vector3 (menuArrowXYZ.x, arrowPosition.y, menuArrowXYZ.z);
		
		// turn on these
		gameOverMessage.enabled = true;
		retryMessage.enabled = true;
		shareMessage.enabled = true;
		quitMessage.enabled = true;
		
		menuArrowObject.SetActive (true);
		
		GetComponent<TouchControl>().fireButtonObject.SetActive(false);

		// Hide the score
		GetComponent<ScoreManager>().hideScoreDisplay();
		
		// Prompt name
		name.enabled = true;
		nameMessage.enabled = true;
		
		// Get highscore
		highscore = int.Parse (GetComponent<ScoreManager> ().scoreDisplay.text.Remove (0, 6));
		// Opening the name prompt starts the leaderboard flow: name, then score post, rank, and
		// top scores.
		NameEnter ();
	}

	// internal
	public void hideGameoverMenu()
	{
		if (gameOverMessage) {
			// turn off the text message
			// Move: 2016-02-26
			gameOverMessage.enabled = false;
			retryMessage.enabled = false;
			shareMessage.enabled = false;
			quitMessage.enabled = false;
			
			// hide cursor
			menuArrowObject.SetActive (false);

			// Hide name message
			name.enabled = false;
			nameMessage.text = string.Empty;
			nameMessage.enabled = false;
			
			// Show the score
			GetComponent<ScoreManager>().showScoreDisplay();

			// Hide highscore
			HideHighscore ();
		}
	}
	
	// select gameover option... depending on the Main Game logic
	public void gameOverSelect(int choice)
	{
		// Alter the position of the arrow (2016-02-26)
		Vector3 arrowPosition = retryMessage.transform.position;
		Vector3 menuArrowXYZ = menuArrowObject.transform.position;
		
		// reset all to white
		retryMessage.color = Color.white;
		shareMessage.color = Color.white;
		quitMessage.color = Color.white;
		
		switch(choice){
			
			// Unlike gameoverMenuSelect, this sets the option directly; any value outside 1..3
			// leaves every option white.
			case 1:  // Retry selected
				menuArrowObject.transform.position = new Vector3 (menuArrowXYZ.x, arrowPosition.y, menuArrowXYZ.z);
				retryMessage.color = new Color (1.0f, 0.99f, 0.01f);  // Yellow
			break;
			
			case 2:  // Share selected
				arrowPosition = shareMessage.transform.position;
				menuArrowObject.transform.position = new Vector3 (menuArrowXYZ.x, arrowPosition.y, menuArrowXYZ.z);
				shareMessage.color = new Color (1.0f, 0.99f, 0.01f);  // Yellow
			break;
			
			case 3:  // Quit
				arrowPosition = quitMessage.transform.position;
				menuArrowObject.transform.position = new Vector3 (menuArrowXYZ.x, arrowPosition.y, menuArrowXYZ.z);
				quitMessage.color = new Color (1.0f, 0.99f, 0.01f);  // Yellow
			break;
			
			default:
			break;
		}
		
		gameOverMenuOption = choice;
	}

	public void gameOverConfirm()
	{
		// Confirm is ignored while a leaderboard request or a post is pending, because both later
		// write to the same text elements.
		if (RETRIEVE_LEADERBOARD || POSTING_FACEBOOK) return; // Cannot proceed until leaderboard done retrieving

		soundManager.playMenu ();
		
		float audioplaytime = soundManager.menuSoundLength ();
		
		switch (gameOverMenuOption) {
		
		case 1:  // Option 1 at game menu confirm
			// Restart game
			StartCoroutine (ResetGame (audioplaytime));
			break;
			
		case 2:  // Option 2 at game menu confirm: share
				// Facebook
			StartCoroutine (ShareToFB (audioplaytime));
			break;
			
		case 3:  // Option 3 at game menu confirm
				// Go to title page
			StartCoroutine (LoadMenu (audioplaytime));
			break;
			
		default:
			break;
		}
	}
	
	IEnumerator ResetGame(float wait){
		yield return new WaitForSeconds(wait);
		
		spaceshipObject.GetComponent<SpaceShip>().resetGame();
	}
	
	IEnumerator ShareToFB(float wait){
		yield return new WaitForSeconds(wait);
		
		// Checked again after the wait, since Sharing may have started in the meantime.
		if (!POSTING_FACEBOOK) Sharing ();
	}
	
	IEnumerator LoadMenu(float wait){
		yield return new WaitForSeconds(wait);
		
		Application.LoadLevel("RetroInvaders_Menu");
	}

	// Get name
	void NameEnter()
	{
		promptName = true;
		
		initial = false;
		
		keyboard = TouchScreenKeyboard.Open(string.Empty, TouchScreenKeyboardType.Default);
		
		TouchScreenKeyboard.hideInput = true;
		
		// hack
		keyboard.text = "_";
	}

	// Set Highscore
	void SetHighscore()
	{
		RETRIEVE_LEADERBOARD = true;
		
		StartCoroutine(AddScore());
	}
	
	// Add Score
	IEnumerator AddScore()
	{
		Debug.Log ("adding");
		
		WWW ScorePost = new WWW(scoreServerURL + "/AddScore.php?name=" + WWW.EscapeURL(username) + "&score=" + highscore);
		
		Debug.Log ("Waiting for post");
		yield return ScorePost; 
		
		if (ScorePost.error == null)
		{
			Debug.Log ("Clear add");
			
			StartCoroutine(GrabRank());
		}
		else
		{
			Debug.Log("Error add");
			Error ();
		}
		
		// The fire button comes back as soon as the score post finishes, whether it succeeded or
		// failed.
		GetComponent<TouchControl>().fireButtonObject.SetActive(true);
	}
	
	IEnumerator GrabRank()
	{
		WWW RankGrabAttempt = new WWW(scoreServerURL + "/GetRank.php?name=" + WWW.EscapeURL(username));
		
		Debug.Log ("Waiting for grab");
		yield return RankGrabAttempt;
		
		if (RankGrabAttempt.error == null)
		{
			Debug.Log ("Clear grab");
			
			// The response text must be a whole number; anything else makes int.Parse throw, and
			// RETRIEVE_LEADERBOARD is then never cleared.
			rank = int.Parse(RankGrabAttempt.text);
			
			StartCoroutine(GetTopScores());
		}
		else
		{
			Debug.Log ("Error grab");
			Error ();
		}
	}
	
	IEnumerator GetTopScores()
	{
		WWW GetScoresAttempt = new WWW(scoreServerURL + "/TopScores.php?");
		
		yield return GetScoresAttempt;
		
		if (GetScoresAttempt.error != null)
		{
			Error ();
		}
		else
		{
			// Split the returned text into its entries
			string[] scorelistData = GetScoresAttempt.text.Split(new string[] { "\n", "\t" }, System.StringSplitOptions.RemoveEmptyEntries);
			
			// The entries are split into two, with the first part being the names of the players, and the second as the scores.
			string[] playerNames = new string[Mathf.FloorToInt((scorelistData.Length)/2)];
			string[] playerScores = new string[playerNames.Length];
			
			// Then the seperate names and scores are returned
			for (int i = 0; i < scorelistData.Length; i++)
			{
				if (i % 2 == 0) // Checking if is the name
					playerNames[Mathf.FloorToInt((i)/2)] = scorelistData[i];
				else // If not, then it is the score
					playerScores[Mathf.FloorToInt((i)/2)] = scorelistData[i];
			}
			
			// Names and scores are displayed... with colour if that is if it's the player score
			
			// Player written text
			int index = 0;
			// Each row uses three texts: position, name, score. The position text is only enabled,
			// never written to. Row i goes to indices 3i..3i+2, e.g. row 2 uses 6..8.
			for(int i = 0; i < playerNames.Length; i++)
			{
				textArray[index].enabled = true;
				index++;

				textArray[index].text = playerNames[i];
				textArray[index].enabled = true;
				index++;
				
				textArray[index].text = playerScores[i];
				textArray[index].enabled = true;
				index++;
				
				// Rank is 1-based, so row i is the player's row when i + 1 equals rank.
				if (i + 1 == rank)
				{
					textArray[index-3].color = Color.yellow;
					textArray[index-2].color = Color.yellow;
					textArray[index-1].color = Color.yellow;
				}
			}
			
			// A rank beyond 10 adds an extra row after the list, e.g. "12th", name, score. This
			// needs textArray to have three more entries than the rows shown.
			if (rank > 10)
			{
				textArray[index].text = "" + rank + "th";
				textArray[index].color = Color.yellow;
				textArray[index].enabled = true;
				index++;
				
				textArray[index].text = username;
				textArray[index].color = Color.yellow;
				textArray[index].enabled = true;
				index++;
				
				textArray[index].text = "" + highscore;
				textArray[index].color = Color.yellow;
				textArray[index].enabled = true;
				index++;
			}
			
			RETRIEVE_LEADERBOARD = false;
		}
	}
	
	// Error
	void Error()
	{
		// Clears the busy flag so the game-over menu can be used again, and reuses the name text
		// to show the error.
		RETRIEVE_LEADERBOARD = false;
		
		nameMessage.enabled = true;
		nameMessage.text = "Connection Error";
	}
	
	// Hide highscore
	void HideHighscore()
	{
		if (textArray != null) {
			foreach (Text t in textArray) {
				t.color = Color.white;
				t.enabled = false;
			}
		}
	}

	void hideLeaderboardWhenFacebookConnect(){
		if(textArray != null){
			foreach (Text t in textArray) {
				t.enabled = false;
			}
		}
	}

	/// <summary>
	/// The post result stays on screen for 2 seconds, then the flags swap and the leaderboard is
	/// fetched again; GetTopScores clears RETRIEVE_LEADERBOARD.
	/// </summary>
	IEnumerator showLeaderboardWhenFacebookEnd(){
		yield return new WaitForSeconds (2);

		RETRIEVE_LEADERBOARD = true;
		POSTING_FACEBOOK = false;
		
		facebookMessage.enabled = false;
		facebookMessage.text = "Connecting to facebook";

		StartCoroutine(GetTopScores());
	}

	void APICallback(IGraphResult result)
	{
		if(result.Error != null)
		{
			Debug.Log("Problem with posting screenshot");
			facebookMessage.text = "Failed to post!";
			StartCoroutine (showLeaderboardWhenFacebookEnd ());
			Debug.Log(result.Error);
		}
		else
		{
			Debug.Log("Successfully Posted screenshot");
			facebookMessage.text = "Posted to facebook!";
			StartCoroutine (showLeaderboardWhenFacebookEnd());
		}
	}
	
	IEnumerator sharePhotoViaFB_Api()
	{
		// The frame buffer can only be read once the frame has been drawn.
		yield return new WaitForEndOfFrame();
		int width = Screen.width;
		int height = Screen.height;
		Texture2D screenShot = new Texture2D (width, height, TextureFormat.RGB24, false);
		// Reads the current frame buffer at full screen size; Apply then commits the pixels before
		// encoding.
		screenShot.ReadPixels (new Rect (0, 0, width, height), 0, 0);
		screenShot.Apply();
		
		screenshot = screenShot.EncodeToPNG();
		Destroy(screenShot);
		
		WWWForm wwwForm = new WWWForm();
		wwwForm.AddBinaryData("image", screenshot, "screenshot.png");
		
		FB.API("me/photos", HttpMethod.POST, APICallback, wwwForm);
	}

	public void Sharing()
	{
		POSTING_FACEBOOK = true;

		// POSTING_FACEBOOK blocks confirm until showLeaderboardWhenFacebookEnd or a failed login
		// clears it.
		if (FB.IsLoggedIn)		// If already logged in, just proceed to sharing
		{
			StartCoroutine(sharePhotoViaFB_Api());
			hideLeaderboardWhenFacebookConnect();

			facebookMessage.enabled = true;
		}
		else	// If not... log in with publish permission and share.
		{
			List<string> permissions = new List<string>();
			permissions.Add("publish_actions");
			FB.LogInWithPublishPermissions(permissions, OnLogIn);
		}
	}
	
	void OnLogIn(ILoginResult result)
	{
		// After login succeeds, Sharing runs again and takes the logged-in branch; if login fails,
		// the flag is released.
		if (FB.IsLoggedIn)		// Logged in: proceed to screenshot and share
		{
			Sharing ();
		}
		else
		{
			POSTING_FACEBOOK = false;
		}
	}

	void OnShare(IShareResult result)
	{
		if (result.Cancelled || !string.IsNullOrEmpty(result.Error))
		{
			Debug.Log("ShareLink Error: " + result.Error);
		}
		else if (!string.IsNullOrEmpty(result.PostId))
		{
			// Print post identifier of the shared content
			Debug.Log(result.PostId);
		}
	}

}
