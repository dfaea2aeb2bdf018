/*
 * Saves the chosen server index, disconnects and reloads scene 0, where ServerManager reconnects
 * with it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ServerSelect : MonoBehaviour
{
    public int Server = 1;

    public void SS()
    {
        PlayerPrefs.SetInt("ServerSelect", Server);
        PlayerPrefs.Save();
        PhotonNetwork.Disconnect();
        SceneManager.LoadScene(0);
    }
}
