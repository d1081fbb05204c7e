// Stand-in for NGUI (outside code no registry serves): only the members this project calls.
// Widgets and panels hold their state; nothing is drawn.
using System;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    /// <summary>The object an edge of the rectangle is anchored to.</summary>
    [Serializable]
    public class AnchorPoint
    {
        public Transform target;
    }

    public AnchorPoint topAnchor = new AnchorPoint();
    public AnchorPoint bottomAnchor = new AnchorPoint();
    public AnchorPoint leftAnchor = new AnchorPoint();
    public AnchorPoint rightAnchor = new AnchorPoint();
}

public class UIWidget : UIRect
{
    public int width = 100;
    public int height = 100;
    public Color color = Color.white;

    public float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }
}

public abstract class UIBasicSprite : UIWidget
{
    public enum Type
    {
        Simple,
        Sliced,
        Tiled,
        Filled,
        Advanced,
    }

    public Type type = Type.Simple;
    [SerializeField] float mFillAmount = 1f;

    public float fillAmount
    {
        get { return mFillAmount; }
        set { mFillAmount = Mathf.Clamp01(value); }
    }
}

public class UISprite : UIBasicSprite
{
}

public class UITexture : UIBasicSprite
{
    public Texture mainTexture;
}

public class UILabel : UIWidget
{
    public enum Overflow
    {
        ShrinkContent,
        ClampContent,
        ResizeFreely,
        ResizeHeight,
    }

    public string text = "";
    public int fontSize = 16;
    public Overflow overflowMethod = Overflow.ShrinkContent;
}

public class UIPanel : UIRect
{
    public int depth;
}
