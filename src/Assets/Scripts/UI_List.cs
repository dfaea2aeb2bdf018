/*
 * On each enable, builds a player list for the label: the seeker team, then the hider team, each
 * with a heading and a child count. The text is built only when the object is enabled, so it
 * doesn't update while open, and the object hides itself unless the game is ready or started.
 * Names use NGUI colour tags, and AI players get an " (AI)" suffix.
 */
using UnityEngine;

public class UI_List : MonoBehaviour
{
	void OnEnable()
	{
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        if (!GameManager.GM.GameStart && !GameManager.GM.GameReady)
        {
            gameObject.SetActive(false);
        }
        else
        {

            // A team with no children is left out, heading included.
            if (GameManager.GM.Seeker.childCount > 0)
            {
                sb.Append("[FFA7A7]-");
                sb.Append(LangManager.LM.getLang("taggerteam"));
                sb.Append("-");
                sb.Append("(");
                sb.Append(GameManager.GM.Seeker.childCount);
                sb.Append(")");
                sb.Append("[FFFFFF]");
                sb.Append("\n");
                for (int i = 0; i < GameManager.GM.Seeker.childCount; i++)
                {
                    Player_Controller pc = GameManager.GM.Seeker.GetChild(i).GetComponent<Player_Controller>();
                    // Element 6 of the instantiation data, when present, holds "r:g:b" floats from
                    // 0 to 1; e.g. "1:0:0" becomes the tag [FF0000].
                    if (pc.pv.instantiationData.Length >= 7)
                    {
                        string[] colors = ((string)pc.pv.instantiationData[6]).Split(':');
                        sb.Append("[");
                        sb.Append(ColorUtility.ToHtmlStringRGB(new Color(float.Parse(colors[0]), float.Parse(colors[1]), float.Parse(colors[2]))));
                        sb.Append("]");
                    }
                    else if (pc.pv.isMine && !pc.AI)
                    {
                        sb.Append("[B7F0B1]");
                    }
                    else
                    {
                        sb.Append("[FFFFFF]");
                    }
                    sb.Append(pc.PlayerName);
                    if (pc.AI)
                    {
                        sb.Append(" (AI)");
                    }
                    sb.Append("\n");
                }
                // The blank lines separate the seeker block from the hider block.
                sb.Append("\n");
                sb.Append("\n");
            }


            if (GameManager.GM.Hider.childCount > 0)
            {
                sb.Append("[B2CCFF]-");
                sb.Append(LangManager.LM.getLang("hideteam"));
                sb.Append("-");
                sb.Append("(");
                sb.Append(GameManager.GM.Hider.childCount);
                sb.Append(")");
                sb.Append("[FFFFFF]");
                sb.Append("\n");
                for (int i = 0; i < GameManager.GM.Hider.childCount; i++)
                {
                    Player_Controller pc = GameManager.GM.Hider.GetChild(i).GetComponent<Player_Controller>();
                    if (pc.pv.instantiationData.Length >= 7)
                    {
                        string[] colors = ((string)pc.pv.instantiationData[6]).Split(':');
                        sb.Append("[");
                        sb.Append(ColorUtility.ToHtmlStringRGB(new Color(float.Parse(colors[0]), float.Parse(colors[1]), float.Parse(colors[2]))));
                        sb.Append("]");
                    }
                    else if (pc.pv.isMine && !pc.AI)
                    {
                        sb.Append("[B7F0B1]");
                    }
                    else
                    {
                        sb.Append("[FFFFFF]");
                    }
                    sb.Append(pc.PlayerName);
                    if (pc.AI)
                    {
                        sb.Append(" (AI)");
                    }
                    sb.Append("\n");
                }
            }
            GetComponent<UILabel>().text = sb.ToString();
        }
	}
}
