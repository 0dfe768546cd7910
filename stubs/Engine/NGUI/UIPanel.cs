// Stands in for NGUI's UIPanel: groups widgets; its alpha fades them all (nothing is drawn).
using UnityEngine;

public class UIPanel : UIRect
{
    float mAlpha = 1f;

    public override float alpha
    {
        get { return mAlpha; }
        set { mAlpha = Mathf.Clamp01(value); }
    }
}
