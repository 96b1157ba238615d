// Stand-in for NGUI's UIRect: the base of NGUI's rectangles, with its parent rectangle and a right-edge anchor.
using System.Globalization;
using UnityEngine;

/// <summary>
/// A rectangle of the UI. parent is the nearest UIRect above it; rightAnchor ties its right edge to the parent's width.
/// </summary>
public class UIRect : MonoBehaviour
{
    /// <summary>
    /// Where the right edge sits: at relative times the parent's width plus absolute units. Unset until Set is called.
    /// </summary>
    public class AnchorPoint
    {
        internal UIRect Owner;
        internal bool IsSet;
        public float relative;
        public float absolute;

        /// <summary>Anchors the edge and moves it there at once.</summary>
        public void Set(float Relative, float Absolute)
        {
            relative = Relative;
            absolute = Absolute;
            IsSet = true;
            Owner.UpdateAnchors();
        }

        public override string ToString()
        {
            return IsSet ? "relative " + relative.ToString("F3", CultureInfo.InvariantCulture) + ", absolute " + absolute.ToString("F3", CultureInfo.InvariantCulture) : "none";
        }
    }

    private AnchorPoint Anchor;

    /// <summary>The right edge's anchor (made on first use, so a copy of the rect gets its own).</summary>
    public AnchorPoint rightAnchor
    {
        get
        {
            if (Anchor == null) Anchor = new AnchorPoint { Owner = this };
            return Anchor;
        }
    }

    /// <summary>The nearest UIRect on an object above this one; null at the top.</summary>
    public UIRect parent
    {
        get
        {
            for (Transform Above = transform.parent; Above != null; Above = Above.parent)
            {
                UIRect Rect = Above.GetComponent<UIRect>();
                if (Rect != null) return Rect;
            }
            return null;
        }
    }

    /// <summary>Moves the anchored edges to where their anchors say; a rect without size has nothing to move.</summary>
    public virtual void UpdateAnchors()
    {
    }
}
