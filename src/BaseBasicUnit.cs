using UnityEngine;

public class BaseBasicUnit : MonoBehaviour {
	
	// HYBRID VARIABLES
	// sprite array
	public Sprite spriteImage_1;
	public Sprite spriteImage_2;
	public Sprite spriteImage_3;
	public Sprite originalSpriteImage;
	
	// -----
	
	// Level 4: highest
	// Level 1: destroyed
	private int baseShieldLevel = 4;
	/// <summary>
	/// Shared across all units of one shield so a single laser cannot damage neighbouring units in
	/// the same frame.
	/// </summary>
	private BaseOverall baseOverallScript;
	private Swarm swarmScript;
	
	// Use this for initialization
	void Start () {
		baseOverallScript = GetComponentInParent<BaseOverall> ();
	}
	
	// instruction to reset base to full health
	public void resetBase(){
		baseShieldLevel = 4;
		GetComponent<SpriteRenderer> ().sprite = originalSpriteImage;
		GetComponent<BoxCollider2D> ().enabled = true;
		GetComponent<SpriteRenderer> ().enabled = true;
	}
	
	// swap the respective sprites
	void changeSprite(){
		// Level 4 is the full shield, and any value outside 1 to 3 falls back to spriteImage_3; at
		// 0 the sprite is hidden right after.
		Sprite baseImage = spriteImage_3;
		switch(baseShieldLevel){
			case 1: baseImage = spriteImage_1;
				break;
			case 2: baseImage = spriteImage_2;
				break;
			case 3: baseImage = spriteImage_3;
				break;
			default: 
				break;
		}
		
		GetComponent<SpriteRenderer> ().sprite = baseImage;
	}
	
	// colliders
	void OnTriggerEnter2D (Collider2D col) 
	{
		// if basic colliders happen for the following
		if (col.gameObject.tag == "PlayerLaser" 
		    || col.gameObject.tag == "AlienLaser1"
		    || col.gameObject.tag == "AlienLaser2"
		    || col.gameObject.tag == "AlienLaser3") {
			// Check cool down status (2017-02-23)
			if (!baseOverallScript.getCoolDown ()) {
				// The cooldown is held on the shared BaseOverall, so a hit on any unit blocks all
				// units for cooldownTime.
				baseOverallScript.setCoolDown ();
				
				// turn off the laser
				col.gameObject.SetActive (false);
				
				// if it's not player laser, reset the enemy laser (2017-02-23)
				if (col.gameObject.tag != "PlayerLaser") {
					// Enemy lasers are handed back to the swarm so it schedules that laser tag to
					// fire again.
					baseOverallScript.resetEnemyLaser(col.gameObject.tag);
				}
				
				// damage base progressively
				baseShieldLevel--;
				changeSprite ();
				
				// if it's broken... bye!
				if (baseShieldLevel == 0) {
					// At level 0 the unit is gone until resetBase turns the collider and sprite
					// back on.
					GetComponent<BoxCollider2D> ().enabled = false;
					GetComponent<SpriteRenderer> ().enabled = false;
				}
			}
		}
	}
}
