// Stand-in for NGUI: the widgets the scripts set (labels, textures, sliders, buttons, the chat list) as plain
// holders the host reads to print the screen.
using System.Collections.Generic;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
    float a = 1f;
    public Color color { get; set; } = Color.white;
    public override float alpha { get { return a; } set { a = value; } }
    public virtual Texture mainTexture { get; set; }
}

public class UILabel : UIWidget
{
    public string text { get; set; } = "";
    public bool multiLine { get; set; } = true;
}

public class UIBasicSprite : UIWidget { }

public class UITexture : UIBasicSprite
{
    Texture tex;
    public override Texture mainTexture { get { return tex; } set { tex = value; } }
}

public class UIWidgetContainer : MonoBehaviour { }

public class UIProgressBar : UIWidgetContainer
{
    /// <summary>
    /// NGUI's progress bar clamps value to 0–1 and raises its change notifications; this stub only
    /// stores the number as given.
    /// </summary>
    public float value { get; set; }
}

public class UISlider : UIProgressBar { }

public class UIButtonColor : UIWidgetContainer
{
    public Color defaultColor { get; set; } = Color.white;
}

public class UIButton : UIButtonColor { }

public class UITextList : MonoBehaviour
{
    public readonly List<string> lines = new List<string>();
    public void Add(string text) { lines.Add(text); }
}

public static class NGUITools
{
    public static void SetChildLayer(Transform t, int layer)
    {
        for (int i = 0; i < t.childCount; i++)
        {
            Transform c = t.GetChild(i);
            c.gameObject.layer = layer;
            SetChildLayer(c, layer);
        }
    }

    public static void DestroyChildren(Transform t)
    {
        for (int i = 0; i < t.childCount; i++) Object.Destroy(t.GetChild(i).gameObject);
    }
}
