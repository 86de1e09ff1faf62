/*
 * Keeps the running score and the best score saved in PlayerPrefs, and shows each as a label, a
 * newline and six zero-padded digits. Start clears the score and display and reloads the best
 * score; resetScore reuses it. The score grows only through updateScoreDisplay, and it is saved as
 * the best only when setBestScore is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreManager : MonoBehaviour {

	private int currentGameScore;
	private int maxGameScore;
	public Text scoreDisplay;
	public Text bestDisplay;
	
	// Use this for initialization
	void Start () {
		// The cap is the largest six-digit value, so the score display stays six digits wide.
		maxGameScore = 999999;
		currentGameScore = 0;
		scoreDisplay.text = "SCORE\n000000";
		
		retrieveBestScore();
	}
	
	public void resetScore(){
		Start();
	}
	
	// Add points for the destroyed alien type and refresh the display
	public void updateScoreDisplay (string alienType) {
		// update each alien as they die
		switch(alienType){
			case "AlienType1":
				currentGameScore+=10;
			break;
			case "AlienType2":
				currentGameScore+=20;
			break;
			case "AlienType3":
				currentGameScore+=30;
			break;
		case "UFO_Type":
				currentGameScore+=100;
			break;
		// Unknown tags add nothing, but the display is still rebuilt.
		default:
			break;
		}
		
		// ensure score hits cap
		if (currentGameScore >= maxGameScore) currentGameScore = maxGameScore;
		
		// build score display: max 6 with 0 padding
		string cGScoreToString = currentGameScore.ToString();
		
		int scoreLength = cGScoreToString.Length;
		// Example: a score of 120 has length 3, so three zeros are added, giving "SCORE\n000120".
		int scorePadding = 6 - scoreLength;
		
		string cGPad = "";
		for (int i = 0; i < scorePadding; i++){
			cGPad += "0";
		}
		
		cGPad += cGScoreToString;
		string updatedScoreText = "SCORE" + "\n" + cGPad;
		
		// update the scorebox on UI
		scoreDisplay.text = updatedScoreText;
	}

	public void setBestScore(){

		Debug.Log ("setBestScore");
		// GetInt returns 0 when no best score is stored, so the first positive score gets saved.
		int cBestScore = PlayerPrefs.GetInt("BestScore");

		if(currentGameScore > cBestScore){
			PlayerPrefs.SetInt("BestScore", currentGameScore);
			PlayerPrefs.Save();
		}
	}

	public void retrieveBestScore(){
		int cBestScore = PlayerPrefs.GetInt("BestScore");

		Debug.Log("retrieveBestScore: " + cBestScore);
		
		string cGScoreToString = cBestScore.ToString();
		
		int scoreLength = cGScoreToString.Length;
		int scorePadding = 6 - scoreLength;
		
		string cGPad = "";
		for (int i = 0; i < scorePadding; i++){
			cGPad += "0";
		}
		
		cGPad += cGScoreToString;
		string updatedScoreText = "BEST" + "\n" + cGPad;
		
		// update the scorebox on UI
		bestDisplay.text = updatedScoreText;
	}

	public void hideScoreDisplay(){
		scoreDisplay.enabled = false;
		bestDisplay.enabled = false;
	}
	public void showScoreDisplay(){
		scoreDisplay.enabled = true;
		bestDisplay.enabled = true;
	}
}
