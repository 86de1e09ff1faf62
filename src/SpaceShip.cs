/*
 * Controls the player's ship. Update moves it from keyboard axis input and from a direction set by
 * an on-screen joystick, and fires the single player laser, which FixedUpdate moves upward until
 * it nears the top of the view. An alien laser hit plays the explosion and stops the Swarm and
 * UFO. Die then resumes them after a delay, or ends the game once lives run out. GAMEOVER blocks
 * input and firing, and EXPLODE freezes movement while the explosion plays.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class SpaceShip : MonoBehaviour {

	public GameObject Laser;
	public GameObject swarmObject;
	public GameObject ufoObject;
	public GameObject liveObject;
	public GameObject globalObject;
	public GameObject base_1;
	public GameObject base_2;
	public GameObject base_3;
	public GameObject base_4;
	public Text gameOverMessage;
	public Text tryAgainMessage;
	public Text quitMessage;

	public Sprite spriteImage_1;

	public float speed = 1.0f; // movement speed;
	public float leftOffset = 0.3f;  // prevent half of spaceship cannot be seen
	public float rightOffset = 0.3f; // prevent half of spaceship cannot be seen
	public float laserSpeed = 1f;
	private float laserDistanceLimit = 2.2f;

	private float spaceShipWidth = 0; 
	private float screenWidth = 0;
	private float screenHeight = 0;

	private int Live = 0;

	public bool GAMEOVER = false;
	public bool EXPLODE = false;

	int JOYSTICK_DIRECTION = 0; // 0 default, -1 left, 1 right

	private Vector3 defaultLeftPosition;
	private Vector3 defaultRightPosition;

	private SoundManager soundManager;

	// Use this for initialization
	void Start () {
		soundManager = globalObject.GetComponent<SoundManager> ();
		Laser.SetActive (false);
		Debug.Log ("Laser Position: " + Laser.transform.position);
		spaceShipWidth = GetComponent<BoxCollider2D> ().size.x;
		Camera cam = Camera.main;
		// For an orthographic camera the visible height is twice orthographicSize and the width is
		// height times aspect; for example, size 5 at aspect 16:9 gives 10 by about 17.78 world
		// units.
		screenHeight = 2.0f * cam.orthographicSize;
		screenWidth = screenHeight * cam.aspect;
		Debug.Log ("screenHeight " + screenHeight);
		// The clamp positions keep the whole ship plus its offset inside the view; with width
		// 17.78, ship width 0.5 and offset 0.3, leftX is -8.89 + 0.25 + 0.3 = -8.34.
		var leftX = -(screenWidth / 2) + spaceShipWidth / 2 + leftOffset;
		var rightX = (screenWidth / 2) - spaceShipWidth / 2 - rightOffset;
		defaultLeftPosition = new Vector3 (leftX, transform.position.y, 0);
		defaultRightPosition = new Vector3 (rightX, transform.position.y, 0);

		Live = 3;

		GAMEOVER = false;
		EXPLODE = false;
		JOYSTICK_DIRECTION = 0;
	}

	public void joystick_Direction(int direction){
		JOYSTICK_DIRECTION = direction;
	}

	private void joyStick_movement(){
		// hit the edge
		var spaceShipRight = transform.position.x + spaceShipWidth / 2;
		var spaceShipLeft = transform.position.x - spaceShipWidth / 2;

		bool RIGHT = false;
		bool LEFT = false;

		// Reaching an edge snaps the ship to the matching clamp position and blocks further
		// movement in that direction for this frame.
		if (spaceShipLeft <= -(screenWidth / 2) + leftOffset) {
			transform.position = defaultLeftPosition;
			LEFT = true;
		}

		if (spaceShipRight >= (screenWidth / 2) - rightOffset) {
			transform.position = defaultRightPosition;
			RIGHT = true;
		}

		if (EXPLODE) {
			JOYSTICK_DIRECTION = 0;
		}

		if (JOYSTICK_DIRECTION == -1) {
			if (!LEFT) {
				transform.Translate (Vector3.left * speed * Time.deltaTime);
			}
		} else if (JOYSTICK_DIRECTION == 1) {
			if (!RIGHT) {
				transform.Translate (Vector3.right * speed * Time.deltaTime);
			}
		}
	}

	// move spaceship left or right
	void movement(){
		Vector3 spaceShipMoving = new Vector3 (Input.GetAxis ("Horizontal"), 0, 0);
		bool isMovingLeft = true;

		if (Input.GetAxis ("Horizontal") >= -1 && Input.GetAxis ("Horizontal") < 0) {
			if (transform.position == defaultLeftPosition) {
				spaceShipMoving = new Vector3 (0, 0, 0);
			}
		}

		if (Input.GetAxis ("Horizontal") <= 1 && Input.GetAxis ("Horizontal") > 0) {
			isMovingLeft = false;
			if (transform.position == defaultRightPosition) {
				spaceShipMoving = new Vector3 (0, 0, 0);
			}
		}

		if (EXPLODE) {
			spaceShipMoving = new Vector3 (0, 0, 0);
		}

		// hit the edge
		var spaceShipRight = transform.position.x + spaceShipWidth / 2;
		var spaceShipLeft = transform.position.x - spaceShipWidth / 2;

		transform.position += spaceShipMoving * speed * Time.deltaTime;

		if (isMovingLeft) {
			if (spaceShipLeft < -(screenWidth / 2) + leftOffset) {
				transform.position = defaultLeftPosition;
			}
		} else {
			if (spaceShipRight > (screenWidth / 2) - rightOffset) {
				transform.position = defaultRightPosition;
			}
		}
	}

	// laser movement
	void laserMovement(){
		// destroy laser when offset boundaries..
		if (Laser.transform.position.y >= (screenHeight / 2) - laserDistanceLimit) {
			Laser.SetActive (false);
			Laser.transform.position = new Vector3 (0, 0, 0);
		}

		// Only an active laser travels, and because FixedUpdate calls this, Time.deltaTime here is
		// the fixed step.
		if (Laser.activeSelf){
			Laser.transform.Translate (Vector3.up * laserSpeed * Time.deltaTime);
		}
	}

	// Update is called once per frame
	void Update () {
		if (GAMEOVER) {
			return;
		}
		movement ();
		joyStick_movement ();
		if (Input.GetKeyDown ("space")) {
			fireLaser ();
		}
	}

	public void fireLaser(){
		Debug.Log ("getWaveStatus: " + swarmObject.GetComponent<Swarm> ().getWaveStatus ());
		// No shot is fired while the Swarm shows its wave message, and only one player laser
		// exists, so a new shot waits until the previous one is deactivated.
		if (GAMEOVER || swarmObject.GetComponent<Swarm> ().getWaveStatus ()) {
			return;
		}
		if (!Laser.activeSelf) {
			soundManager.playPlayerShoot ();
			Laser.transform.position = transform.position; // fire position of the laser
			Laser.SetActive (true);
		}
	}

	// Cleanup and will always be called with a fixed rate
	void FixedUpdate (){
		laserMovement ();
	}

	void OnTriggerEnter2D(Collider2D col){        
		// Checking it's alien laser hit spaceship...
		if (col.gameObject.tag == "AlienLaser1" || 
			col.gameObject.tag == "AlienLaser2" || 
			col.gameObject.tag == "AlienLaser3") {

			soundManager.playExplosion();
			// Disabling the collider stops further hits from registering while the explosion
			// plays; Die turns it back on.
			GetComponent<BoxCollider2D> ().enabled = false;
			GetComponent<Animator> ().enabled = true;
			GetComponent<Animator> ().Play ("Explosion", -1, 0f);
			EXPLODE = true;

			// Live still holds the count from before this hit, so 1 means this was the last life
			// and the shorter explosion-sound wait is used before GameIsOver.
			if (Live != 1) {
				StartCoroutine (Die (GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).length));
			} else { // GAMEOVER
				// if last live, use shorter waitTime
				var waitTime = soundManager.explosionSoundLength();
				StartCoroutine (Die (waitTime));
			}

			Live--;
			col.gameObject.SetActive (false);
			// Stopping the Swarm cancels its movement and shot timers and hides all three alien
			// lasers.
			swarmObject.GetComponent<Swarm> ().stopGame ();
			ufoObject.GetComponent<UFO> ().stopGame ();
		}
	}

	// Wait some second to continue game..
	IEnumerator Die(float waitTime) {
		yield return new WaitForSeconds(waitTime);

		GetComponent<BoxCollider2D> ().enabled = true;
		GetComponent<Animator> ().enabled = false;

		// Live was already decremented in OnTriggerEnter2D, so 0 here means the last life is gone.
		if(Live != 0){ // CONTINUE GAME
			// reenable the bullets/enemies for the next round..
			swarmObject.GetComponent<Swarm> ().continueGame ();
			ufoObject.GetComponent<UFO> ().resetGame ();
			liveObject.GetComponent<LiveHolder> ().updateLives (Live);
			GetComponent<SpriteRenderer> ().sprite = spriteImage_1;
			EXPLODE = false;
		} else { // GAME OVER
			GameIsOver ();
		}
	}

	// set game to OVER
	public void GameIsOver (){
		GAMEOVER = true;
		GetComponent<Animator> ().enabled = true;
		GetComponent<Animator> ().Play ("Explosion", -1, 0f);
		globalObject.GetComponent<MenuSystem> ().showGameoverMenu ();
		ufoObject.GetComponent<UFO> ().gameover ();
		swarmObject.GetComponent<Swarm> ().gameOver ();
		Live = 0;
		liveObject.GetComponent<LiveHolder> ().updateLives (Live);
		globalObject.GetComponent<ScoreManager> ().setBestScore ();
		base_1.SetActive (false);
		base_2.SetActive (false);
		base_3.SetActive (false);
		base_4.SetActive (false);
		// The ship is hidden rather than deactivated, so resetGame can re-enable the renderer on
		// the same object.
		GetComponent<SpriteRenderer> ().enabled = false;
	}

	// increase by 1 when completing wave
	public void addLife (){
		// Lives are capped at 3; for example, after resetGame sets 3, the addLife call made by
		// Swarm.showNewWave leaves it at 3.
		if (Live < 3) {
			Live++;
			liveObject.GetComponent<LiveHolder> ().updateLives (Live);
		}
	}

	public void resetGame(){
		// Hide Menu
		GAMEOVER = false;
		EXPLODE = false;
		Live = 3;
		liveObject.GetComponent<LiveHolder> ().updateLives (Live);
		GetComponent<BoxCollider2D> ().enabled = true;
		GetComponent<Animator> ().enabled = false;
		GetComponent<SpriteRenderer> ().sprite = spriteImage_1;
		// START game
		swarmObject.GetComponent<Swarm> ().resetGame ();

		globalObject.GetComponent<MenuSystem> ().hideGameoverMenu ();
		globalObject.GetComponent<ScoreManager> ().retrieveBestScore ();
		base_1.GetComponent<BaseOverall> ().resetTotalBase ();
		base_2.GetComponent<BaseOverall> ().resetTotalBase ();
		base_3.GetComponent<BaseOverall> ().resetTotalBase ();
		base_4.GetComponent<BaseOverall> ().resetTotalBase ();
		base_1.SetActive (true);
		base_2.SetActive (true);
		base_3.SetActive (true);
		base_4.SetActive (true);
		GetComponent<SpriteRenderer> ().enabled = true;
	}

}
