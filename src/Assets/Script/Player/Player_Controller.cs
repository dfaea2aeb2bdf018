/*
 * Drives one networked player in a Photon hide-and-seek round, either as a blue-team item that
 * hides or as a red-team character that tags. Start reads the spawn data, builds the skin or item,
 * picks the team, sets name tags and launches PlayerThread for humans or AIThread for bots. Update
 * turns short taps by the local red player into Hit(Vector3), which sends HitRPC to the touched
 * player or spends HP on a miss. HitRPC, HitEffRPC and HitBoomRPC run on every client, and the
 * coroutines count down the shared timers timef, timejump, addSpeed and time, which gate input and
 * the three-second wait before a dead player is destroyed.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class Player_Controller : MonoBehaviour
{
	public PunTeams.Team PCTeam;

	public Rigidbody rb;

	public Animator ani;

	public PhotonView pv;

	public TextMesh TM;

	public TextMesh TM2;

	public TextMesh LM;

	public Transform ViewPoint;

	/// <summary>
	/// When set, CheckLand re-locks the joystick controller after teleporting the player.
	/// </summary>
	public bool Lock;

	public bool Low;

	/// <summary>
	/// Counted down once per PlayerThread step while above zero.
	/// </summary>
	public float addSpeed;

	/// <summary>
	/// Grows while a blue player moves and shrinks while it is still, limited to 0 to 0.45 in
	/// PlayerThread.
	/// </summary>
	public float lowSpeed;

	public AudioSource ASWalk;

	public ObscuredBool Alive = true;

	public string PlayerName = "Player";

	public Transform AITarget;

	private NavMeshAgent NMA;

	private int AIHP = 5;

	/// <summary>
	/// Shared timer: the wait between bot targets, the delay after death before destruction, and
	/// the bot hiding delay.
	/// </summary>
	private ObscuredFloat time = 0f;

	public bool AI;

	private bool MoveTarget;

	/// <summary>
	/// Attack cooldown: Update ignores taps while it is above zero, and Hit(Vector3) sets it to 1
	/// after a hit or 0.1 when out of range.
	/// </summary>
	public float timef;

	public float timejump;

	public MeshRenderer MR;

	public int SkinItemLang = 1;

	public bool secret;

	/// <summary>
	/// Largest finger or mouse travel, in pixels, that still counts as a tap, and is replaced by
	/// Screen.width / 100 for a local human red player.
	/// </summary>
	private float punf = 20f;

	private float moving;

	/// <summary>
	/// Successful tags by this player, sent as o[2] in HitRPC so receivers can show a tag line.
	/// </summary>
	private int TagCount;

	/// <summary>
	/// Seconds left during which remote copies are forced onto layer 8, lowered by sectime each
	/// remote step.
	/// </summary>
	private float secrettime;

	private float sectime = 0.2f;

	private Transform ItemSkin;

	public HeadFind Head;

	/// <summary>
	/// Set by the trigger callbacks when this object overlaps something not tagged "Player", and
	/// read by CheckLand.
	/// </summary>
	public bool center;

	public float move_speed = 1f;

	public float rote_speed = 2f;

	/// <summary>
	/// Consecutive failed land checks, so a relocation needs four failures in a row.
	/// </summary>
	private int checkcount;

	/// <summary>
	/// Screen position where the current tap began, compared against the release point in Update.
	/// </summary>
	private Vector3 tb;

	/// <summary>
	/// Turns the player to a fixed yaw chosen by GameManager.GM.MM.Type and leaves the rotation
	/// unchanged for values outside 0 to 9. Start runs it half a second after spawn for the local
	/// human red player.
	/// </summary>
	private void RotateType()
	{
		if (GameManager.GM.MM.Type == 0)
		{
			transform.rotation = Quaternion.Euler(new Vector3(0f, 90f, 0f));
		}
		else if (GameManager.GM.MM.Type == 1)
		{
			transform.rotation = Quaternion.Euler(new Vector3(0f, 270f, 0f));
		}
		else if (GameManager.GM.MM.Type == 2)
		{
			transform.rotation = Quaternion.Euler(new Vector3(0f, 180f, 0f));
		}
		else if (GameManager.GM.MM.Type == 3)
		{
			transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
		}
		else if (GameManager.GM.MM.Type == 4)
		{
			transform.rotation = Quaternion.Euler(new Vector3(0f, 270f, 0f));
		}
		else if (GameManager.GM.MM.Type == 5)
		{
			transform.rotation = Quaternion.Euler(new Vector3(0f, 180f, 0f));
		}
		else if (GameManager.GM.MM.Type == 6)
		{
			transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
		}
		else if (GameManager.GM.MM.Type == 7)
		{
			transform.rotation = Quaternion.Euler(new Vector3(0f, 90f, 0f));
		}
		else if (GameManager.GM.MM.Type == 8)
		{
			transform.rotation = Quaternion.Euler(new Vector3(0f, 270f, 0f));
		}
		else if (GameManager.GM.MM.Type == 9)
		{
			transform.rotation = Quaternion.Euler(new Vector3(0f, 270f, 0f));
		}
	}

	/// <summary>
	/// Keeps the item skin from sinking below the floor, which is y = -5 when Type is 4 and y = 0
	/// otherwise. depth is half the renderer height plus 0.09; for a height of 1 it is 0.59, so an
	/// item below -0.59 is lifted to 0, and one above 0 returns to its parent's origin.
	/// </summary>
	private void CheckZero()
	{
		if (ItemSkin == null)
		{
			return;
		}
		float depth = 0.5f;
		if (MR != null)
		{
			depth = MR.bounds.size.y * 0.5f;
		}
		depth += 0.09f;
		if (GameManager.GM.MM.Type == 4)
		{
			if (ItemSkin.position.y < -5f - depth)
			{
				ItemSkin.position = new Vector3(ItemSkin.position.x, -5f, ItemSkin.position.z);
			}
			else if (ItemSkin.position.y > -5f)
			{
				ItemSkin.localPosition = Vector3.zero;
			}
		}
		else if (ItemSkin.position.y < 0f - depth)
		{
			ItemSkin.position = new Vector3(ItemSkin.position.x, 0f, ItemSkin.position.z);
		}
		else if (ItemSkin.position.y > 0f)
		{
			ItemSkin.localPosition = Vector3.zero;
		}
	}

	/// <summary>
	/// The trigger is the BoxCollider Start adds to a local hider's item, so center turns true
	/// while that item overlaps level geometry.
	/// </summary>
	public void OnTriggerStay(Collider coll)
	{
		if (coll != null)
		{
			if (!coll.transform.tag.Equals("Player"))
			{
				center = true;
			}
			else
			{
				center = false;
			}
		}
		else
		{
			center = false;
		}
	}

	public void OnTriggerExit(Collider coll)
	{
		if (!coll.transform.tag.Equals("Player"))
		{
			center = false;
		}
	}

	private void CheckLand()
	{
		// Casts down 15 units from 5 above the player against the "Land" layer. A miss, or an
		// overlap flagged by center, counts as a failure.
		if (!Physics.Raycast(transform.position + Vector3.up * 5f, Vector3.down, out var _, 15f, 1 << LayerMask.NameToLayer("Land")) || center)
		{
			checkcount++;
			// Start invokes this every 2 seconds, so it takes four failed calls, about 8 seconds,
			// before the player is moved.
			if (checkcount < 4)
			{
				return;
			}
			center = false;
			// Picks the item positions that match Type. Any value other than 0 to 8, including 9,
			// falls through to CastleItem.
			Vector3[] items = ((GameManager.GM.MM.Type == 0) ? GameManager.GM.MM.OfficeItem : ((GameManager.GM.MM.Type == 1) ? GameManager.GM.MM.HouseItem : ((GameManager.GM.MM.Type == 2) ? GameManager.GM.MM.CampItem : ((GameManager.GM.MM.Type == 3) ? GameManager.GM.MM.ShopItem : ((GameManager.GM.MM.Type == 4) ? GameManager.GM.MM.DemolitionItem : ((GameManager.GM.MM.Type == 5) ? GameManager.GM.MM.VillageItem : ((GameManager.GM.MM.Type == 6) ? GameManager.GM.MM.DungeonItem : ((GameManager.GM.MM.Type != 7) ? ((GameManager.GM.MM.Type == 8) ? GameManager.GM.MM.StreetItem : GameManager.GM.MM.CastleItem) : GameManager.GM.MM.ConsItem))))))));
			Vector3 item = items[Random.Range(0, items.Length)];
			// Only x and z come from the chosen position, and the player is dropped in at a fixed
			// height of 2.5.
			transform.position = new Vector3(item.x, 2.5f, item.z);
			checkcount = 0;
			ViewManager.VM.Info.addText(LangManager.LM.getLang("outmap"), 3.5f);
			if (Lock)
			{
				GameManager.GM.JC.Lock();
			}
		}
		else
		{
			checkcount = 0;
		}
	}

	private void Start()
	{
		// Remote copies get their motion over the network, so their rigidbody is made kinematic to
		// keep local physics from fighting it.
		if (!pv.isMine)
		{
			rb.isKinematic = true;
		}
		// Spawn data layout: [0] name, [1] skin number, [2] bot flag, [3] secret flag, [4] level,
		// then an optional [5] flag and an optional [6] "r:g:b" name color.
		PlayerName = (string)pv.instantiationData[0];
		int skin = (int)pv.instantiationData[1];
		AI = (bool)pv.instantiationData[2];
		secret = (bool)pv.instantiationData[3];
		// Skin numbers above 1000 make a blue hider item, and all others a red character skin.
		if (skin > 1000)
		{
			move_speed = 0.9f;
			if (GameManager.GM.MM.Type == 0)
			{
				// The subtracted offset drops by 100 for each Type, so skin 1005 gives 5 when Type
				// is 0 and 205 when Type is 2.
				SkinItemLang = skin - 1000;
			}
			else if (GameManager.GM.MM.Type == 1)
			{
				SkinItemLang = skin - 900;
			}
			else if (GameManager.GM.MM.Type == 2)
			{
				SkinItemLang = skin - 800;
			}
			else if (GameManager.GM.MM.Type == 3)
			{
				SkinItemLang = skin - 700;
			}
			else if (GameManager.GM.MM.Type == 4)
			{
				SkinItemLang = skin - 600;
			}
			else if (GameManager.GM.MM.Type == 5)
			{
				SkinItemLang = skin - 500;
			}
			else if (GameManager.GM.MM.Type == 6)
			{
				SkinItemLang = skin - 400;
			}
			else if (GameManager.GM.MM.Type == 7)
			{
				SkinItemLang = skin - 300;
			}
			else if (GameManager.GM.MM.Type == 8)
			{
				SkinItemLang = skin - 200;
			}
			else if (GameManager.GM.MM.Type == 9)
			{
				SkinItemLang = skin - 100;
			}
			transform.parent = GameManager.GM.Hider;
			// Loads "Player/Item/{Type}/Item {skin-1000}", so skin 1005 with Type 2 loads
			// "Player/Item/2/Item 5".
			GameObject item = Instantiate(Resources.Load("Player/Item/" + GameManager.GM.MM.Type + "/Item " + (skin - 1000)) as GameObject, transform);
			item.transform.localPosition = Vector3.zero;
			item.transform.localScale = new Vector3(1.25f, 1.25f, 1.25f);
			item.transform.rotation = transform.rotation;
			ItemSkin = item.transform;
			PCTeam = PunTeams.Team.blue;
			// Index 5 is read only when present. When set, it starts the 9-second secrettime and
			// shows a count of 8 to the local human.
			if (pv.instantiationData.Length > 5 && (bool)pv.instantiationData[5])
			{
				secrettime = 9f;
				if (pv.isMine && !AI)
				{
					ViewManager.VM.Count.setCount(8);
				}
			}
			// Child index 2 is taken to be the item just created, and CheckZero, the name-tag
			// height and the hider reveal all use its renderer.
			MR = transform.GetChild(2).GetComponent<MeshRenderer>();
			if (pv.isMine && !AI)
			{
				GameManager.GM.JC.setController(2);
				GameManager.GM.HM.setHP(1);
				if (MR != null)
				{
					BoxCollider boxCollider = item.AddComponent<BoxCollider>();
					boxCollider.isTrigger = true;
					// Shrinks the trigger to 40% width and depth and 25% height, so only a deep
					// overlap sets center.
					boxCollider.size = new Vector3(boxCollider.size.x * 0.4f, boxCollider.size.y * 0.25f, boxCollider.size.z * 0.4f);
				}
				InvokeRepeating("CheckLand", 2f, 2f);
			}
			// A hider bot dies after one hit, while a seeker bot keeps the starting value of 5.
			AIHP = 1;
		}
		else
		{
			move_speed = 1.05f;
			transform.parent = GameManager.GM.Seeker;
			GameObject skinObject = Instantiate(Resources.Load("Player/Skin/Skin " + skin) as GameObject, transform);
			skinObject.transform.localPosition = Vector3.zero;
			skinObject.transform.localScale = Vector3.one;
			// Skins above 180 use the second animator avatar.
			if (skin > 180)
			{
				ani.avatar = GameManager.GM.avatar2;
			}
			else
			{
				ani.avatar = GameManager.GM.avatar;
			}
			skinObject.transform.rotation = transform.rotation;
			PCTeam = PunTeams.Team.red;
			if (pv.isMine && !AI)
			{
				GetComponent<BoxCollider>().enabled = true;
				GameManager.GM.JC.setController(1);
				GameManager.GM.HM.setHP(5);
				Head = skinObject.GetComponent<HeadFind>();
				Invoke("RotateType", 0.5f);
				// A 1920-pixel-wide screen gives a tap tolerance of 19.2 pixels.
				punf = Screen.width / 100f;
			}
		}
		if (secret)
		{
			// In secret mode only red players keep a visible name tag.
			if (PCTeam != PunTeams.Team.red)
			{
				TM.gameObject.SetActive(false);
			}
		}
		else if (PCTeam == PunTeams.Team.blue)
		{
			// Hider names show to teammates or spectators and are lifted to 1 unit above the
			// item's height. The red team never sees them, and neither does anyone in GM.Secret
			// mode.
			if ((PCTeam == GameManager.GM.Team || GameManager.GM.Team == PunTeams.Team.none) && !GameManager.GM.Secret)
			{
				if (MR != null)
				{
					MR.material.shader = GameManager.GM.shader;
					TM.transform.localPosition = new Vector3(0f, MR.bounds.size.y + 1f, 0f);
				}
			}
			else if (GameManager.GM.Team == PunTeams.Team.red || GameManager.GM.Secret)
			{
				TM.gameObject.SetActive(false);
			}
		}
		TM.text = (string)pv.instantiationData[0];
		try
		{
			// If index 6 can't be split into three parsable floats, the exception is caught and TM
			// keeps its color.
			if (pv.instantiationData.Length >= 7)
			{
				string[] colors = ((string)pv.instantiationData[6]).Split(':');
				TM.color = new Color(float.Parse(colors[0]), float.Parse(colors[1]), float.Parse(colors[2]));
			}
		}
		catch (System.Exception ex)
		{
			ex.GetBaseException();
		}
		TM2.text = (string)pv.instantiationData[0];
		LM.text = "Lv." + ((int)pv.instantiationData[4]).ToString();
		if (!AI)
		{
			StartCoroutine("PlayerThread");
		}
		else
		{
			// A random start means bots spawned together don't all pick targets in the same frame.
			time = Random.Range(0f, 2.5f);
			rb.isKinematic = true;
			NMA = GetComponent<NavMeshAgent>();
			StartCoroutine("AIThread");
			if (PCTeam == PunTeams.Team.red)
			{
				// Shrinks the seeker bot's body capsule, looking in the first grandchild under
				// child 2 and then the second.
				if (transform.GetChild(2).GetChild(0).GetComponent<CapsuleCollider>() != null)
				{
					transform.GetChild(2).GetChild(0).GetComponent<CapsuleCollider>().radius = 0.29f;
				}
				else
				{
					transform.GetChild(2).GetChild(1).GetComponent<CapsuleCollider>().radius = 0.29f;
				}
			}
			else
			{
				NMA.stoppingDistance = 0f;
				NMA.height = 0.5f;
				NMA.radius = 0.15f;
			}
		}
	}

	private GameObject AI_FindHiderTarget()
	{
		GameObject target;
		// Random.Range(0, 100) yields 0 to 99, so a random hider is chosen 13 times in 100 if any
		// exist, and otherwise a random child of the first object from MM.getObject.
		if (Random.Range(0, 100) <= 12 && GameManager.GM.Hider.childCount > 0)
		{
			target = GameManager.GM.Hider.GetChild(Random.Range(0, GameManager.GM.Hider.childCount)).gameObject;
		}
		else
		{
			target = GameManager.GM.MM.getObject(GameManager.GM.MM.Type)[0].transform.GetChild(Random.Range(0, GameManager.GM.MM.getObject(GameManager.GM.MM.Type)[0].transform.childCount)).gameObject;
		}
		// Inactive picks are rejected and the search recurses until an active object turns up.
		if (target.GetActive())
		{
			MoveTarget = false;
			return target;
		}
		return AI_FindHiderTarget();
	}

	private Transform AI_FindHideTarget()
	{
		Transform target;
		// Range 0 to 4 makes this branch 4 in 5. It wants an inactive child, while the other
		// branch takes a point from getHidePoint.
		if (Random.Range(0, 5) <= 3)
		{
			target = GameManager.GM.MM.getObject(GameManager.GM.MM.Type)[0].transform.GetChild(Random.Range(0, GameManager.GM.MM.getObject(GameManager.GM.MM.Type)[0].transform.childCount)).transform;
			if (!target.gameObject.GetActive())
			{
				return target;
			}
			return AI_FindHideTarget();
		}
		target = GameManager.GM.MM.getHidePoint();
		return target;
	}

	private void CheckMoveHider()
	{
		// Locks onto any hider moving faster than 1 unit per second within 10 units. When several
		// qualify, the last one in child order wins.
		for (int i = 0; i < GameManager.GM.Hider.childCount; i++)
		{
			Transform child = GameManager.GM.Hider.GetChild(i);
			if (child.GetComponent<Rigidbody>().velocity.magnitude > 1f && Vector3.Distance(child.position, transform.position) < 10f)
			{
				AITarget = child;
				MoveTarget = true;
			}
		}
	}

	private System.Collections.IEnumerator AIThread()
	{
		while (true)
		{
			// While GameReady exists and the local player is red, blue bots move to layer 8 with
			// all their children, and they return to layer 0 otherwise.
			if (GameManager.GM.GameReady != null && GameManager.GM.Team == PunTeams.Team.red && PCTeam == PunTeams.Team.blue)
			{
				if (gameObject.layer != 8)
				{
					gameObject.layer = 8;
					NGUITools.SetChildLayer(transform, 8);
				}
			}
			else if (gameObject.layer != 0)
			{
				gameObject.layer = 0;
				NGUITools.SetChildLayer(transform, 0);
			}
			// Only the master client simulates bots, taking ownership of any it doesn't own. Other
			// clients just scale the copy to 0.8 and poll once per second.
			if (PhotonNetwork.isMasterClient)
			{
				if (!pv.isMine)
				{
					pv.TransferOwnership(PhotonNetwork.player.ID);
				}
				if (Alive)
				{
					if (GameManager.GM.GameStart != null && PCTeam == PunTeams.Team.red)
					{
						// Moving hiders are rechecked once per second, counted down with timef.
						if (timef <= 0f)
						{
							CheckMoveHider();
							if (AITarget != null)
							{
								NMA.SetDestination(AITarget.position);
							}
							timef = 1f;
						}
						else
						{
							timef -= Time.fixedDeltaTime;
						}
						if (AITarget == null)
						{
							if (time <= 3f)
							{
								time += Time.deltaTime;
							}
							else
							{
								// The next pick comes when time passes 3, so the pause lasts
								// between 0.5 and 5 seconds depending on the random reset.
								time = Random.Range(-2f, 2.5f);
								AITarget = AI_FindHiderTarget().transform;
								ani.SetFloat("Speed", 0f);
								NMA.SetDestination(AITarget.position);
							}
						}
						else if (Vector3.Distance(new Vector3(transform.position.x, 0f, transform.position.z), new Vector3(AITarget.position.x, 0f, AITarget.position.z)) < 3f)
						{
							Transform target = AITarget;
							AITarget = null;
							NMA.SetDestination(transform.position);
							ani.SetFloat("Speed", 0f);
							if (MoveTarget)
							{
								// A bot that chased a moving hider swings 8 times in 10, and any
								// other target 3 times in 10, each after a 1 to 2 second real-time
								// pause.
								if (Random.Range(0, 10) < 8)
								{
									yield return new WaitForSecondsRealtime(Random.Range(1f, 2f));
									Hit(target);
								}
							}
							else if (Random.Range(0, 10) < 3)
							{
								yield return new WaitForSecondsRealtime(Random.Range(1f, 2f));
								Hit(target);
							}
						}
						else
						{
							ani.SetFloat("Speed", NMA.velocity.magnitude);
						}
					}
					else if (GameManager.GM.GameReady != null && PCTeam == PunTeams.Team.blue)
					{
						if (AITarget == null)
						{
							if (time <= 3f)
							{
								time += Time.deltaTime;
							}
							else
							{
								time = Random.Range(-2f, 2.5f);
								AITarget = AI_FindHideTarget();
								NMA.SetDestination(AITarget.position);
							}
						}
						else if (Vector3.Distance(transform.position, AITarget.position) < 1f)
						{
							// Once within 1 unit the bot copies the hiding spot's rotation, and
							// after time passes 3 it stops its agent there.
							transform.rotation = AITarget.rotation;
							if (time <= 3f)
							{
								time += Time.deltaTime;
							}
							else
							{
								NMA.SetDestination(transform.position);
								transform.rotation = AITarget.rotation;
								NMA.Stop();
							}
						}
						else if (Vector3.Distance(transform.position, AITarget.position) < 4f && AITarget.position.y > 1f)
						{
							// A target above y = 1 within 4 units makes the bot warp up to y =
							// 1.7, which the agent can't walk to.
							NMA.Warp(new Vector3(transform.position.x, 1.7f, transform.position.z));
						}
						if (NMA.velocity.magnitude <= 0f && AITarget != null)
						{
							transform.rotation = AITarget.rotation;
						}
					}
					else if (GameManager.GM.GameStart != null && PCTeam == PunTeams.Team.blue && NMA.velocity.magnitude > 0f)
					{
						NMA.Stop();
						try
						{
							transform.rotation = AITarget.rotation;
						}
						catch (System.Exception ex2)
						{
							ex2.GetBaseException();
						}
					}
				}
				else if (time <= 3f)
				{
					time += Time.fixedDeltaTime;
				}
				else
				{
					PhotonNetwork.Destroy(gameObject);
				}
			}
			else
			{
				if (transform.localScale.x != 0.8f)
				{
					transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
				}
				yield return new WaitForSecondsRealtime(1f);
			}
			yield return new WaitForFixedUpdate();
		}
	}

	private void Update()
	{
		// Only the local human red player, with no cooldown running and the round started, can tap
		// to hit.
		if (!pv.isMine || AI || GameManager.GM.Team != PunTeams.Team.red || timef > 0f || GameManager.GM.GameStart == null)
		{
			return;
		}
		// In the Windows editor the left mouse button stands in for touches.
		if (Application.platform == RuntimePlatform.WindowsEditor)
		{
			if (Input.GetMouseButtonDown(0))
			{
				tb = Input.mousePosition;
			}
			else if (Input.GetMouseButtonUp(0) && Vector2.Distance(tb, Input.mousePosition) < punf)
			{
				Hit(Input.mousePosition);
			}
		}
		else if (Input.touchCount > 0)
		{
			// Only the most recent touch is tracked.
			Touch touch = Input.GetTouch(Input.touchCount - 1);
			if (touch.phase == TouchPhase.Began)
			{
				tb = touch.position;
			}
			else if (touch.phase == TouchPhase.Ended && Vector2.Distance(tb, touch.position) < punf)
			{
				Hit(touch.position);
			}
		}
	}

	private System.Collections.IEnumerator PlayerThread()
	{
		while (true)
		{
			// Layer 8 is used for blue players while the local player is red during GameReady, and
			// for remote players still inside secrettime.
			if ((GameManager.GM.GameReady != null && GameManager.GM.Team == PunTeams.Team.red && PCTeam == PunTeams.Team.blue) || (secrettime > 0f && !pv.isMine))
			{
				if (secrettime > 0f)
				{
					secrettime -= sectime;
				}
				if (gameObject.layer != 8)
				{
					gameObject.layer = 8;
					NGUITools.SetChildLayer(transform, 8);
				}
			}
			else if (GameManager.GM.GameStart != null)
			{
				if (gameObject.layer != 0)
				{
					gameObject.layer = 0;
					NGUITools.SetChildLayer(transform, 0);
				}
				// The first time the round starts, the local player's ViewPoint becomes the camera
				// target and this controller is registered with GM.JC.
				if (pv.isMine && GameManager.GM.fcamera.Target == null && !Lock)
				{
					GameManager.GM.fcamera.Target = ViewPoint;
					GameManager.GM.JC.PC = this;
				}
			}
			if (pv.isMine)
			{
				// Height is capped at 5 for Types 2, 5, 7, 8 and 9 and at 3.5 for the others.
				// Falling below -6 when Type is 4, or below -1 otherwise, resets the player to
				// that Type's HiderPoint.
				if (GameManager.GM.MM.Type == 2 || GameManager.GM.MM.Type == 5 || GameManager.GM.MM.Type == 7 || GameManager.GM.MM.Type == 8 || GameManager.GM.MM.Type == 9)
				{
					if (transform.position.y > 5f)
					{
						transform.position = new Vector3(transform.position.x, 5f, transform.position.z);
					}
				}
				else if (transform.position.y > 3.5f)
				{
					transform.position = new Vector3(transform.position.x, 3.5f, transform.position.z);
				}
				if (GameManager.GM.MM.Type == 4)
				{
					if (transform.position.y < -6f)
					{
						transform.position = GameManager.GM.MM.HiderPoint[GameManager.GM.MM.Type];
					}
				}
				else if (transform.position.y < -1f)
				{
					transform.position = GameManager.GM.MM.HiderPoint[GameManager.GM.MM.Type];
				}
				if (ani.GetFloat("Speed") > 0f)
				{
					if (PCTeam == PunTeams.Team.blue)
					{
						if (GameManager.GM.GameStart != null)
						{
							// Grows by 0.01 per second of movement, so it hits the 0.45 cap after
							// 45 seconds.
							lowSpeed += Time.fixedDeltaTime * 0.01f;
							if (lowSpeed >= 0.45f)
							{
								lowSpeed = 0.45f;
							}
						}
					}
					else
					{
						if (ASWalk.volume != 0.5f)
						{
							ASWalk.volume = 0.5f;
						}
						if (!ASWalk.loop)
						{
							ASWalk.loop = true;
						}
						// Footsteps play while timejump has run out and stop while it is still
						// counting down.
						if (!ASWalk.isPlaying && timejump <= 0f)
						{
							ASWalk.Play();
						}
						else if (ASWalk.isPlaying && timejump > 0f)
						{
							ASWalk.Stop();
						}
					}
					if (rb.velocity.magnitude > 1f)
					{
						if (PCTeam == PunTeams.Team.blue && GameManager.GM.GameStart != null)
						{
							// Every 4.5 seconds of continuous movement a moving hider triggers
							// getPointMoving, but only once GameTimes exceeds 4.
							if (moving >= 4.5f)
							{
								if (GameManager.GM.GameTimes > 4f)
								{
									GameManager.GM.getPointMoving(transform.position + transform.up);
								}
								moving = 0f;
							}
							else
							{
								moving += Time.fixedDeltaTime;
							}
						}
						// Brakes the horizontal velocity by 2 × dt each step, plus 4 × dt more
						// above 2 units per second. At a 0.02 s step that removes 4% or 12% in
						// total.
						rb.AddForce(new Vector3(rb.velocity.x, 0f, rb.velocity.z) * -2f * Time.fixedDeltaTime, ForceMode.VelocityChange);
						if (rb.velocity.magnitude > 2f)
						{
							rb.AddForce(new Vector3(rb.velocity.x, 0f, rb.velocity.z) * -4f * Time.fixedDeltaTime, ForceMode.VelocityChange);
						}
					}
					else
					{
						moving = 0f;
					}
				}
				else if (PCTeam == PunTeams.Team.blue)
				{
					if (GameManager.GM.GameStart != null && lowSpeed > 0f)
					{
						// Shrinks at 0.03 per second while still, so a full 0.45 drains in 15
						// seconds.
						lowSpeed -= Time.fixedDeltaTime * 0.03f;
						if (lowSpeed < 0f)
						{
							lowSpeed = 0f;
						}
					}
					moving = 0f;
				}
				else if (ASWalk.isPlaying)
				{
					ASWalk.Stop();
				}
				if (timef >= 0f)
				{
					timef -= Time.fixedDeltaTime;
				}
				if (timejump >= 0f)
				{
					timejump -= Time.fixedDeltaTime;
				}
				if (addSpeed > 0f)
				{
					addSpeed -= Time.fixedDeltaTime;
				}
				if (!Alive)
				{
					// The dead player's head, hidden while alive, is shown again at full scale.
					if (Head != null && Head.Head.localScale.x <= 0f)
					{
						Head.Head.localScale = Vector3.one;
					}
					if (time <= 3f)
					{
						time += Time.fixedDeltaTime;
					}
					else
					{
						GameManager.GM.JC.setController(0);
						// After death, a hider who lasted to GameTimes 164 in a game of more than
						// one player, with rev unset, gets AdmobCall(true) half the time, and
						// everyone else gets AdmobCall(false).
						if (PCTeam == PunTeams.Team.blue && GameManager.GM.GameTimes >= 164f && GameManager.GM.inGamePlayerCount > 1 && !GameManager.GM.rev && Random.Range(0, 2) == 0)
						{
							GameManager.GM.AdmobCall(true);
						}
						else
						{
							GameManager.GM.AdmobCall(false);
						}
						PhotonNetwork.player.SetTeam(PunTeams.Team.none);
						GameManager.GM.Team = PunTeams.Team.none;
						// Reveals every non-secret hider's name and applies GM.shader to its
						// renderer before this player is destroyed.
						for (int i = 0; i < GameManager.GM.Hider.childCount; i++)
						{
							Transform child = GameManager.GM.Hider.GetChild(i);
							Player_Controller pc = child.GetComponent<Player_Controller>();
							if (!pc.secret)
							{
								pc.TM.gameObject.SetActive(true);
								if (child.GetChild(2).GetComponent<MeshRenderer>() != null)
								{
									Material material = child.GetChild(2).GetComponent<MeshRenderer>().material;
									material.shader = GameManager.GM.shader;
									pc.TM.transform.localPosition = new Vector3(0f, pc.transform.GetChild(2).GetComponent<MeshRenderer>().bounds.size.y + 1f, 0f);
								}
							}
						}
						ViewManager.VM.Info.addDontVisibleText(LangManager.LM.getLang("opserver"), 1f);
						GameManager.GM.Gamein = false;
						PhotonNetwork.Destroy(gameObject);
					}
				}
				else if (GameManager.GM.GameStart != null && Head != null && Head.Head.localScale.x > 0f)
				{
					Head.Head.localScale = Vector3.zero;
				}
			}
			else
			{
				// Remote copies are drawn at 0.8 scale. Dead ones lose their children and move
				// under MM.Temp.
				if (transform.localScale.x != 0.8f)
				{
					transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
				}
				if (!Alive)
				{
					NGUITools.DestroyChildren(transform);
					transform.parent = GameManager.GM.MM.Temp;
				}
				if (ASWalk.volume != 0.7f)
				{
					ASWalk.volume = 0.7f;
				}
				// A remote red player's footsteps loop only for local players not on red.
				if (!ASWalk.isPlaying && ani.GetFloat("Speed") > 0f && GameManager.GM.Team != PunTeams.Team.red && PCTeam == PunTeams.Team.red)
				{
					if (!ASWalk.loop)
					{
						ASWalk.loop = true;
					}
					ASWalk.Play();
				}
				else if (ASWalk.isPlaying && ani.GetFloat("Speed") <= 0f)
				{
					ASWalk.Stop();
				}
				// Remote copies update every 0.2 real seconds, the same step secrettime is reduced
				// by.
				yield return new WaitForSecondsRealtime(sectime);
			}
			yield return new WaitForFixedUpdate();
		}
	}

	[PunRPC]
	public void HitEffRPC(Vector3 o)
	{
		EffManager.EM.EffLoad(0, 0, o);
	}

	[PunRPC]
	public void HitRPC(object[] o)
	{
		EffManager.EM.EffLoad(1, 0, (Vector3)o[0]);
		if (AI)
		{
			if (!((string)o[1]).Equals(GameManager.GM.NickName))
			{
				// Tag-count lines appear only for counts above 3, and never on the attacker's own
				// client.
				if ((int)o[2] > 3)
				{
					ViewManager.VM.Info.addText((string)o[1] + " " + LangManager.LM.getTag((int)o[2]) + LangManager.LM.getLang("tag"), 4f);
				}
				ViewManager.VM.Info2.addText("-" + (string)o[1] + "-" + LangManager.LM.getLang("found") + PlayerName + " (" + LangManager.LM.getLang(SkinItemLang.ToString()) + ")" + LangManager.LM.getLang("found2"), 5f);
			}
			// Each hit costs a bot one AIHP, and reaching 0 sets time to 3 so AIThread destroys it
			// on the next steps.
			AIHP--;
			if (AIHP <= 0)
			{
				Alive = false;
				time = 3f;
			}
		}
		else
		{
			Alive = false;
			if (pv.isMine)
			{
				ViewManager.VM.Alert.addText((string)o[1] + LangManager.LM.getLang("findyou"), 5f);
				ViewManager.VM.Info.addText(LangManager.LM.getLang("rank1") + GameManager.GM.Hider.childCount + LangManager.LM.getLang("rank2"), 10f);
				// The death view, score and team reset run only when HM.HPHit(-1) returns true.
				if (GameManager.GM.HM.HPHit(-1))
				{
					time = 3f;
					ViewPoint.localPosition = new Vector3(0f, 9f, -4f);
					ViewPoint.localRotation = Quaternion.Euler(new Vector3(45f, 0f, 0f));
					if (GameManager.GM.fcamera.Target != null)
					{
						GameManager.GM.getPointPlay(GameManager.GM.fcamera.Target.parent.position);
					}
					else
					{
						GameManager.GM.getPointPlay(GameManager.GM.fcamera.AL.position);
					}
					GameManager.GM.Team = PunTeams.Team.none;
					PhotonNetwork.player.SetTeam(PunTeams.Team.none);
				}
			}
			else if (!((string)o[1]).Equals(GameManager.GM.NickName))
			{
				if (o.Length > 2 && (int)o[2] > 3)
				{
					ViewManager.VM.Info.addText((string)o[1] + " " + LangManager.LM.getTag((int)o[2]) + LangManager.LM.getLang("tag"), 4f);
				}
				ViewManager.VM.Info2.addText("-" + (string)o[1] + "-" + LangManager.LM.getLang("found") + PlayerName + " (" + LangManager.LM.getLang(SkinItemLang.ToString()) + ")" + LangManager.LM.getLang("found2"), 5f);
			}
		}
	}

	/// <summary>
	/// Used by seeker bots: tagging a player raises AIHP by one up to 5, and a miss lowers it,
	/// killing the bot at 0.
	/// </summary>
	public void Hit(Transform h)
	{
		if (h == null)
		{
			return;
		}
		if (h.CompareTag("Player"))
		{
			ani.SetBool("Hit", true);
			// Bots always send a tag count of 0.
			object[] value = new object[3] { h.position, PlayerName, 0 };
			h.GetComponent<PhotonView>().RPC("HitRPC", PhotonTargets.All, value);
			if (AIHP < 5)
			{
				AIHP++;
			}
			return;
		}
		ani.SetBool("Hit", true);
		pv.RPC("HitEffRPC", PhotonTargets.All, h.transform.position);
		AIHP--;
		if (AIHP <= 0)
		{
			Alive = false;
			ani.SetBool("Alive", false);
			time = 0f;
		}
	}

	[PunRPC]
	public void HitBoomRPC(object[] o)
	{
		GameObject boom = Instantiate(Resources.Load("Object/Boom"), (Vector3)o[0], (Quaternion)o[1]) as GameObject;
		Rigidbody body = boom.GetComponent<Rigidbody>();
		body.AddForce((Vector3)o[2], ForceMode.VelocityChange);
		body.AddTorque(new Vector3(0f, 15f, 0f));
		boom.GetComponent<Object_Boom>().Setting(this);
	}

	/// <summary>
	/// Only the local red player can throw. It sets a one-second cooldown and hides both throw
	/// buttons.
	/// </summary>
	public void HitBoom()
	{
		if (PCTeam == PunTeams.Team.red && pv.isMine)
		{
			timef = 1f;
			// Spawns 1.5 units up and one unit forward with a launch velocity of forward × 20 plus
			// up × 1. Each client builds its own copy in HitBoomRPC.
			object[] value = new object[3]
			{
				new Vector3(transform.position.x, transform.position.y + 1.5f, transform.position.z) + transform.forward,
				transform.rotation,
				transform.forward * 20f + transform.up * 1f
			};
			pv.RPC("HitBoomRPC", PhotonTargets.All, value);
			GameManager.GM.JC.BoomButton1.SetActive(false);
			GameManager.GM.JC.BoomButton2.SetActive(false);
		}
	}

	public void Hit(Vector3 point)
	{
		Ray ray = Camera.main.ScreenPointToRay(point);
		RaycastHit hitInfo;
		// Taps are ignored outside the middle band of the screen, so on an 800-pixel-wide screen
		// only x between 175 and 605 counts, as are taps whose ray hits nothing within 20 units.
		if (point.x <= Screen.width / 800f * 175f || point.x >= Screen.width / 800f * 605f || !Physics.Raycast(ray, out hitInfo, 20f))
		{
			return;
		}
		// The point is pulled 0.1 units back from the surface toward the camera.
		Vector3 hitPoint = ray.origin + ray.direction * (hitInfo.distance - 0.1f);
		// Targets 4.7 units or more from ViewPoint are out of reach and get only a 0.1-second
		// cooldown.
		if (Vector3.Distance(hitPoint, ViewPoint.position) >= 4.7f)
		{
			timef = 0.1f;
			ViewManager.VM.Info.addText(LangManager.LM.getLang("farrange"), 2f);
			return;
		}
		timef = 1f;
		if (hitInfo.collider.CompareTag("Player"))
		{
			Player_Controller pc = hitInfo.transform.GetComponent<Player_Controller>();
			// Dead players and red players are ignored after the cooldown has started.
			if (!pc.Alive || pc.PCTeam != PunTeams.Team.blue)
			{
				return;
			}
			ani.SetBool("Hit", true);
			object[] value = new object[3]
			{
				hitPoint,
				PlayerName,
				0
			};
			// The second and later tags add a tag line to the local message.
			TagCount++;
			value[2] = TagCount;
			pc.pv.RPC("HitRPC", PhotonTargets.All, value);
			System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
			stringBuilder.Append(pc.PlayerName);
			stringBuilder.Append(" (");
			stringBuilder.Append(LangManager.LM.getLang(pc.SkinItemLang.ToString()));
			stringBuilder.Append(")");
			stringBuilder.Append(LangManager.LM.getLang("hasfound"));
			if (TagCount >= 2)
			{
				stringBuilder.Append("\n");
				stringBuilder.Append(LangManager.LM.getTag(TagCount));
				stringBuilder.Append(LangManager.LM.getLang("tag"));
			}
			ViewManager.VM.Info.addText(stringBuilder.ToString(), 4f);
			// A successful tag heals the seeker by 1 HP.
			GameManager.GM.HM.healHP(1);
			if (GameManager.GM.Hider.childCount <= 1)
			{
				ViewManager.VM.Alert.addText(LangManager.LM.getLang("lasttag"), 4f);
				GameManager.GM.getPointPlay(hitPoint);
			}
			GameManager.GM.getPointPlay(hitPoint);
			return;
		}
		ani.SetBool("Hit", true);
		pv.RPC("HitEffRPC", PhotonTargets.All, hitPoint);
		// Missing a non-player costs 1 HP only after GameTimes passes 49. When HPHit(-1) returns
		// true, the seeker dies, the camera pulls back and the team resets to none.
		if (GameManager.GM.GameTimes > 49f && GameManager.GM.HM.HPHit(-1))
		{
			Alive = false;
			time = 0f;
			ani.SetBool("Alive", false);
			ViewManager.VM.Alert.addText(LangManager.LM.getLang("dead"), 4f);
			ViewPoint.localPosition = new Vector3(0f, 9f, -4f);
			ViewPoint.localRotation = Quaternion.Euler(new Vector3(45f, 0f, 0f));
			GameManager.GM.Team = PunTeams.Team.none;
			PhotonNetwork.player.SetTeam(PunTeams.Team.none);
		}
	}
}
