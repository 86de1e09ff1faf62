using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Builds and moves the alien grid, times alien shots and speeds them up as aliens die and waves
/// advance.
/// </summary>
public class Swarm : MonoBehaviour {

	public GameObject alienType1;
	public GameObject alienType2;
	public GameObject alienType3;

	public GameObject UFO;
	public GameObject laserType1;
	public GameObject laserType2;
	public GameObject laserType3;
	public GameObject globalObject;
	public GameObject spaceshipObject;
	
	public float movingSpaceH = 0.1f;
	public float movingSpaceV = 0.2f;
	public float MOVEMENT_LIMIT = 0.2f; // Hard limit MAX movement of alien swarm from screen edge
	public float alienSpeed = 1f;
	public float startOffsetHeight = 0f;
	private float originalAlienSpeed;

	public float normalLaserSpeed = 5f;
	public float specialLaserSpeed = 10f;
	// OffScreen Y Distance Limit for deleting alien laser..
	private float laserDistanceLimit = -4.2f;
	/// <summary>
	/// True while the wave banner shows. The player cannot fire then.
	/// </summary>
	private bool WAVE_STATE;

	// Time Interval before starting next round
	private float waveWaitTime = 2f;
	private int currentWave = 1; // increase as the game progress 1-99

	private float swarmWidth = 0;
	private float screenWidth = 0;
	private double originalLaserMaxTime;

	private bool MOVE_RIGHT = false;
	private bool GAMESTOP = false;

	// value to dynamically determine how alien swarm is created, easily adjusted..
	public Text waveMessage;
	private int row = 5;
	private int col = 7;
	private float alienSpacingH = 0.6f;
	private float alienSpacingV = 0.6f;
	private int totalAlienCount = 0;
	private int currentAlientCount = 0;

	private List<GameObject> arrayOfAlien;
	private List<GameObject> arrayOfLaser;
	private List<GameObject> arrayOfShootPos;

	private Vector3 swarmOrigin;
	private float alienWidth = 0;

	// FOR DEBUGGING PURPOSE
	private bool SHOW_LOG = false;
	private SoundManager soundManager;

	private double alienLaserMultiplier = 1;

	private double laserMaxTime = 15; // maximum time before an alien laser is shot
	private double multiplierReducer = 0.05; // wave getting fast, minus 0.05

	// Initialize Swarm
	void Start () {

		alienLaserMultiplier = 1;

		multiplierReducer = 0.05;

		soundManager = globalObject.GetComponent<SoundManager> ();

		swarmOrigin = gameObject.transform.position;
		originalAlienSpeed = alienSpeed;

		// Base for later waves: 15 × 1 = 15 s maximum delay before an alien shot.
		originalLaserMaxTime = laserMaxTime * alienLaserMultiplier;

		if (SHOW_LOG) {
			Debug.Log ("Swarm Origin: " + gameObject.transform.position);
		}
		arrayOfAlien = new List<GameObject> ();
		arrayOfLaser = new List<GameObject> ();
		arrayOfShootPos = new List<GameObject> ();

		laserType1.SetActive (false);
		laserType2.SetActive (false);
		laserType3.SetActive (false);


		arrayOfLaser.Add (laserType1);
		arrayOfLaser.Add (laserType2);
		arrayOfLaser.Add (laserType3);

		MOVE_RIGHT = true;

		GAMESTOP = false;
		
		createSwarmOfAliens ();
		Camera cam = Camera.main;
		float screenHeight = 2.0f * cam.orthographicSize;
		screenWidth = screenHeight * cam.aspect;
		if (SHOW_LOG) {
			Debug.Log ("Screen.width: " + Screen.width);
			Debug.Log ("Camera Width: " + screenWidth);
		}
		
		WAVE_STATE = true;
		StartCoroutine (startGame (waveWaitTime));

	}

	public bool getWaveStatus(){
		return WAVE_STATE;
	}

	// Show Waving.. at start
	IEnumerator startGame(float waitTime) {
		yield return new WaitForSeconds (waitTime);
		waveMessage.enabled = false;
		WAVE_STATE = false;

		// Aliens are created hidden and only shown when the banner ends.
		foreach (GameObject tempAlien in arrayOfAlien) {
			tempAlien.GetComponent<SpriteRenderer>().enabled = true;
		}

		continueGame ();
	}

	// Show Second Wave
	IEnumerator showNewWave(float waitTime) {
		yield return new WaitForSeconds (waitTime);
		alienSpeed = originalAlienSpeed;
		// increase alienLaser Speed..
		double finalMultiplier = alienLaserMultiplier - (currentWave * multiplierReducer); // wave got faster 
		if (finalMultiplier <= 0.1) {
			finalMultiplier = 0.1; // dont get ultra fast..
		}
		laserMaxTime = originalLaserMaxTime * finalMultiplier;
		waveMessage.text = "WAVE " + currentWave;
		waveMessage.enabled = true;
		// Positions and aliens are reset before the banner, while the swarm is still hidden.
		this.UFO.GetComponent<UFO> ().resetGame ();
		gameObject.transform.position = swarmOrigin;
		foreach (GameObject tempAlien in arrayOfAlien) {
			tempAlien.GetComponent<Alien> ().liveState ();
			tempAlien.GetComponent<SpriteRenderer>().enabled = false;
		}
		MOVE_RIGHT = true;
		// The shooter list must be rebuilt because every alien was revived.
		getShootPosition ();

		currentAlientCount = totalAlienCount;

		// add a life when completing wave..
		spaceshipObject.GetComponent<SpaceShip>().addLife();
		// show Wave for few second...
		StartCoroutine (startGame (waveWaitTime));
	}

	// reset position of all alien and spaceship
	public void resetGame(){
		// Reuses showNewWave for the restart, so a restart also gives the addLife call.
		currentWave = 1;
		globalObject.GetComponent<ScoreManager> ().resetScore ();
		gameObject.transform.position = swarmOrigin;
		foreach (GameObject tempAlien in arrayOfAlien) {
			tempAlien.GetComponent<Alien> ().liveState ();
			tempAlien.GetComponent<SpriteRenderer> ().enabled = false;
		}
		gameObject.SetActive (true);
		WAVE_STATE = true;
		StartCoroutine (showNewWave (waveWaitTime));
	}

	public void stopGame(){
		UFO.GetComponent<UFO> ().stopGame ();
		// CancelInvoke stops movePattern. StopAllCoroutines drops any pending shootLaser delays.
		CancelInvoke ();
		StopAllCoroutines ();
		GAMESTOP = true;
		laserType1.SetActive (false);
		laserType2.SetActive (false);
		laserType3.SetActive (false);
	}

	public void gameOver (){
		stopGame ();
		gameObject.SetActive (false);
	}

	// continue game
	public void continueGame(){
		// hide laser..
		laserType1.SetActive (false);
		laserType2.SetActive (false);
		laserType3.SetActive (false);
		GAMESTOP = false;
		// alienSpeed is the seconds between swarm steps, so smaller means faster.
		InvokeRepeating ("movePattern", 0f, alienSpeed);
		randomTimeLaser("AlienLaser1");
		randomTimeLaser("AlienLaser2");
		randomTimeLaser("AlienLaser3");
	}

	// Random time to shoot laser..
	public void randomTimeLaser(string laserString){
		// Each laser tag gets its own random delay in [0, laserMaxTime).
		float time_max = (float)laserMaxTime;
		float time = Random.Range (0f, time_max);
		StartCoroutine (shootLaser (time, laserString));
	}

	// Shoot Laser
	IEnumerator shootLaser(float time, string laserType) {

		yield return new WaitForSeconds (time);
		GameObject laser = laserType1;
		switch (laserType) {
		case "AlienLaser2":
			laser = laserType2;
			break;
		case "AlienLaser3":
			laser = laserType3;
			break;
		}

		// Find a random position of shooting from the alien's column
		int randomPosition = Random.Range (0, arrayOfShootPos.Count);

		GameObject AlienShootPos = arrayOfShootPos [randomPosition];

		soundManager.playAlienShoot ();
		
		laser.transform.position = AlienShootPos.transform.position;
		laser.SetActive (true);

		if (SHOW_LOG) {
			Debug.Log ("Alien shootLaser");
		}
	}

	// When an alien die, recalculate swarm size?
	public void alienDied (string alienType){
		globalObject.GetComponent<ScoreManager> ().updateScoreDisplay (alienType);
		// Play Alien die sound
		soundManager.playAlienDie();
		// Speed changes apply only at exact counts, so each triggers once per wave.
		currentAlientCount--;

		speedUpPattern ();

		// Clearing the grid stops play and schedules the next wave after waveWaitTime.
		if (currentAlientCount == 0) {
			// LEVEL UP..
			currentWave++;
			stopGame ();
			WAVE_STATE = true;
			StartCoroutine (showNewWave (waveWaitTime));
		}
	}

	private void speedUpPattern (){

		// Same wave factor as showNewWave, applied to each stage's base delay.
		double finalMultiplier = alienLaserMultiplier - (currentWave * multiplierReducer);

		if (finalMultiplier <= 0.1) {
			finalMultiplier = 0.1;
		}

		// Of 35 aliens (5 × 7): at 25, 15, 5 and 1 left, steps speed up and shot delays shrink.
		if (currentAlientCount == 25) {
			alienSpeed = 0.8f;
			laserMaxTime = 10.0;
			laserMaxTime = laserMaxTime * finalMultiplier;
			// The movePattern repeat is restarted so the new interval takes effect.
			CancelInvoke ();
			InvokeRepeating ("movePattern", 0f, alienSpeed);
		} else if (currentAlientCount == 15) {
			alienSpeed = 0.4f;
			laserMaxTime = 5.0;
			laserMaxTime = laserMaxTime * finalMultiplier;
			CancelInvoke ();
			InvokeRepeating ("movePattern", 0f, alienSpeed);
		} else if (currentAlientCount == 5) {
			alienSpeed = 0.1f;
			laserMaxTime = 2.0;
			laserMaxTime = laserMaxTime * finalMultiplier;
			CancelInvoke ();
			InvokeRepeating ("movePattern", 0f, alienSpeed);
		} else if (currentAlientCount == 1) {
			alienSpeed = 0.05f;
			laserMaxTime = 2.0;
			laserMaxTime = laserMaxTime * finalMultiplier;
			CancelInvoke ();
			InvokeRepeating ("movePattern", 0f, alienSpeed);
		}
	}

	private void createSwarmOfAliens(){
		
		float startXPos = 0;
		// bigger width of aliens more offset will be required when backtracking 
		var backTrackOffset = 0.0f;
		// first alien start X position
		startXPos = ((col / 2) * -alienSpacingH) - backTrackOffset;
		// last X position alien
		float endXPos = (col / 2) * alienSpacingH;
		// set the size of the aliens
		alienWidth = 0;
		totalAlienCount = 0;
		for (int rowCount = 0; rowCount < row; rowCount++) {
			
				// Generate alienType1 for First 2 rows
				for (int colCount = 0; colCount < col; colCount++) {
					
					GameObject tempAlienObject;
					// Rows 0–1 are type 1, rows 2–3 type 2, row 4 type 3. Row 0 sits lowest.
					if (rowCount < 2) {
						tempAlienObject = alienType1;
					} else if (rowCount < 4) {
						tempAlienObject = alienType2;
					} else {
						tempAlienObject = alienType3;
					}

					var xPos = startXPos + (colCount * alienSpacingH);
					
					GameObject alienInstant = Instantiate (tempAlienObject, new Vector3 (xPos, rowCount * alienSpacingV + startOffsetHeight, 0), Quaternion.identity) as GameObject;
					// This alien is a children of the Swarm..
					alienInstant.transform.parent = gameObject.transform;
					alienInstant.GetComponent<SpriteRenderer>().enabled = false;
					alienInstant.GetComponent<Alien> ().setColumnRow (colCount, rowCount);

					// keep track of all aliens
					arrayOfAlien.Add (alienInstant);

					totalAlienCount++;
					// size of alien
					alienWidth = alienInstant.GetComponent<BoxCollider2D> ().size.x;
				}
		}
		currentAlientCount = totalAlienCount;
		if (SHOW_LOG) {
			Debug.Log ("Swarm");
			Debug.Log ("startXPos: " + startXPos + " endXPos: " + endXPos + " alienWidth: " + alienWidth);
		}
		// With the default grid: 1.8 + 1.8 = 3.6.
		swarmWidth = -startXPos + endXPos;
		if (SHOW_LOG) {
			Debug.Log ("current Position: " + transform.position.x + " swarmWidth: " + swarmWidth);
		}
		getShootPosition ();
	}

	// Get Shooting Position of alien from columns, the alien at last bottom will get to be the position..
	public void getShootPosition(){
		// Each pass rebuilds the list in column order, so index 0 is the leftmost living column
		// and the last is the rightmost.
		arrayOfShootPos.Clear ();
		if (SHOW_LOG) {
			Debug.Log ("Total Column Count: " + col);
			Debug.Log ("getShootPosition Count: " + arrayOfAlien.Count);
		}
		for (int colCount = 0; colCount < col; colCount++) {
			Debug.Log ("findCol: " + colCount);
			// Aliens were added row 0 first, so the first living match is the bottom one of that
			// column.
			foreach (GameObject alienGameObject in arrayOfAlien) {
				Alien alienObject = alienGameObject.GetComponent<Alien> ();
				if (!alienObject.DESTROYED) {
					Debug.Log ("Active ");
					Debug.Log ("getShootPosition ACTIVE: (" + alienObject.getColumn() + "," + alienObject.getRow() + ")");
					if (alienObject.getColumn () == colCount) {
							Debug.Log ("getShootPosition insert: (" + alienObject.getColumn() + "," + alienObject.getRow() + ")");
							arrayOfShootPos.Add (alienGameObject);
							break;
					}
				} 
			}
		}
		if (SHOW_LOG) {
			Debug.Log ("getShootPosition");
			Debug.Log ("getShootPosition Count: " + arrayOfShootPos.Count);
		}
	}

	// Recalculate Swarm Size
	private void recalculateSwarmSize(){
		// update Column width in swarmWidth
		if (arrayOfShootPos.Count > 1) {
			GameObject firstColAlien = arrayOfShootPos [0];
			GameObject lastColAlien = arrayOfShootPos [arrayOfShootPos.Count - 1];
			float first = firstColAlien.transform.position.x; // left
			float last = lastColAlien.transform.position.x; // right
			swarmWidth = (last - first) + alienWidth;
		} else if (arrayOfShootPos.Count == 1) {
			swarmWidth = alienWidth;
		}
	} 

	private void animateAlien(){
		// Play sound
		soundManager.playAlienMove ();
		foreach (GameObject alienGameObject in arrayOfAlien) {
			Alien alienObject = alienGameObject.GetComponent<Alien> ();
			alienObject.flipAnimation ();
		}
	}

	// move alien swarm around
	void movePattern(){

		animateAlien ();

		float distanceH; // walking distance
		float swarmPosition = 0;
		float distanceV = 0;
		// Dynamic size
		float offsetFromSwarmCenter = 0;
		float centerOfSwarm = 0;


		// Recalculate Swarm Size, make it looks like its breath..
		if (arrayOfShootPos.Count > 1) {
			GameObject firstColAlien = arrayOfShootPos [0];
			GameObject lastColAlien = arrayOfShootPos [arrayOfShootPos.Count - 1];
			float first = firstColAlien.transform.position.x; // left
			float last = lastColAlien.transform.position.x; // right
			offsetFromSwarmCenter = first - gameObject.transform.position.x;
			if (SHOW_LOG) {
				Debug.Log ("offsetFromSwarm Center of Swarm: " + offsetFromSwarmCenter);
			}
			swarmWidth = last - first;
			centerOfSwarm = offsetFromSwarmCenter + gameObject.transform.position.x + (swarmWidth / 2);
		} else if (arrayOfShootPos.Count == 1) {
			GameObject firstColAlien = arrayOfShootPos [0];
			float temp = firstColAlien.transform.position.x; // left
			float tempOffset = temp - gameObject.transform.position.x;
			swarmWidth = alienWidth;
			centerOfSwarm = tempOffset + gameObject.transform.position.x + (swarmWidth / 2);
		}
			if (SHOW_LOG) {
			Debug.Log ("ACTUAL Center of Swarm: " + gameObject.transform.position.x);
			Debug.Log ("Center of Swarm: " + centerOfSwarm);
		}
		// moving Left or right
		if (MOVE_RIGHT) {
			distanceH = movingSpaceH;
			// alien swarm right most position.
			swarmPosition = centerOfSwarm + swarmWidth / 2;
			// left and right limit
			float screenLimit = (screenWidth / 2) - MOVEMENT_LIMIT;

			if (SHOW_LOG) {
				Debug.Log ("RIGHT screenLimit: " + screenLimit + " swarmPosition: " + swarmPosition);
			}
			// Reaching the limit flips direction. This step then moves down instead of sideways.
			if (swarmPosition >= screenLimit) {
				
				MOVE_RIGHT = false;
				distanceV = -movingSpaceV;
				
			}
		} else {
			distanceH = -movingSpaceH;
			// alien swarm left most position
			swarmPosition = centerOfSwarm - swarmWidth / 2;
			// left and right limit
			float screenLimit = -(screenWidth / 2) + MOVEMENT_LIMIT;

			if (SHOW_LOG){
				Debug.Log ("LEFT screenLimit: " + screenLimit + " swarmPosition: " + swarmPosition);
			}	
			if (swarmPosition <= screenLimit) {
				MOVE_RIGHT = true;
				distanceV = -movingSpaceV;
			}

		}

		// A step is either horizontal or a drop, never both.
		if (distanceV == 0) {
			transform.Translate (distanceH, 0, 0);
		} else {
			transform.Translate (0, distanceV, 0);
		}
	}

	// Move Alien Laser..
	private void laserMovement(){
		if (GAMESTOP) {
			return;
		}
		foreach (GameObject lasers in arrayOfLaser) {
			// Y axis
			var laserSpeed = normalLaserSpeed;
			// Lasers tagged AlienLaser1 fall at the faster speed.
			if (lasers.tag == "AlienLaser1") {
				laserSpeed = specialLaserSpeed;
			}
			if (lasers.activeSelf){
				lasers.transform.Translate (Vector3.down * laserSpeed * Time.deltaTime);

				// BOUNDARIES of Laser y axis...
				if (lasers.transform.position.y <= laserDistanceLimit) {
					lasers.SetActive (false);
					lasers.transform.position = new Vector3 (0, 0, 0);
					randomTimeLaser (lasers.tag);
				}
			}
		}
	}

	// called every frame
	void Update () {}
	// Cleanup and will always be called with a fixed rate
	void FixedUpdate (){
		laserMovement ();
	}

}
