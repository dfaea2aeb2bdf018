/*
 * Routes on-screen joystick and button callbacks to the local player's Rigidbody, animator and
 * view point, or to the follow camera when there is no player or the player is locked.
 * setController picks which joystick set is visible from the stored "Joy" layout preference. It
 * picks which buttons show from a mode number that it keeps in JoyMode. Lock toggles the player
 * between moving and a frozen state, swaps the lock sprites and re-runs setController with mode 2
 * or 3 through GameManager.GM.JC. setControllerDis hides both joystick sets, clears input axes and
 * restores the same mode 0.3 seconds later.
 */
using UnityEngine;

public class JoystickConnecter : MonoBehaviour {
	public Player_Controller PC;
	public FollowCamera FC;
	public GameObject Joy1;
	public GameObject Joy2;
	public GameObject Rote2;
	public GameObject Rote3;
	public GameObject Move2;
	public GameObject Move4;
	public ETCButton LockButton1;
	public ETCButton LockButton2;
	public GameObject JumpButton1;
	public GameObject JumpButton2;
	public GameObject BoomButton1;
	public GameObject BoomButton2;
	public GameObject Lowbutton1;
	public GameObject Lowbutton2;
	public GameObject UD21;
	public GameObject UD22;
	public GameObject UD;
	public GameObject LR;
	public Sprite lock1;
	public Sprite lock2;
	public AudioSource AS;
	/// <summary>
	/// Mode last passed to setController; resetController reapplies it after setControllerDis, and
	/// Rote reads it to choose the turn rate.
	/// </summary>
	public int JoyMode;
	/// <summary>
	/// Bonus added to move and turn speed: 0.6 while PC.addSpeed is positive, otherwise 0,
	/// recomputed on each Move or MoveSeeker call.
	/// </summary>
	float addspeed;

	/// <summary>
	/// Hiding both joystick sets and resetting the axes drops any stick input still held; Invoke
	/// finds the method by its string name, so the string must match resetController.
	/// </summary>
	public void setControllerDis() {
		Joy1.SetActive(false);
		Joy2.SetActive(false);
		Input.ResetInputAxes();
		Invoke("resetController", 0.3f);
	}

	void resetController() {
		setController(JoyMode);
	}

	/// <summary>
	/// Values above 4 still set JoyMode and the joystick layout but leave every button as it was.
	/// </summary>
	public void setController(int i) {
		JoyMode = i;

		// The "Joy" preference reads as 2 when unset. Value 0 shows only Joy1 and leaves the Rote
		// and Move objects untouched; 1, 2 and any other value show Joy2 and choose between
		// Rote2/Rote3 and Move2/Move4, e.g. 3 gives Rote3 and Move4.
		if (PlayerPrefs.GetInt("Joy", 2) == 0) {
			Joy1.SetActive(true);
			Joy2.SetActive(false);
		} else if (PlayerPrefs.GetInt("Joy", 2) == 1) {
			Joy1.SetActive(false);
			Joy2.SetActive(true);
			Rote2.SetActive(true);
			Rote3.SetActive(false);
			Move2.SetActive(true);
			Move4.SetActive(false);
		} else if (PlayerPrefs.GetInt("Joy", 2) == 2) {
			Joy1.SetActive(false);
			Joy2.SetActive(true);
			Rote2.SetActive(false);
			Rote3.SetActive(true);
			Move2.SetActive(true);
			Move4.SetActive(false);
		} else {
			Joy1.SetActive(false);
			Joy2.SetActive(true);
			Rote2.SetActive(false);
			Rote3.SetActive(true);
			Move2.SetActive(false);
			Move4.SetActive(true);
		}

		// Mode 0 is the only mode that calls AdButtonCall; modes 1 to 4 hide ViewManager.VM.Adview
		// instead.
		if (i == 0) { //보이기
			LockButton1.gameObject.SetActive(false);
			LockButton2.gameObject.SetActive(false);
			JumpButton1.SetActive(false);
			JumpButton2.SetActive(false);
			UD.SetActive(true);
			LR.SetActive(true);
			BoomButton1.SetActive(false);
			BoomButton2.SetActive(false);
			Lowbutton1.SetActive(false);
			Lowbutton2.SetActive(false);
			UD21.SetActive(true);
			UD22.SetActive(true);
			GameManager.GM.AdButtonCall();
		} else if (i == 1) {
			LockButton1.gameObject.SetActive(false);
			LockButton2.gameObject.SetActive(false);
			JumpButton1.SetActive(true);
			JumpButton2.SetActive(true);
			UD.SetActive(true);
			LR.SetActive(true);
			BoomButton1.SetActive(false);
			BoomButton2.SetActive(false);
			Lowbutton1.SetActive(true);
			Lowbutton2.SetActive(true);
			UD21.SetActive(true);
			UD22.SetActive(true);
			ViewManager.VM.Adview.SetActive(false);
		} else if (i == 2) {
			LockButton1.gameObject.SetActive(true);
			LockButton2.gameObject.SetActive(true);
			JumpButton1.SetActive(true);
			JumpButton2.SetActive(true);
			UD.SetActive(true);
			LR.SetActive(true);
			BoomButton1.SetActive(false);
			BoomButton2.SetActive(false);
			Lowbutton1.SetActive(false);
			Lowbutton2.SetActive(false);
			UD21.SetActive(true);
			UD22.SetActive(true);
			ViewManager.VM.Adview.SetActive(false);
		} else if (i == 3) {
			LockButton1.gameObject.SetActive(true);
			LockButton2.gameObject.SetActive(true);
			JumpButton1.SetActive(false);
			JumpButton2.SetActive(false);
			UD.SetActive(true);
			LR.SetActive(true);
			BoomButton1.SetActive(false);
			BoomButton2.SetActive(false);
			Lowbutton1.SetActive(false);
			Lowbutton2.SetActive(false);
			UD21.SetActive(true);
			UD22.SetActive(true);
			ViewManager.VM.Adview.SetActive(false);
		} else if (i == 4) {//술레시점
			LockButton1.gameObject.SetActive(false);
			LockButton2.gameObject.SetActive(false);
            JumpButton1.SetActive(true);
            JumpButton2.SetActive(true);
			UD.SetActive(true);
			LR.SetActive(true);
			BoomButton1.SetActive(false);
			BoomButton2.SetActive(false);
			Lowbutton1.SetActive(true);
			Lowbutton2.SetActive(true);
			UD21.SetActive(false);
			UD22.SetActive(false);
			ViewManager.VM.Adview.SetActive(false);
		}
	}
	/*---------
	0 : All View
	1 : Lock
	2 : Human
	3 : Human Lock
	4 : Seeker
	--------*/

	public void Move(Vector2 vec) {
		// A live, unlocked player is pushed by vec.y and yawed by vec.x; a dead, unlocked player
		// gets nothing. A locked or absent player lets the stick fly the follow camera, and if FC
		// is missing it is fetched from the main camera and used from the next call. Example:
		// move_speed 0.2, lowSpeed 0, positive addSpeed and vec.y 1 give a velocity change of 0.8
		// per call.
		if (PC != null && !PC.Lock) {
			if (PC.Alive) {
				if (PC.addSpeed > 0) {
					addspeed = 0.6f;
				} else {
					addspeed = 0;
				}
				// Zeroing the forward's y and normalizing keeps the push horizontal and at full
				// strength even when the body is tilted; VelocityChange ignores mass, so each call
				// adds straight to velocity.
				PC.rb.AddForce(new Vector3 (PC.transform.forward.x, 0, PC.transform.forward.z).normalized * ((PC.move_speed+addspeed- PC.lowSpeed) * vec.y),ForceMode.VelocityChange);
				PC.transform.Rotate (PC.transform.up * (vec.x * (PC.rote_speed+addspeed)));
				// Speed is only raised here; MoveEnd sets it back to 0.
				if (vec.y != 0) {
					PC.ani.SetFloat ("Speed", 1);
				}
			}
		} else if(FC!=null){
			// Camera yaw turns 2 degrees per unit of vec.x and it moves 0.3 per unit of vec.y on
			// the ground plane; roll is forced to 0.
			float DY=FC.transform.rotation.eulerAngles.y + vec.x*2;
			FC.transform.position = FC.transform.position + new Vector3 (FC.transform.forward.x, 0, FC.transform.forward.z)*vec.y*0.3f;
			FC.transform.rotation = Quaternion.Euler(new Vector3 (FC.transform.rotation.eulerAngles.x, DY, 0));
		}else if(FC==null){
			FC = Camera.main.GetComponent<FollowCamera>();
		}
	}

	/// <summary>
	/// Strafing variant: vec.x pushes along the flattened right axis at the same speed as forward
	/// instead of turning, so a diagonal stick applies both pushes.
	/// </summary>
	public void MoveSeeker(Vector2 vec) {
		if (PC != null && !PC.Lock) {
			if (PC.Alive) {
				if (PC.addSpeed > 0) {
					addspeed = 0.6f;
				} else {
					addspeed = 0;
				}
				PC.rb.AddForce(new Vector3 (PC.transform.forward.x, 0, PC.transform.forward.z).normalized * ((PC.move_speed+addspeed- PC.lowSpeed) * vec.y),ForceMode.VelocityChange);
				PC.rb.AddForce(new Vector3 (PC.transform.right.x, 0, PC.transform.right.z).normalized * ((PC.move_speed+addspeed- PC.lowSpeed) * vec.x),ForceMode.VelocityChange);
				if (vec.y != 0||vec.x!=0) {
					PC.ani.SetFloat ("Speed", 1);
				}
			}
		} else if(FC!=null){
			// The free camera pans on both horizontal axes without changing its rotation.
			FC.transform.position = FC.transform.position + new Vector3 (FC.transform.forward.x, 0, FC.transform.forward.z) * vec.y*0.3f;
			FC.transform.position = FC.transform.position + new Vector3 (FC.transform.right.x, 0, FC.transform.right.z) * vec.x*0.3f;
		}else if(FC==null){
			FC = Camera.main.GetComponent<FollowCamera>();
		}
	}

	public void Rote(Vector2 vec) {
		// Both axes are clamped to ±6.5 per call, e.g. a vec.y of 10 is used as 6.5.
		float ROTEY=vec.y;
		float ROTEX=vec.x;
		if (ROTEY > 6.5f) {
			ROTEY = 6.5f;
		} else if (ROTEY < -6.5f) {
			ROTEY = -6.5f;
		}

		if (ROTEX > 6.5f) {
			ROTEX = 6.5f;
		} else if (ROTEX < -6.5f) {
			ROTEX = -6.5f;
		}

		if (PC != null && !PC.Lock) {
			// Euler x reads 0 to 360, so looking up shows as values just under 360. For red, pitch
			// steps freely while inside the range wrapping through 0 from 300 to about 50; past a
			// limit the view point instead eases toward 300.1 or 49.9 by Time.fixedDeltaTime*5 per
			// call.
			if (PC.PCTeam == PunTeams.Team.red) {
				if (ROTEY > 0) {
					if (PC.ViewPoint.rotation.eulerAngles.x > 300 || PC.ViewPoint.rotation.eulerAngles.x < 49.9f) {
						PC.ViewPoint.rotation = Quaternion.Euler(PC.ViewPoint.rotation.eulerAngles.x - ROTEY, PC.ViewPoint.rotation.eulerAngles.y, PC.ViewPoint.rotation.eulerAngles.z);
					} else {
						PC.ViewPoint.rotation = Quaternion.Lerp(PC.ViewPoint.rotation, Quaternion.Euler(300.1f, PC.ViewPoint.rotation.eulerAngles.y, PC.ViewPoint.rotation.eulerAngles.z) , Time.fixedDeltaTime*5);
					}
				}
				
				
				
				else if (ROTEY < 0) {
					if (PC.ViewPoint.rotation.eulerAngles.x < 50 || PC.ViewPoint.rotation.eulerAngles.x > 300.1f) {
						PC.ViewPoint.rotation = Quaternion.Euler(PC.ViewPoint.rotation.eulerAngles.x - ROTEY, PC.ViewPoint.rotation.eulerAngles.y, PC.ViewPoint.rotation.eulerAngles.z);
					} else {
						PC.ViewPoint.rotation = Quaternion.Lerp(PC.ViewPoint.rotation, Quaternion.Euler(49.9f, PC.ViewPoint.rotation.eulerAngles.y, PC.ViewPoint.rotation.eulerAngles.z), Time.fixedDeltaTime * 5);
					}
				} 
				
				
				
			} 
			else {
				// Other teams pitch between 10 and 60 degrees. A step can overshoot a limit: x at
				// 12 with ROTEY 6.5 lands on 5.5, and the next upward call eases back toward 10.1.
				if (ROTEY > 0) {
					if (PC.ViewPoint.rotation.eulerAngles.x > 10) {
						PC.ViewPoint.rotation = Quaternion.Euler(PC.ViewPoint.rotation.eulerAngles.x - ROTEY, PC.ViewPoint.rotation.eulerAngles.y, PC.ViewPoint.rotation.eulerAngles.z);
					} else {
						PC.ViewPoint.rotation = Quaternion.Lerp(PC.ViewPoint.rotation, Quaternion.Euler(10.1f, PC.ViewPoint.rotation.eulerAngles.y, PC.ViewPoint.rotation.eulerAngles.z), Time.fixedDeltaTime * 5);
					}
				} else if (ROTEY < 0) {
					if (PC.ViewPoint.rotation.eulerAngles.x < 60) {
						PC.ViewPoint.rotation = Quaternion.Euler(PC.ViewPoint.rotation.eulerAngles.x - ROTEY, PC.ViewPoint.rotation.eulerAngles.y, PC.ViewPoint.rotation.eulerAngles.z);
					} else {
						PC.ViewPoint.rotation = Quaternion.Lerp(PC.ViewPoint.rotation, Quaternion.Euler(59.9f, PC.ViewPoint.rotation.eulerAngles.y, PC.ViewPoint.rotation.eulerAngles.z), Time.fixedDeltaTime * 5);
					}
				}  
				
			}
			// Yaw is 2 degrees per unit in mode 1 and 1.75 in every other mode.
			if (JoyMode == 1) {
				PC.transform.Rotate(PC.transform.up * (ROTEX * 2));
			} else {
				PC.transform.Rotate(PC.transform.up * (ROTEX * 1.75f));
			}
		} else if(FC!=null){
			// Free-camera pitch moves 1.5 degrees per unit of clamped vec.y and has no limit here.
			float DY = FC.transform.rotation.eulerAngles.y + ROTEX * 2;
			float DX = FC.transform.rotation.eulerAngles.x - ROTEY * 1.5f;
			FC.transform.rotation = Quaternion.Euler(new Vector3 (DX, DY, 0));
		}else if(FC==null){
			FC = Camera.main.GetComponent<FollowCamera>();
		}
	}



	/// <summary>
	/// Clears the whole velocity, including the vertical speed of a jump still under way.
	/// </summary>
	public void MoveEnd() {
        if (PC != null) {
			PC.ani.SetFloat ("Speed", 0);
            PC.rb.velocity = Vector3.zero;
		}
	}

	public void Jump() {
		// timejump works as a cooldown: a jump is allowed only while it is at or below 0, and it
		// is set to 1.5 here. Jump speed drops by 3 per unit of lowSpeed, e.g. lowSpeed 1 gives 4
		// instead of 7.
		if (PC!=null && PC.timejump <= 0) {
			PC.timejump = 1.5f;
			PC.rb.AddForce(PC.transform.up * (7-PC.lowSpeed*3), ForceMode.VelocityChange);
			SoundManager.SM.PlayAudio (SoundManager.SM.Jump);
		}
	}
	public void Boom() {
		// Tests GameManager.GM.Team, not PC.PCTeam as Low2 and Rote do.
		if (PC!=null && GameManager.GM.Team == PunTeams.Team.red) {
			PC.HitBoom();
		}
	}

	/// <summary>
	/// With Alive false, Move, MoveSeeker, Left, Right, Low, Lowd and Lock stop acting on the
	/// player, while Rote and Jump still do.
	/// </summary>
	public void Dead() {
		if (PC != null) {
			PC.Alive = false;
		}
	}
	public void Right() {
		if (PC != null) {
			if (PC.Alive) {
				// A locked player stays put and the button pans the follow camera sideways by 8
				// units per second of fixed step; this branch needs FC assigned.
				if (PC.Lock) {
                    FC.transform.position = FC.transform.position + FC.transform.right * Time.fixedDeltaTime*8;
                } else {
					// The sideways push uses move_speed alone, with no addspeed or lowSpeed
					// adjustment.
					PC.rb.AddForce(PC.transform.right.normalized * (PC.move_speed), ForceMode.VelocityChange);
					PC.ani.SetFloat ("Speed", 1);
				}
			}
		} else if(FC!=null){
            FC.transform.position = FC.transform.position + FC.transform.right * Time.fixedDeltaTime * 8;
        }
    }
    public void Left() {
        if (PC != null)
        {
            if (PC.Alive) {
                if (PC.Lock)
                {
                    FC.transform.position = FC.transform.position - FC.transform.right * Time.fixedDeltaTime * 8;
                }
                else {
                    // Same push as Right with the direction negated.
                    PC.rb.AddForce(PC.transform.right.normalized * (PC.move_speed) *-1, ForceMode.VelocityChange);
                    PC.ani.SetFloat("Speed", 1);
                }
            }
        }else if(FC !=null){
            FC.transform.position = FC.transform.position - FC.transform.right * Time.fixedDeltaTime * 8;
        }
	}
	public void CameraUp() {
		if (PC != null&&!PC.Lock) {
			// Raises the view point by 8 units per second of fixed step while it is below height
			// 20, so the last step can pass 20 slightly.
			if(PC.ViewPoint.position.y<20)
				PC.ViewPoint.position = new Vector3 (PC.ViewPoint.position.x, PC.ViewPoint.position.y + Time.fixedDeltaTime*8, PC.ViewPoint.position.z);
		} else if(FC!=null){
			if(FC.transform.position.y<20)
				FC.transform.position = new Vector3 (FC.transform.position.x, FC.transform.position.y + Time.fixedDeltaTime * 8, FC.transform.position.z);
		}
	}

	public void CameraDown() {
		if (PC != null&&!PC.Lock) {
			// Keeps the view point more than 1 unit above the player's position.
			if (PC.ViewPoint.position.y > PC.transform.position.y + 1)
				PC.ViewPoint.position = new Vector3 (PC.ViewPoint.position.x, PC.ViewPoint.position.y - Time.fixedDeltaTime*8, PC.ViewPoint.position.z);
		} else if(FC!=null){
			// On map type 4 the free camera may go down to -4.5; on other maps it stops at 0.5.
			if (GameManager.GM.MM.Type == 4) {
				if (FC.transform.position.y > -4.5f)
					FC.transform.position = new Vector3 (FC.transform.position.x, FC.transform.position.y - Time.fixedDeltaTime * 8, FC.transform.position.z);
			} else {
				if (FC.transform.position.y > 0.5f)
					FC.transform.position = new Vector3 (FC.transform.position.x, FC.transform.position.y - Time.fixedDeltaTime * 8, FC.transform.position.z);
			}
		}
	}

	public void Low2() {
		// Red-only toggle: flips PC.Low and sets the camera's Low offset to -1.75 or back to 0 to
		// match.
		if (PC != null && PC.PCTeam == PunTeams.Team.red) {
			if (PC.Low) {
				FC.Low = 0;
				PC.Low = false;
			} else {
				FC.Low = -1.75f;
				PC.Low = true;
			}
		}
	}
	/// <summary>
	/// Low sets the camera offset to -1.75 and Lowd sets it to 0, without changing PC.Low, so it is
	/// separate from the Low2 toggle; FC must be assigned.
	/// </summary>
	public void Low() {
		if (PC != null) {
			if (PC.Alive) {
				FC.Low = -1.75f;
			}
		}
	}
	public void Lowd() {
		if (PC != null) {
			if (PC.Alive) {
				FC.Low = 0;
			}
		}
	}

	public void Lock() {
		// Blue players only. Unlocking restores physics, hands the camera back the view point as
		// target and switches to mode 2. Locking makes the body kinematic and clears the camera
		// target, so the free-camera branches of Move and Rote take over, then switches to mode 3.
		// Normal and pressed sprites are set alike, so the icon shows only the lock state, and the
		// shader swaps only when PC.MR is set.
		if (PC != null && PC.Alive && PC.PCTeam == PunTeams.Team.blue) {
			if (PC.Lock) {
				PC.Lock = false;
				PC.rb.isKinematic = false;
				LockButton1.normalSprite = lock1;
				LockButton1.pressedSprite = lock1;
				LockButton2.normalSprite = lock1;
				LockButton2.pressedSprite = lock1;
				FC.Target = PC.ViewPoint;
				if (PC.MR != null) {
					PC.MR.material.shader = GameManager.GM.shader;
				}
				GameManager.GM.JC.setController(2);
				SoundManager.SM.PlayAudio(SoundManager.SM.Lockoff);
			} else {
				PC.Lock = true;
				PC.rb.isKinematic = true;
				FC.Target = null;
				LockButton1.normalSprite = lock2;
				LockButton1.pressedSprite = lock2;
				LockButton2.normalSprite = lock2;
				LockButton2.pressedSprite = lock2;
				GameManager.GM.JC.setController(3);
				SoundManager.SM.PlayAudio(SoundManager.SM.Lock);
				if (PC.MR != null) {
					PC.MR.material.shader = GameManager.GM.originshader;
				}
			}
		}
		
	}
	/// <summary>
	/// Tilts the view up 1 degree per call. For red, the target's pitch drops while above 330 or at
	/// most 35, wrapping through 0; others stop at 1 degree, turning the target if there is one and
	/// the camera itself otherwise.
	/// </summary>
	public void ViewUp()
	{

		if (PC != null) {
			if (PC.PCTeam == PunTeams.Team.red) {
				if (GameManager.GM.fcamera.Target.rotation.eulerAngles.x > 330 || GameManager.GM.fcamera.Target.rotation.eulerAngles.x <= 35) {
					GameManager.GM.fcamera.Target.rotation = Quaternion.Euler(GameManager.GM.fcamera.Target.rotation.eulerAngles.x - 1, GameManager.GM.fcamera.Target.rotation.eulerAngles.y, GameManager.GM.fcamera.Target.rotation.eulerAngles.z);
				}
			} else if (GameManager.GM.fcamera.Target != null) {
				if (GameManager.GM.fcamera.Target.rotation.eulerAngles.x > 1) {
					GameManager.GM.fcamera.Target.rotation = Quaternion.Euler(GameManager.GM.fcamera.Target.rotation.eulerAngles.x - 1, GameManager.GM.fcamera.Target.rotation.eulerAngles.y, GameManager.GM.fcamera.Target.rotation.eulerAngles.z);
				}
			} else if (GameManager.GM.fcamera.transform.rotation.eulerAngles.x > 1) {
				GameManager.GM.fcamera.transform.rotation = Quaternion.Euler(GameManager.GM.fcamera.transform.rotation.eulerAngles.x - 1, GameManager.GM.fcamera.transform.rotation.eulerAngles.y, GameManager.GM.fcamera.transform.rotation.eulerAngles.z);
			}
		} else if(FC!=null){
            // Without a player, only the camera's own pitch changes, down to 1 degree.
            if (GameManager.GM.fcamera.transform.rotation.eulerAngles.x > 1)
            {
                GameManager.GM.fcamera.transform.rotation = Quaternion.Euler(GameManager.GM.fcamera.transform.rotation.eulerAngles.x - 1, GameManager.GM.fcamera.transform.rotation.eulerAngles.y, GameManager.GM.fcamera.transform.rotation.eulerAngles.z);
            }
        }
    }
	/// <summary>
	/// Tilts down 1 degree per call: red pitch grows while under 30 or at least 325, others stop at
	/// 60.
	/// </summary>
	public void ViewDown()
	{

		if (PC != null) {
			if (PC.PCTeam == PunTeams.Team.red) {
				if (GameManager.GM.fcamera.Target.rotation.eulerAngles.x < 30 || GameManager.GM.fcamera.Target.rotation.eulerAngles.x >= 325) {
					GameManager.GM.fcamera.Target.rotation = Quaternion.Euler(GameManager.GM.fcamera.Target.rotation.eulerAngles.x + 1, GameManager.GM.fcamera.Target.rotation.eulerAngles.y, GameManager.GM.fcamera.Target.rotation.eulerAngles.z);
				}
			} else if (GameManager.GM.fcamera.Target != null) {
				if (GameManager.GM.fcamera.Target.rotation.eulerAngles.x < 60) {
					GameManager.GM.fcamera.Target.rotation = Quaternion.Euler(GameManager.GM.fcamera.Target.rotation.eulerAngles.x + 1, GameManager.GM.fcamera.Target.rotation.eulerAngles.y, GameManager.GM.fcamera.Target.rotation.eulerAngles.z);
				}
			} else if (GameManager.GM.fcamera.transform.rotation.eulerAngles.x < 60) {
				GameManager.GM.fcamera.transform.rotation = Quaternion.Euler(GameManager.GM.fcamera.transform.rotation.eulerAngles.x + 1, GameManager.GM.fcamera.transform.rotation.eulerAngles.y, GameManager.GM.fcamera.transform.rotation.eulerAngles.z);
			}
		} else if(FC!=null){
			if (GameManager.GM.fcamera.transform.rotation.eulerAngles.x < 60) {
				GameManager.GM.fcamera.transform.rotation = Quaternion.Euler(GameManager.GM.fcamera.transform.rotation.eulerAngles.x + 1, GameManager.GM.fcamera.transform.rotation.eulerAngles.y, GameManager.GM.fcamera.transform.rotation.eulerAngles.z);
			}
		}
	}


	/*---------
	0 : All View
	1 : Lock
	2 : Human
	3 : Human Lock
	4 : Seeker
	--------*/
    public void Viewd() {

    }
}
