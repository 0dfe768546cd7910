// Stands in for NGUI's UIWidget: a UI element's colour, alpha, size and depth (nothing is drawn).
using UnityEngine;

public class UIWidget : UIRect
{
    Color mColor = Color.white;

    public int depth { get; set; }
    public int width { get; set; } = 100;
    public int height { get; set; } = 100;

    public Color color
    {
        get { return mColor; }
        set { mColor = value; }
    }

    public override float alpha
    {
        get { return mColor.a; }
        set { mColor.a = value; }
    }

    // UIWidget's version: snaps the local position to whole units and the scale to +-1.
    public virtual void MakePixelPerfect()
    {
        Vector3 pos = transform.localPosition;
        transform.localPosition = new Vector3(Mathf.Round(pos.x), Mathf.Round(pos.y), Mathf.Round(pos.z));
        Vector3 ls = transform.localScale;
        transform.localScale = new Vector3(Mathf.Sign(ls.x), Mathf.Sign(ls.y), 1f);
    }
}
