/*
 * On each enable, lists each JoinPlayer under playerList by nick and level, your own in green and
 * others in white. It ends with the total in bold. With no players, it hides itself instead.
 */
using UnityEngine;

public class UI_UserList : MonoBehaviour
{
	void OnEnable()
	{
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        if(GameManager.GM.playerList.childCount > 0)
        {
            for (int i = 0; i < GameManager.GM.playerList.childCount; i++)
            {
                JoinPlayer jp = GameManager.GM.playerList.GetChild(i).GetComponent<JoinPlayer>();
                if (jp.pv.isMine)
                {
                    sb.Append("[B7F0B1]");
                }
                else
                {
                    sb.Append("[FFFFFF]");
                }
                sb.Append("[FF]");
                sb.Append(jp.Nick);
                sb.Append("[CC]");
                sb.Append(jp.Level);
                sb.Append("\n");
            }
            sb.Append("[b][B2EBF4]-  ");
            sb.Append(GameManager.GM.playerList.childCount);
            sb.Append("  -");
            GetComponent<UILabel>().text = sb.ToString();
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
}
