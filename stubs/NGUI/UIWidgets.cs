// Stand-in for NGUI's widgets (UIRect, UIWidget, UILabel, UISprite, UITexture, UIPanel): they keep
// the values set on them; nothing is drawn.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

    public Color color = Color.white;
    public Pivot pivot = Pivot.Center;
    public int width = 100;
    public int height = 100;

    public override float alpha { get { return color.a; } set { color.a = value; } }

    /// <summary>
    /// Empty here; NGUI's SetDirty marks the widget so that its draw call is rebuilt, but this stub
    /// draws nothing.
    /// </summary>
    public void SetDirty() { }
}

public class UILabel : UIWidget
{
    public string text = "";
    public int spacingY;
}

public class UISprite : UIWidget
{
    public string spriteName;
    public float fillAmount = 1f;
}

public class UITexture : UIWidget
{
    public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
    public Texture mainTexture;
}

public class UIPanel : UIRect
{
    float mAlpha = 1f;
    public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
}
