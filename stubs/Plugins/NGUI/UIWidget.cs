// Stand-in for NGUI's UIWidget, UISprite and UILabel: a coloured, sized rectangle; a sprite by name; a text label.
using UnityEngine;

/// <summary>
/// A visible rectangle: colour (alpha is the colour's a), size in UI units and drawing depth.
/// </summary>
public class UIWidget : UIRect
{
    public Color color = Color.white;
    public int width = 100;
    public int height = 100;
    public int depth;

    /// <summary>The colour's alpha.</summary>
    public float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }

    /// <summary>
    /// With a set right anchor and a widget above, the width becomes the parent's width times relative plus absolute
    /// (the left edge stays put), never below 0.
    /// </summary>
    public override void UpdateAnchors()
    {
        UIWidget Parent = parent as UIWidget;
        if (!rightAnchor.IsSet || Parent == null) return;
        width = Mathf.Max(0, Mathf.RoundToInt(Parent.width * rightAnchor.relative + rightAnchor.absolute));
    }
}

/// <summary>A widget showing the atlas sprite named spriteName.</summary>
public class UISprite : UIWidget
{
    public string spriteName;
}

/// <summary>A widget showing text (NGUI's [i], [-] and [RRGGBB] markup is kept as written).</summary>
public class UILabel : UIWidget
{
    public string text = string.Empty;
}
