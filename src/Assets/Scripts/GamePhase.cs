/*
 * A network-spawned round phase: on Start it moves under the GameManager, takes the GameWait,
 * GameReady or GameStart slot chosen by Kind, and shows that phase's notice, countdown or start
 * sound.
 */
using UnityEngine;
///////////////////////////////////////////
// GamePhase 라운드 단계 (0: 대기, 1: 숨는 시간, 2: 찾는 시간)
///////////////////////////////////////////
public class GamePhase : MonoBehaviour
{
    public int Kind;
    public PhotonView pv;

    void Start()
    {
        transform.parent = GameManager.GM.transform;
        // 마스터가 아닌 클라이언트는 단계의 종료 시각으로 남은 시간을 맞춘다
        if (Kind > 0 && !PhotonNetwork.isMasterClient)
        {
            // Kind 1 ends when seeking begins, so the seek time is added: end 1030 at time 1000
            // gives 30 + 180 = 210 s.
            GameManager.GM.GameTimes = (int)pv.instantiationData[0] - (float)PhotonNetwork.time + (Kind == 1 ? GameManager.SeekTime : 0);
        }
        if (Kind == 0)
        {
            GameManager.GM.GameWait = this;
            ViewManager.VM.Info.addText(LangManager.LM.getLang("gamewait"), 4f);
        }
        else if (Kind == 1)
        {
            GameManager.GM.GameReady = this;
            ViewManager.VM.Count.setCountTimestamp((int)pv.instantiationData[0]);
        }
        else
        {
            GameManager.GM.GameStart = this;
            ViewManager.VM.Alert.addText(LangManager.LM.getLang("start"), 3f);
            SoundManager.SM.PlayAudio(SoundManager.SM.GameStart);
        }
    }
}
