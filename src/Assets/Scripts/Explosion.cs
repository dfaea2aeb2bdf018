/*
 * Short-lived explosion area spawned for a player that damages blue-team players it touches and
 * rewards the owning client. Setting must be called first: it records the owning
 * Player_Controller, which OnTriggerEnter reads, and schedules dis to destroy the object after 0.9
 * seconds.
 */
using UnityEngine;
///////////////////////////////////////////
// Explosion 폭발 샷건
///////////////////////////////////////////
public class Explosion : MonoBehaviour
{
    Player_Controller PC;
    public void Setting(Player_Controller pc)
    {
        PC = pc;
        Invoke("dis", 0.9f);
    }

    // 폭발에 닿은 플레이어에게 데미지
    public void OnTriggerEnter(Collider coll)
    {
        // Only the copy whose owner's PhotonView is local acts, so other clients' copies of the
        // explosion do nothing.
        if (coll.CompareTag("Player") && PC.pv.isMine)
        {
            // The PhotonView may sit on the collider's own object or on its parent; the parent is
            // checked only when the collider itself has none.
            if (coll.GetComponent<PhotonView>() != null)
            {
                // HitRPC receives the hit position and the shooter's name and is sent to every
                // client.
                object[] myArray = new object[2];
                myArray[0] = coll.transform.position;
                myArray[1] = PC.PlayerName;

                Player_Controller c = coll.GetComponent<Player_Controller>();
                if (c.PCTeam == PunTeams.Team.blue)
                {
                    coll.GetComponent<PhotonView>().RPC("HitRPC", PhotonTargets.All, myArray);
                    ViewManager.VM.Info.addText((c.PlayerName + " (" + LangManager.LM.getLang(c.SkinItemLang.ToString()) + ")" + LangManager.LM.getLang("hasfound")), 2);
                    GameManager.GM.HM.healHP(1);
                    GameManager.GM.getPointPlay(coll.transform.position);
                }
            }
            else if (coll.transform.parent.GetComponent<PhotonView>() != null)
            {
                object[] myArray = new object[2];
                myArray[0] = coll.transform.position;
                myArray[1] = PC.PlayerName;

                Player_Controller c = coll.transform.parent.GetComponent<Player_Controller>();
                if (c.PCTeam == PunTeams.Team.blue)
                {
                    coll.transform.parent.GetComponent<PhotonView>().RPC("HitRPC", PhotonTargets.All, myArray);
                    ViewManager.VM.Info.addText((c.PlayerName + " (" + LangManager.LM.getLang(c.SkinItemLang.ToString()) + ")" + LangManager.LM.getLang("hasfound")), 2);
                    GameManager.GM.HM.healHP(1);
                    GameManager.GM.getPointPlay(coll.transform.position);
                }
            }
        }
    }

    void dis()
    {
        Destroy(this.gameObject);
    }
}
