/*
 * Rebuilds the map on each client from a string carried in the object's Photon instantiation data.
 * Start caches the PhotonView and the shared MapManager from GameManager.GM, and places the object
 * under the GameManager object. It then checks for the data once a second until it appears. When
 * the string arrives, reset clears the previous round's flags and objects, and then
 * MapManager.Recive builds the map from it.
 */
using UnityEngine;
using System.Collections;
using Hashtable = ExitGames.Client.Photon.Hashtable;
/// <summary>
/// 機能:マップに使用するオブジェクトの初期化とマップの生成
/// </summary>
public class MapElement : MonoBehaviour
{

    // 使用用途:マップで使うオブジェクトにつけるスクリプト
    //        このプログラムはPhotonNetworkの機能を使っている
    // 注意:MapManagerスクリプトと大いに関わっている
    #region
    // マップを生成する為に使う変数
    private MapManager MM;
    // PhotonViewコンポーネント判定用変数
    private PhotonView pv;
    #endregion

    #region
    /// <summary>
    /// 初期化
    /// </summary>
    void Start()
    {
        // PhotonViewコンポーネントの取得
        pv = GetComponent<PhotonView>();
        MM = GameManager.GM.MM;
        // ゲームマネージャー配下に配置
        parent();
        Mazeget();
    }

    #endregion
    /// <summary>
    /// 生成データを受け取りマップの作成
    /// </summary>
    void Mazeget()
    {
        if (pv.instantiationData[0] != null)
        {
            // The first instantiation value is cast to string, so a value of any other type throws
            // here.
            string a = (string)pv.instantiationData[0];
            // Cleanup runs before Recive, so the new map starts without the previous round's
            // players, items or lobby objects.
            reset();
            MM.Recive(a);
            parent();
        }
        else
        {
            Invoke("Mazeget", 1);
        }
    }

    void reset()
    {
        // Only the master client network-destroys the shared ready, wait and start objects; other
        // clients just reset flags and their own children.
        if (PhotonNetwork.isMasterClient)
        {
            if (GameManager.GM.GameReady != null)
            {
                PhotonNetwork.Destroy(GameManager.GM.GameReady.gameObject);
            }
            if (GameManager.GM.GameWait != null)
            {
                PhotonNetwork.Destroy(GameManager.GM.GameWait.gameObject);
            }
            if (GameManager.GM.GameStart != null)
            {
                PhotonNetwork.Destroy(GameManager.GM.GameStart.gameObject);
            }
        }
        GameManager.GM.rev = false;
        GameManager.GM.joinalret = false;
        GameManager.GM.timereset = false;
        GameManager.GM.min1 = false;
        GameManager.GM.min2 = false;
        GameManager.GM.timechk = false;
        if (GameManager.GM.Seeker.childCount > 0)
        {
            for (int i = 0; i < GameManager.GM.Seeker.childCount; i++)
            {
                // Children owned by this client are removed through Photon so the removal reaches
                // other clients; the rest are destroyed locally only.
                if (GameManager.GM.Seeker.GetChild(i).GetComponent<PhotonView>().isMine)
                {
                    PhotonNetwork.Destroy(GameManager.GM.Seeker.GetChild(i).gameObject);
                }
                else
                {
                    Destroy(GameManager.GM.Seeker.GetChild(i).gameObject);
                }
            }
        }
        if (GameManager.GM.Hider.childCount > 0)
        {
            for (int j = 0; j < GameManager.GM.Hider.childCount; j++)
            {
                if (GameManager.GM.Hider.GetChild(j).GetComponent<PhotonView>().isMine)
                {
                    PhotonNetwork.Destroy(GameManager.GM.Hider.GetChild(j).gameObject);
                }
                else
                {
                    Destroy(GameManager.GM.Hider.GetChild(j).gameObject);
                }
            }
        }
        if (GameManager.GM.ItemManager.childCount > 0)
        {
            for (int k = 0; k < GameManager.GM.ItemManager.childCount; k++)
            {
                Destroy(GameManager.GM.ItemManager.GetChild(k).gameObject);
            }
        }
    }

    /// <summary>
    /// ゲームマネージャー配下に配置
    /// </summary>
    void parent()
    {
        // An existing parent is kept; otherwise the object is looked up by the name GameManager in
        // the scene.
        if (transform.parent == null)
        {
            transform.parent = GameObject.Find("GameManager").transform;
        }
    }
}
