/*
 * Spawns and configures the local player's networked avatar and relays chat and info messages
 * between clients over Photon. Start reads the nickname and optional level from the view's
 * instantiation data. It also announces the join once. The Play RPC, or PlayChangeItem, picks a
 * spawn point and skin and passes them to PlayerSetting. PlayerSetting replaces
 * GameManager.GM.MyPlayer, sets the team and camera, and shows the role texts. Chat RPCs filter
 * incoming messages by the team that is stored in shared GameManager state.
 */
using UnityEngine;

public class JoinPlayer : MonoBehaviour {

	public PhotonView pv;
	public string Nick;
	/// <summary>
	/// Defaults to a single space so that it is never empty when no level is sent in the
	/// instantiation data.
	/// </summary>
	public string Level = " ";
	/// <summary>
	/// Index of the current hider item skin. It is passed back to CharacterManager.CM.getItemSkin
	/// on each re-pick, and 1000 is added to it to form the skin id.
	/// </summary>
	private int lastItem=1;

	void Start () {
		// Places this entry under the shared player list so that every client's copy shows up
		// there.
		transform.parent = GameManager.GM.playerList;
		Nick = (string)pv.instantiationData[0];
		// The level is optional. With data {"Ann", 7}, Level becomes " (Lv.7)"; with only {"Ann"},
		// it stays " ".
		if(pv.instantiationData.Length>1){
			Level = " (Lv."+(int)pv.instantiationData[1] + ")";
		}
		if(pv.isMine){
			// The joinalret flag on GameManager makes the owner broadcast the join message at most
			// once, even if the owner's JoinPlayer starts again.
			if(!GameManager.GM.joinalret){
				GameManager.GM.joinalret =true;
				pv.RPC("ChatJoin",PhotonTargets.All,Nick);
			}
		}
	}
	/// <summary>
	/// Does nothing unless GameManager.GM.GameTimes is above 144. Type 1 joins the red team; every
	/// other type joins the blue team. Type 4 also sets the sixth instantiation flag and shows the
	/// "rev" text.
	/// </summary>
	private void PlayerSetting(string name,int type,int skin,Vector3 pos){
		if(GameManager.GM.GameTimes>144){
			// The avatar's instantiation data holds the name, skin, a false flag, the Secret
			// value, the level, the type-4 flag and the saved r:g:b colour string. Receivers
			// depend on this order.
			object[] c = new object[7];
			c[0] = name;
			c[1] = skin;
			c[2] = false;
			c[3] = GameManager.GM.Secret;
			c[4] = GameManager.GM.getLevel();
			if(type==4){
				c[5] = true;
			}else{
				c[5] = false;
			}

			c[6] = AvoEx.EncryptPrefs.GetFloat("r",1.0f) + ":" + AvoEx.EncryptPrefs.GetFloat("g",1.0f) + ":" + AvoEx.EncryptPrefs.GetFloat("b",1.0f);
			if(GameManager.GM.MyPlayer!=null){
				// Destroys the previous networked avatar first, so that the owner keeps only one
				// avatar after a respawn or item change.
				PhotonNetwork.Destroy(GameManager.GM.MyPlayer);
			}
			GameObject Player = PhotonNetwork.Instantiate("Player/Player",pos,Quaternion.identity,0,c);
			GameManager.GM.MyPlayer = Player;
			Player_Controller pc = Player.GetComponent<Player_Controller>();
			if(type==1){
				// Red players get a view point near the avatar's head with no tilt. The blue
				// branches use a point 10 up and 5 back, tilted 45 degrees down, and turn the
				// animator off.
				pc.ViewPoint.localPosition = new Vector3(0,2.5f,0.4f);
				pc.ViewPoint.localRotation = Quaternion.Euler(new Vector3(0,0,0));
				PhotonNetwork.player.SetTeam(PunTeams.Team.red);
				GameManager.GM.Team = PunTeams.Team.red;
				GameManager.GM.LastTeam = PunTeams.Team.red;
				ViewManager.VM.Info2.addDontVisibleText(LangManager.LM.getLang("punch"),5.0f);
				ViewManager.VM.Info.addText(LangManager.LM.getLang("taggerinfo"),20.0f);
				ViewManager.VM.Alert.addText("[FFA7A7]"+LangManager.LM.getLang("taggerteam"),5.0f);
			}else if(type==2){
				pc.ViewPoint.localPosition = new Vector3(0,10,-5);
				pc.ViewPoint.localRotation = Quaternion.Euler(new Vector3(45,0,0));
				pc.ani.enabled = false;
				PhotonNetwork.player.SetTeam(PunTeams.Team.blue);
				GameManager.GM.Team = PunTeams.Team.blue;
				GameManager.GM.LastTeam = PunTeams.Team.blue;
				ViewManager.VM.Info2.addText(LangManager.LM.getLang("hideinfo"),20.0f);
				// The language key is the skin minus an offset that falls by 100 per map type. For
				// example, skin 1005 on map type 3 gives 1005-700, so the key is "305". Map types
				// outside 0–9 show no item text.
				if(GameManager.GM.MM.Type==0){
					ViewManager.VM.Info.addText(LangManager.LM.getLang((skin-1000).ToString()),6.0f);
				}else if(GameManager.GM.MM.Type==1){
					ViewManager.VM.Info.addText(LangManager.LM.getLang((skin-900).ToString()),6.0f);
				}else if(GameManager.GM.MM.Type==2){
					ViewManager.VM.Info.addText(LangManager.LM.getLang((skin-800).ToString()),6.0f);
				}else if(GameManager.GM.MM.Type==3){
					ViewManager.VM.Info.addText(LangManager.LM.getLang((skin-700).ToString()),6.0f);
				}else if(GameManager.GM.MM.Type==4){
					ViewManager.VM.Info.addText(LangManager.LM.getLang((skin-600).ToString()),6.0f);
				}else if(GameManager.GM.MM.Type==5){
					ViewManager.VM.Info.addText(LangManager.LM.getLang((skin-500).ToString()),6.0f);
				}else if(GameManager.GM.MM.Type==6){
					ViewManager.VM.Info.addText(LangManager.LM.getLang((skin-400).ToString()),6.0f);
				}else if(GameManager.GM.MM.Type==7){
					ViewManager.VM.Info.addText(LangManager.LM.getLang((skin-300).ToString()),6.0f);
				}else if(GameManager.GM.MM.Type==8){
					ViewManager.VM.Info.addText(LangManager.LM.getLang((skin-200).ToString()),6.0f);
				}else if(GameManager.GM.MM.Type==9){
					ViewManager.VM.Info.addText(LangManager.LM.getLang((skin-100).ToString()),6.0f);
				}
				ViewManager.VM.Alert.addText("[B2CCFF]"+LangManager.LM.getLang("hideteam"),5.0f);
				// The follow camera and the joystick connector are pointed at the new avatar only
				// for blue players.
				GameManager.GM.fcamera.Target = pc.ViewPoint;
				GameManager.GM.JC.PC = pc;
			}else if(type==3){
				pc.ViewPoint.localPosition = new Vector3(0,10,-5);
				pc.ViewPoint.localRotation = Quaternion.Euler(new Vector3(45,0,0));
				pc.ani.enabled = false;
				PhotonNetwork.player.SetTeam(PunTeams.Team.blue);
				GameManager.GM.Team = PunTeams.Team.blue;
				GameManager.GM.LastTeam = PunTeams.Team.blue;
				if(GameManager.GM.MM.Type==0){
					ViewManager.VM.Info.addText(LangManager.LM.getLang((skin-1000).ToString()),6.0f);
				}else if(GameManager.GM.MM.Type==1){
					ViewManager.VM.Info.addText(LangManager.LM.getLang((skin-900).ToString()),6.0f);
				}else if(GameManager.GM.MM.Type==2){
					ViewManager.VM.Info.addText(LangManager.LM.getLang((skin-800).ToString()),6.0f);
				}else if(GameManager.GM.MM.Type==3){
					ViewManager.VM.Info.addText(LangManager.LM.getLang((skin-700).ToString()),6.0f);
				}else if(GameManager.GM.MM.Type==4){
					ViewManager.VM.Info.addText(LangManager.LM.getLang((skin-600).ToString()),6.0f);
				}else if(GameManager.GM.MM.Type==5){
					ViewManager.VM.Info.addText(LangManager.LM.getLang((skin-500).ToString()),6.0f);
				}else if(GameManager.GM.MM.Type==6){
					ViewManager.VM.Info.addText(LangManager.LM.getLang((skin-400).ToString()),6.0f);
				}else if(GameManager.GM.MM.Type==7){
					ViewManager.VM.Info.addText(LangManager.LM.getLang((skin-300).ToString()),6.0f);
				}else if(GameManager.GM.MM.Type==8){
					ViewManager.VM.Info.addText(LangManager.LM.getLang((skin-200).ToString()),6.0f);
				}else if(GameManager.GM.MM.Type==9){
					ViewManager.VM.Info.addText(LangManager.LM.getLang((skin-100).ToString()),6.0f);
				}
				GameManager.GM.fcamera.Target = pc.ViewPoint;
				GameManager.GM.JC.PC = pc;
			}else{
				ViewManager.VM.Info.addText(LangManager.LM.getLang("rev"),5.0f);
				pc.ViewPoint.localPosition = new Vector3(0,10,-5);
				pc.ViewPoint.localRotation = Quaternion.Euler(new Vector3(45,0,0));
				pc.ani.enabled = false;
				PhotonNetwork.player.SetTeam(PunTeams.Team.blue);
				GameManager.GM.Team = PunTeams.Team.blue;
				GameManager.GM.LastTeam = PunTeams.Team.blue;
				if(GameManager.GM.MM.Type==0){
					ViewManager.VM.Info.addText(LangManager.LM.getLang((skin-1000).ToString()),6.0f);
				}else if(GameManager.GM.MM.Type==1){
					ViewManager.VM.Info.addText(LangManager.LM.getLang((skin-900).ToString()),6.0f);
				}else if(GameManager.GM.MM.Type==2){
					ViewManager.VM.Info.addText(LangManager.LM.getLang((skin-800).ToString()),6.0f);
				}else if(GameManager.GM.MM.Type==3){
					ViewManager.VM.Info.addText(LangManager.LM.getLang((skin-700).ToString()),6.0f);
				}else if(GameManager.GM.MM.Type==4){
					ViewManager.VM.Info.addText(LangManager.LM.getLang((skin-600).ToString()),6.0f);
				}else if(GameManager.GM.MM.Type==5){
					ViewManager.VM.Info.addText(LangManager.LM.getLang((skin-500).ToString()),6.0f);
				}else if(GameManager.GM.MM.Type==6){
					ViewManager.VM.Info.addText(LangManager.LM.getLang((skin-400).ToString()),6.0f);
				}else if(GameManager.GM.MM.Type==7){
					ViewManager.VM.Info.addText(LangManager.LM.getLang((skin-300).ToString()),6.0f);
				}else if(GameManager.GM.MM.Type==8){
					ViewManager.VM.Info.addText(LangManager.LM.getLang((skin-200).ToString()),6.0f);
				}else if(GameManager.GM.MM.Type==9){
					ViewManager.VM.Info.addText(LangManager.LM.getLang((skin-100).ToString()),6.0f);
				}
				GameManager.GM.fcamera.Target = pc.ViewPoint;
				GameManager.GM.JC.PC = pc;
			}
			// Set only when an avatar was actually spawned.
			GameManager.GM.Gamein = true;
		}
	}
	[PunRPC]
	public void Play(int i){
		// Every client receives this RPC, but only the owner of this view spawns, so each player
		// creates exactly one avatar.
		if(pv.isMine){
			if(i==1){
				// The tagger spawns at a random point with x between -30 and -23, y fixed at 1,
				// and z between -14 and -6.
				PlayerSetting(GameManager.GM.NickName,1,CharacterManager.CM.SelectChar,new Vector3(Random.Range(-23f,-30f),1,Random.Range(-6f,-14f)));
			}else if(i==2){
				GameManager.GM.HiderChangerButton.SetActive(true);
				lastItem = CharacterManager.CM.getItemSkin();
				Vector3 VV;
				// Random.Range with int arguments excludes the upper bound, so r is 0, 1 or 2.
				// Each value picks one of the three hider points for the current map, and that
				// point is jittered by up to ±2 on x and z.
				int r = Random.Range(0,3);
				if(r==0){
					VV = GameManager.GM.MM.HiderPoint[GameManager.GM.MM.Type] + new Vector3(Random.Range(-2f,2f),0,Random.Range(-2f,2f));
				}else if(r==1){
					VV = GameManager.GM.MM.HiderPoint2[GameManager.GM.MM.Type]+ new Vector3(Random.Range(-2f,2f),0,Random.Range(-2f,2f));
				}else{
					VV = GameManager.GM.MM.HiderPoint3[GameManager.GM.MM.Type] + new Vector3(Random.Range(-2f,2f),0,Random.Range(-2f,2f));
				}
				PlayerSetting(GameManager.GM.NickName,2,1000+lastItem,VV);
			}
		}
	}
	/// <summary>
	/// Not an RPC; it is called locally. i==2 re-spawns as a normal hider at a hider point. Any
	/// other value spawns as type 4 at a random position from the current map's item array.
	/// </summary>
	public void PlayChangeItem(int i){
		if(i==2){
			lastItem = CharacterManager.CM.getItemSkin(lastItem);
			Vector3 VV;
			int r = Random.Range(0,3);
			if(r==0){
				VV = GameManager.GM.MM.HiderPoint[GameManager.GM.MM.Type] + new Vector3(Random.Range(-2f,2f),0,Random.Range(-2f,2f));
			}else if(r==1){
				VV = GameManager.GM.MM.HiderPoint2[GameManager.GM.MM.Type]+ new Vector3(Random.Range(-2f,2f),0,Random.Range(-2f,2f));
			}else{
				VV = GameManager.GM.MM.HiderPoint3[GameManager.GM.MM.Type] + new Vector3(Random.Range(-2f,2f),0,Random.Range(-2f,2f));
			}
			PlayerSetting(GameManager.GM.NickName,2,1000+lastItem,VV);
		}else{
			Vector3[] VVs;
			if(GameManager.GM.MM.Type==0){
				VVs = GameManager.GM.MM.OfficeItem;
			}else if(GameManager.GM.MM.Type==1){
				VVs = GameManager.GM.MM.HouseItem;
			}else if(GameManager.GM.MM.Type==2){
				VVs = GameManager.GM.MM.CampItem;
			}else if(GameManager.GM.MM.Type==3){
				VVs = GameManager.GM.MM.ShopItem;
			}else if(GameManager.GM.MM.Type==4){
				VVs = GameManager.GM.MM.DemolitionItem;
			}else if(GameManager.GM.MM.Type==5){
				VVs = GameManager.GM.MM.VillageItem;
			}else if(GameManager.GM.MM.Type==6){
				VVs = GameManager.GM.MM.DungeonItem;
			}else if(GameManager.GM.MM.Type==7){
				VVs = GameManager.GM.MM.ConsItem;
			}else if(GameManager.GM.MM.Type==8){
				VVs = GameManager.GM.MM.StreetItem;
			}else{
				VVs = GameManager.GM.MM.CastleItem;
			}
			lastItem = CharacterManager.CM.getItemSkin(lastItem);
			// The integer Random.Range excludes VVs.Length, so the index always lies inside the
			// array.
			PlayerSetting(GameManager.GM.NickName,4,1000+lastItem,VVs[Random.Range(0,VVs.Length)]);
		}
	}
	[PunRPC]
	public void ChatAll(string o){
		GameManager.GM.UTL.Add(o);
		// The message is always added to the chat list, but the chat sound plays only while the
		// list's object is active.
		if(GameManager.GM.UTL.gameObject.GetActive()){
			SoundManager.SM.PlayAudio(SoundManager.SM.Chat);
		}
	}
	[PunRPC]
	public void ChatJoin(string o){
		GameManager.GM.UTL.Add("[FAED7D]"+o+LangManager.LM.getLang("joingame"));
		if(GameManager.GM.UTL.gameObject.GetActive()){
			SoundManager.SM.PlayAudio(SoundManager.SM.Chat);
		}
	}
	[PunRPC]
	public void Chat(object[] o){
		// The second entry is read as a byte and converted back to a team value, matching the team
		// that ChatSend puts at M[1].
		PunTeams.Team T = (PunTeams.Team)(byte)o[1];
		// Red messages reach only red players. Messages from any other team reach everyone who is
		// not red.
		if(T==PunTeams.Team.red){
			if(GameManager.GM.Team==PunTeams.Team.red){
				GameManager.GM.UTL.Add((string)o[0]);
				if(GameManager.GM.UTL.gameObject.GetActive()){
					SoundManager.SM.PlayAudio(SoundManager.SM.Chat);
				}	
			}
		}else{
			if(GameManager.GM.Team!=PunTeams.Team.red){
				GameManager.GM.UTL.Add((string)o[0]);
				if(GameManager.GM.UTL.gameObject.GetActive()){
					SoundManager.SM.PlayAudio(SoundManager.SM.Chat);
				}	
			}
		}
	}
	[PunRPC]
	public void InfoBlue(string o){
		// Shown only to players on the blue team.
		if(GameManager.GM.Team==PunTeams.Team.blue){
			ViewManager.VM.Info.addText(o,3.5f);
		}
	}
	[PunRPC]
	public void Infohint(object[] o){
		if(GameManager.GM.Team==PunTeams.Team.blue){
			// o[0] is a player name and o[1] is a hint number. The text is built from language
			// keys, and the hint number itself is used as a key.
			ViewManager.VM.Info.addText((string)o[0]+LangManager.LM.getLang("found")+LangManager.LM.getLang("hint")+LangManager.LM.getLang(((int)o[1]).ToString())+LangManager.LM.getLang("hintget"),3.5f);
		}
	}
	public void ChatSend(string s){
		// Empty strings are not sent. A null string would throw when its Length is read.
		if(s.Length>0){
			object[] M = new object[2];
			M[0] = s;
			M[1] = GameManager.GM.Team;
			pv.RPC("Chat",PhotonTargets.All,M);
		}
	}
}
