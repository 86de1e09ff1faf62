/*
 * Fades each of two splash sprites in, holds it, fades it out, and then loads the menu scene.
 * InvokeRepeating drives fadeIn and fadeOut, which step opacity by a tenth. Full opacity cancels
 * the repeat and starts showAndWait, which begins fadeOut after showTime. Reaching zero either
 * switches to the second sprite or ends the sequence.
 */
using UnityEngine;
using System.Collections;

public class SplashScreen : MonoBehaviour {

	public GameObject firstSprite;
	public GameObject secondSprite;
	public float fadeInOutTime = 1.0f;
	public float showTime = 1.0f;
	private float opacityLevel = 0;
	private float opacity;
	private int frequency; // fade in/out frquency
	private bool FIRST = true;

	void Start () {

		Application.targetFrameRate = 60;
		// start fully transparent
		firstSprite.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);
		secondSprite.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);

		// divide fadeInOutTime into 10 divisions, adding 10% opacity everytime 
		frequency = 10;
		// With fadeInOutTime 1 the step is 0.1 opacity every 0.1 s, so each fade takes about ten
		// calls; the first fade starts after 0.5 s.
		opacity = 1f / frequency;
		float frequencyTime = fadeInOutTime / frequency;
		InvokeRepeating ("fadeIn", 0.5f, frequencyTime);
	}


	void fadeIn(){
		// add opacity 10% every time
		opacityLevel += opacity;
		// max is 1, dont exceed
		if (opacityLevel >= 1) {
			opacityLevel = 1f;
			CancelInvoke ();
			StartCoroutine (showAndWait ());
		}

		if (FIRST) {
			firstSprite.GetComponent<SpriteRenderer> ().color = new Color (1f, 1f, 1f, opacityLevel);
		} else {
			secondSprite.GetComponent<SpriteRenderer> ().color = new Color (1f, 1f, 1f, opacityLevel);
		}
	}


	void fadeOut(){
		opacityLevel -= opacity;
		if (opacityLevel <= 0f) {
			opacityLevel = 0f;
			CancelInvoke ();
			// The first sprite gets its final zero alpha here because FIRST is cleared next, and
			// the shared tail below then paints the second sprite.
			if (FIRST) {
				firstSprite.GetComponent<SpriteRenderer> ().color = new Color (1f, 1f, 1f, opacityLevel);
				// Change splash to Second Stage
				FIRST = false;
				float frequencyTime = fadeInOutTime / frequency;
				InvokeRepeating ("fadeIn", 0f, frequencyTime);
			} else {
				CancelInvoke ();
				Debug.Log ("Finish showing second splash");
				// Change Scenes to Menu
				Application.LoadLevel ("RetroInvaders_Menu");
			}
		} 

		if (FIRST) {
			firstSprite.GetComponent<SpriteRenderer> ().color = new Color (1f, 1f, 1f, opacityLevel);
		} else {
			secondSprite.GetComponent<SpriteRenderer> ().color = new Color (1f, 1f, 1f, opacityLevel);
		}
	}

	IEnumerator showAndWait() {
		yield return new WaitForSeconds (showTime);
		float frequencyTime = fadeInOutTime / frequency;
		InvokeRepeating ("fadeOut", 0f, frequencyTime);
	}

	// Update is called once per frame
	void Update () {}
}
