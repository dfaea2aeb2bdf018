/*
 * Holds the screen's shared text widgets and panels, reachable through the static VM that Awake
 * sets, and switches between the login and menu panels by hiding one before showing the other.
 */
using UnityEngine;
///////////////////////////////////////////
// ViewManager 화면 관리자
///////////////////////////////////////////
public class ViewManager : MonoBehaviour
{
    public static ViewManager VM;
    public UI_AlertText Alert;
    public UI_AlertText Info;
    public UI_AlertText Info2;
    public UI_CountText Count;
    public GameObject Loading;
    public GameObject Reconnect;
    public GameObject Adview;
    public GameObject Login;
    public GameObject Menu;

    void Awake()
    {
        // VM points to whichever ViewManager woke last.
        VM = this;
    }

    // 서버 접속 화면
    public void inLogin()
    {
        Menu.SetActive(false);
        Login.SetActive(true);
    }

    // 메뉴 화면
    public void inMenu()
    {
        Login.SetActive(false);
        Menu.SetActive(true);
    }
}
