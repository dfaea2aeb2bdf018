/*
 * Shows logo1 when the system language is Korean and logo2 otherwise, drops any Photon connection
 * or attempt, then loads build scene 1 after one second.
 */
using UnityEngine;
/// <summary>
/// 処理：一定時間待ったあと次の画面に移動する
/// </summary>
public class Logo : MonoBehaviour {
    public Texture logo1;
    public Texture logo2;

    // Use this for initialization
    void Start() {
        if (Application.systemLanguage == SystemLanguage.Korean)
        {
            GetComponent<UITexture>().mainTexture = logo1;
        }
        else
        {
            GetComponent<UITexture>().mainTexture = logo2;
        }
        if (PhotonNetwork.connected || PhotonNetwork.connecting)
        {
            PhotonNetwork.Disconnect();
        }
        // The method is looked up by name, so renaming scene stops the delayed load.
        Invoke("scene", 1);
    }
    void scene()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(1); 
    }
}
