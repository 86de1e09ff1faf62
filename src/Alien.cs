using UnityEngine;
using System.Collections;

public class Alien : MonoBehaviour 
{
	
	// HYBRID VARIABLES
	// sprite array
	public Sprite spriteImage_1;
	public Sprite spriteImage_2;
	
	// -----
	
	/// PRIVATE VARIABLES
	private int column;					// column number in swarm
	private int row;						// row number in swarm
	private bool FLIP;
	
	// DEATH STATUS (2017-02-15)
	public bool DESTROYED;
	
	// SWARM SCRIPT (2017-02-16)
	private Swarm swarmScript;
	
	
	/// COMMON FUNCTIONS
	public void setColumnRow (int c, int r)
	{
		column = c;
		row = r;
	}
	
	public int getColumn ()
	{
		return column;
	}
	
	public int getRow ()
	{
		return row;
	}
	
	public void flipAnimation()
	{
		if (DESTROYED){
			return;
		}
		
		// FLIP alternates the two frames each call; liveState resets it to false so a revived
		// alien starts from spriteImage_2 on the next flip.
		if (FLIP) {
			GetComponent<SpriteRenderer> ().sprite = spriteImage_1;
		} else {
			GetComponent<SpriteRenderer> ().sprite = spriteImage_2;
		}
		
		FLIP = !FLIP;
	}
	

	/// COMMON EVENT FUNCTIONS
	/// Code executed when the object meets and event (i.e. is hit by another object)
	
	// colliders
	void OnTriggerEnter2D (Collider2D col)
	{
		// if a player's laser hit it...
		if (col.gameObject.tag == "PlayerLaser") {
			
			// Action (2017-02-16)
			dieState();
			
			// turn off the laser
			col.gameObject.SetActive(false);
			
			// Run alienDied (2017-02-16)
			// Get parent game object
			swarmScript = GetComponentInParent<Swarm>();
			// Tell the swarm first so the score and remaining count are updated before it picks
			// the next shooter.
			swarmScript.alienDied(this.gameObject.tag);
			swarmScript.getShootPosition();
			
			// The coroutine waits for one play of the explosion clip, then hides the sprite; the
			// object stays active so liveState can bring it back.
			StartCoroutine(DieAndDisappear());
		}
	}
	
	// 2017-02-15
	/// den start
	void dieState(){
		DESTROYED = true;
		
		// Disabling the collider at once stops a second laser from counting this alien twice while
		// the explosion plays.
		GetComponent<BoxCollider2D>().enabled = false;
		GetComponent<Animator>().enabled = true;
		GetComponent<Animator>().Play("Explosion", -1, 0f);
	}
	
	// den end
	public void liveState(){
		// Restores the state dieState changed: collider on, first frame shown, Animator off so
		// flipAnimation controls the sprite again.
		FLIP = false;
		DESTROYED = false;
		
		GetComponent<BoxCollider2D>().enabled = true;
		GetComponent<SpriteRenderer>().sprite = spriteImage_1;
		GetComponent<Animator>().enabled = false;
		
	}
	// 2017-02-15
	IEnumerator DieAndDisappear(){
		// The Animator enters the Explosion state started in dieState on its next update, so wait a
		// frame before reading the length of the state playing on layer 0.
		yield return null;
		yield return new WaitForSeconds(GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length);
		GetComponent<SpriteRenderer>().enabled = false;
	}

    void OnTriggerExit2D (Collider2D col) 
	{
	}
	
}
