/*
 * Shows the remaining lives by switching three icon objects; Life1 hides first and Life3 last.
 */
using UnityEngine;

public class LiveHolder : MonoBehaviour {
	public GameObject Life1;
	public GameObject Life2;
	public GameObject Life3;
	
	public void updateLives(int Lives){
		switch(Lives){
			case 1:
				Life1.SetActive(false);
				Life2.SetActive(false);
				Life3.SetActive(true);
				break;
			case 2:
				Life1.SetActive(false);
				Life2.SetActive(true);
				Life3.SetActive(true);
				break;
			case 3:
				Life1.SetActive(true);
				Life2.SetActive(true);
				Life3.SetActive(true);
				break;
			// Any count other than 1 to 3, including zero or negative, hides all three icons.
			default:
				Life1.SetActive(false);
				Life2.SetActive(false);
				Life3.SetActive(false);
				break;
		}
	}
}
