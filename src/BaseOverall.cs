using UnityEngine;
using System.Collections;

public class BaseOverall : MonoBehaviour {
	private bool COOLDOWN;
	private float cooldownTime = 0.1f;
	public GameObject swarmObject;
	
	// Use this for initialization
	void Start () {
		COOLDOWN = false;
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	// instruction to reset total base
	public void resetTotalBase(){
		// Only reaches units under this object; each one goes back to level 4 with its original
		// sprite.
		BaseBasicUnit[] baseUnits = GetComponentsInChildren<BaseBasicUnit> ();
		
		foreach (BaseBasicUnit b in baseUnits){
			b.resetBase();
		}
	}
	
	public void resetEnemyLaser(string laserTag){
		swarmObject.GetComponent<Swarm> ().randomTimeLaser (laserTag);
	}
	
	// 2017-02-23
	// cooldown processes
	public bool getCoolDown(){
		return COOLDOWN;
	}
	
	/// <summary>
	/// Sets the flag and clears it cooldownTime (0.1 s) later; while it is set, hits on units of
	/// this shield are ignored.
	/// </summary>
	public void setCoolDown(){
		COOLDOWN = true;
		StartCoroutine (ResetCoolDown ());
	}
	
	IEnumerator ResetCoolDown(){
		yield return new WaitForSeconds (cooldownTime);
		COOLDOWN = false;
	}
}
