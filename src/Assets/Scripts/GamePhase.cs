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
