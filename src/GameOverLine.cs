using UnityEngine;

public class GameOverLine : MonoBehaviour {
	
	public GameObject spaceShipObject;

    // 2017.02.15
	// colliders
	void OnTriggerEnter2D (Collider2D col)
	{
		// if alien___ hit game over line
		if (col.gameObject.tag == "AlienType1" 
		    || col.gameObject.tag == "AlienType2"
		    || col.gameObject.tag == "AlienType3") {
			
			// Tell spaceShip to end game
			spaceShipObject.GetComponent<SpaceShip>().GameIsOver();
		}
	}
}
