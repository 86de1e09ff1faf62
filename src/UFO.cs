using System.Collections;
using UnityEngine;


/// <summary>
/// The saucer waits a random delay off screen, crosses, then waits again and returns from the side
/// it left by.
/// </summary>
public class UFO : MonoBehaviour
{
	public GameObject scoreManagerObject;
	
	private SoundManager soundManager;
	
	public float minimumAppearTime = 15f;
	// max time to appear between UFOs flying
	public float maximumAppearTime = 60f;
	
	private float horizontalSpeed;
	public float speed = 2f;
	
	private Vector3 defaultStartPosition;
	/// <summary>
	/// Parking spot at x = ±10, past the screen edge (near x = 8.9) for the camera in use, so the
	/// saucer starts and stops out of view.
	/// </summary>
	private float distanceLimit = 10f;
	
	private float screenWidth;
	
	private bool moveRight = true;
	
	/// <summary>
	/// Keeps the stop-sound call to once per crossing; cleared when the saucer reaches its limit.
	/// </summary>
	private bool UFO_SOUND_STOP;
	void Start ()
	{
		UFO_SOUND_STOP = false;
		
		
		// the first UFO always moves right
        moveRight = true;
 
		// screen width in Camera world coordinates
		Camera camera = Camera.main;
		// With orthographic size 5 and a 16:9 aspect, height is 10 and width about 17.8, so the
		// edge sits near x = 8.9.
		float height = 2f * camera.orthographicSize;
		screenWidth = height * camera.aspect;
		
		soundManager = scoreManagerObject.GetComponent<SoundManager>();
		defaultStartPosition = new Vector3(-distanceLimit,3,0f);
		transform.position = defaultStartPosition;
		
		// random times the object to move
		float randomTime = Random.Range(minimumAppearTime, maximumAppearTime);
		 
		// coroutine 

		StartCoroutine(moveUFO(randomTime));
	}
	
	public void stopGame()
	{
		soundManager.stopUFOInstant();
		StopAllCoroutines();
		horizontalSpeed = 0f;
	}
	
	public void resetGame()
	{
		// Calling Start again re-homes the saucer, sets it moving right and schedules a new
		// delayed pass.
		Start();
	}
	
	public void gameover()
	{
		transform.position = defaultStartPosition;
		StopAllCoroutines();
		horizontalSpeed = 0f;
	}
	
 
	/// <summary>
	/// Sets the speed sign from moveRight only after the delay, so the saucer sits still until
	/// then.
	/// </summary>
	IEnumerator moveUFO(float time)
	{
		// wait between 15-60 seconds to move another UFO
		yield return new WaitForSeconds(time);
		 
		// if moveRight = true, UFO move right
		if (moveRight)
		{
			horizontalSpeed = speed;
			
		}
		// else UFO move left
		else
		{
			horizontalSpeed = -speed;
		}
		
		Debug.Log("moveUFO-horizontalSpeed: "+horizontalSpeed +" moveRight: "+moveRight);
		
		soundManager.playUFO();
		 
	}
	
	
	void checkUFO_Movement()
	{
		if (moveRight)
		{
			if (transform.position.x > screenWidth / 2 && !UFO_SOUND_STOP)
			{
				soundManager.stopUFO();
				UFO_SOUND_STOP = true;
			}
			
			// Reaching the far limit flips direction and schedules the next pass from this side.
			if (transform.position.x > distanceLimit)
			{
				horizontalSpeed = 0f;
				
				// move UFO to the left 
				moveRight = false;
				 
				// random time to move another UFO
				float randomTime = Random.Range(minimumAppearTime, maximumAppearTime);
	 
				// coroutine 
				StartCoroutine(moveUFO(randomTime));
				
				UFO_SOUND_STOP = false;
			}
		}
		else
		{
			if (transform.position.x < -(screenWidth / 2) && !UFO_SOUND_STOP)
			{
				soundManager.stopUFO();
				UFO_SOUND_STOP = true;
			}
			
			if (transform.position.x < -distanceLimit)
			{
				horizontalSpeed = 0f;
				// move UFO to the right
				moveRight = true;
				 
				// random time to move another UFO
				float randomTime = Random.Range(minimumAppearTime, maximumAppearTime);
	 
				// coroutine started
				StartCoroutine(moveUFO(randomTime));
				
				UFO_SOUND_STOP = false;
			}
		}
		
	}
	
	void OnTriggerEnter2D(Collider2D col)
	{
		if (col.gameObject.tag == "PlayerLaser")
		{
			col.gameObject.SetActive(false);
		
		horizontalSpeed = 0f;
		
		// Disabling the collider stops further laser hits from scoring again during the explosion.
		GetComponent<BoxCollider2D>().enabled = false;
		
		GetComponent<Animator>().SetBool("isExplode",true);
		
		scoreManagerObject.GetComponent<ScoreManager>().updateScoreDisplay(gameObject.tag);
		
		soundManager.destroyUFO();
		
		StartCoroutine(this.Die());
		}
	}
	
	IEnumerator Die ()
	{
		// Waits a frame for the Animator to take isExplode, then for the length of the current
		// animation state before the saucer is reset.
		yield return null;
		yield return new WaitForSeconds(GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length);
		
		GetComponent<BoxCollider2D>().enabled = true;
		
		GetComponent<Animator>().SetBool("isExplode",false);
		
		// Always restarts from the left parking spot, heading right.
		transform.position = defaultStartPosition;
		moveRight = true;
		
		float randomTime = Random.Range(minimumAppearTime, maximumAppearTime);

		// coroutine starts again
		StartCoroutine(moveUFO(randomTime));
	}
	
	
	// Update is called once per frame
	void Update ()
	{
		
		
		// moves UFO horizontally, units per second
		
		transform.Translate(horizontalSpeed * Time.deltaTime, 0f, 0f);
		
		checkUFO_Movement();
	}

}
