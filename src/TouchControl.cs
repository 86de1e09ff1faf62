/*
 * Turns touches into ship and menu commands each frame. A touch that begins on the collider named
 * "FireButton" or "Joy_Head" claims that control by storing its finger id. While the joystick
 * finger is down, its horizontal offset from the joystick head's starting point tilts the stick
 * and selects left, right or neutral. Releasing a claimed finger resets that control. Commands go
 * to SpaceShip during play, or to MenuSystem on the game-over screen or when no ship exists.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TouchControl : MonoBehaviour 
{
	public GameObject spaceShipObject;
	
	public GameObject joyHeadObject, joyStickObject,
		fireButtonObject;
	
	private Vector3 joyStickOrigin;
	
	private bool HOLD_JOYSTICK;
	
	/// <summary>
	/// Half-width, in world units, of the band around the origin's x that counts as neutral.
	/// </summary>
	private float joystickNeutralArea = 0.4f;
	
	/// <summary>
	/// A value of -1 means no finger holds the control; real finger ids are compared against these.
	/// </summary>
	private int joystickFingerId = -1;
	private int fireFingerId = -1;
	/// <summary>
	/// Degrees of z tilt applied to the stick graphic; positive when pushed left, negative when
	/// pushed right.
	/// </summary>
	private float joyStickRotateAngle = 20f;
	private void Start()
	{
		HOLD_JOYSTICK = false;
		// The origin is read once, so moving the joystick head after Start would not move the
		// neutral band.
		joyStickOrigin = joyHeadObject.transform.position;
		Debug.Log("JoyStickOrigin: "+joyStickOrigin);
	}
	
	// Update is called once per frame
	void Update () 
	{
		//Touch to fire...
		
		foreach (Touch touch in Input.touches)
		{
			if (touch.phase == TouchPhase.Began)
			{
				//create a pointer to see if the object is touched for 2D
				Vector3 pos = Camera.main.ScreenToWorldPoint(touch.position);
				// A zero-length ray acts as a point query for whichever 2D collider lies under the
				// finger.
				RaycastHit2D hit = Physics2D.Raycast(pos, Vector2.zero);
				
				if (hit != null && hit.collider != null)
				{
					Debug.Log("Other: I'm hitting "+hit.collider.name);
					
					if (hit.collider.name == "FireButton")
					{
						fireFingerId = touch.fingerId;
						
						if (spaceShipObject != null)
						{
							if (spaceShipObject.GetComponent<SpaceShip>().GAMEOVER)
							{
								GetComponent<MenuSystem>().gameOverConfirm();
							}
							
							else
							{
								spaceShipObject.GetComponent<SpaceShip>().fireLaser();
							}
						}
						
						else
						{
							GetComponent<MenuSystem>().mainMenuConfirm();
						}
						
						
						// Alpha 0 hides the fire button while it is held; the release branch
						// restores alpha 1.
						fireButtonObject.GetComponent<SpriteRenderer>().color = new Color(1f,1f,1f,0f);

					}
					
					else if (hit.collider.name == "Joy_Head")
					{
						joystickFingerId = touch.fingerId;
						
						Debug.Log("JoyStick Head");
					}
					
				}

			}
			
			if (touch.phase == TouchPhase.Canceled || touch.phase == TouchPhase.Ended)
			{
				if (touch.fingerId == joystickFingerId)
				{
					joystickFingerId = -1;
					// Keeps the x and y rotation and zeroes only z, so the stick stands upright.
					joyStickObject.transform.eulerAngles = new Vector3(joyStickObject.transform.eulerAngles.x,joyStickObject.transform.eulerAngles.y,0f);
					
					if (spaceShipObject != null)
					{
						spaceShipObject.GetComponent<SpaceShip>().joystick_Direction(0);
					}
					
					if (spaceShipObject == null)
					{
						GetComponent<MenuSystem>().joystickAtNeutral();				
					}
				}
				if (touch.fingerId == fireFingerId)
				{
					fireFingerId = -1;
					fireButtonObject.GetComponent<SpriteRenderer>().color = new Color(1f,1f,1f,1f);
				}
			}
			
			//Touch Move	
			else
			{
				// A Began touch also reaches this branch, so a new joystick finger is read in the
				// same frame it lands.
				if (touch.fingerId == joystickFingerId)
				{
					Vector3 pos = Camera.main.ScreenToWorldPoint(touch.position);
						
					if (spaceShipObject != null)
					{
						if (spaceShipObject.GetComponent<SpaceShip>().GAMEOVER)
						{
							// With origin x = -5, a touch at x = -5.5 is below -5.4 and counts as
							// left, while x = -5.3 stays neutral.
							if (pos.x < joyStickOrigin.x - joystickNeutralArea)
							{
								joyStickObject.transform.eulerAngles = new Vector3(joyStickObject.transform.eulerAngles.x,joyStickObject.transform.eulerAngles.y,joyStickRotateAngle);
									
								GetComponent<MenuSystem>().gameoverMenuSelect(false);
							}
							
							else if (pos.x > joyStickOrigin.x + joystickNeutralArea)
							{
								joyStickObject.transform.eulerAngles = new Vector3(joyStickObject.transform.eulerAngles.x,joyStickObject.transform.eulerAngles.y,-joyStickRotateAngle);
									
								GetComponent<MenuSystem>().gameoverMenuSelect(true);
							}
							
							else
							{
								joyStickObject.transform.eulerAngles = new Vector3(joyStickObject.transform.eulerAngles.x,joyStickObject.transform.eulerAngles.y,0f);
									
								GetComponent<MenuSystem>().joystickAtNeutral();
							}
						}
						
						else
						{
							if (pos.x < joyStickOrigin.x - joystickNeutralArea)
							{
								joyStickObject.transform.eulerAngles = new Vector3(joyStickObject.transform.eulerAngles.x,joyStickObject.transform.eulerAngles.y,joyStickRotateAngle);
									
								// In play the ship gets -1 for left, 1 for right and 0 for
								// neutral.
								spaceShipObject.GetComponent<SpaceShip>().joystick_Direction(-1);
							}
							
							else if (pos.x > joyStickOrigin.x + joystickNeutralArea)
							{
								joyStickObject.transform.eulerAngles = new Vector3(joyStickObject.transform.eulerAngles.x,joyStickObject.transform.eulerAngles.y,-joyStickRotateAngle);
								
								spaceShipObject.GetComponent<SpaceShip>().joystick_Direction(1);
							}
							
							else
							{
								joyStickObject.transform.eulerAngles = new Vector3(joyStickObject.transform.eulerAngles.x,joyStickObject.transform.eulerAngles.y,0f);
									
								spaceShipObject.GetComponent<SpaceShip>().joystick_Direction(0);
							}
						
						}
						
					}
					
					//Main Menu
					else
					{
						// With no ship present, the joystick drives main-menu selection instead.
						if (pos.x < joyStickOrigin.x - joystickNeutralArea)
						{
							joyStickObject.transform.eulerAngles = new Vector3(joyStickObject.transform.eulerAngles.x,joyStickObject.transform.eulerAngles.y,joyStickRotateAngle);
								
							GetComponent<MenuSystem>().mainMenuSelect(false);
						}
						
						else if (pos.x > joyStickOrigin.x + joystickNeutralArea)
						{
							joyStickObject.transform.eulerAngles = new Vector3(joyStickObject.transform.eulerAngles.x,joyStickObject.transform.eulerAngles.y,-joyStickRotateAngle);
								
							GetComponent<MenuSystem>().mainMenuSelect(true);
						}
						
						else
						{
							joyStickObject.transform.eulerAngles = new Vector3(joyStickObject.transform.eulerAngles.x,joyStickObject.transform.eulerAngles.y,0f);
								
							GetComponent<MenuSystem>().joystickAtNeutral();
						}
					
					}
				}
			
				//Touch Move	
				if (touch.fingerId == fireFingerId)
				{
				}
			}
			
		}
	}
}
