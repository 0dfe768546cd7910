// Stands in for NGUI's UILabel: a widget holding its text and font settings.
using UnityEngine;

public class UILabel : UIWidget
{
    public enum Overflow
    {
        ShrinkContent,
        ClampContent,
        ResizeFreely,
        ResizeHeight,
    }

    string mText = "";

    public string text
    {
        get { return mText; }
        set { mText = value ?? ""; }
    }

    public int fontSize { get; set; } = 16;
    public Overflow overflowMethod { get; set; }
    public Font trueTypeFont { get; set; }
}
