// Stands in for NGUI's UISprite: a widget showing an atlas sprite by name (no atlas is held).
public class UISprite : UIWidget
{
    string mSpriteName = "";

    public string spriteName
    {
        get { return mSpriteName; }
        set { mSpriteName = value ?? ""; }
    }
}
