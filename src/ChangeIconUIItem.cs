using UnityEngine;

/// <summary>
/// Wraps one icon cell, a child named "Group_" plus its index. It makes the cell clickable and
/// swaps its background sprite to show whether this is the chosen icon.
/// </summary>
public class ChangeIconUIItem {

    UISprite DoomBK;
    UISprite Icon;
    Transform self;
    Collider collider;

    private string noDoomStr = string.Empty;
    private string DoomStr = "xuanze";

    public ChangeIconUIItem(Transform parentTrans, int index) {
        // For index 2 this looks up "Group_2". That child must exist, must carry a UISprite, and
        // must have an "Icon" child.
        self = parentTrans.Find("Group_" + index);
        // The added BoxCollider lets NGUI deliver clicks to the ChangeIconButton added next, which
        // calls Doom with this index.
        collider = self.gameObject.AddComponent<BoxCollider>();
        ChangeIconButton button = self.gameObject.AddComponent<ChangeIconButton>();
        button.Button = ChangeIconButton.ButtonType.Doom;
        button.SetIndex(index);

        DoomBK = self.gameObject.GetComponent<UISprite>();
        noDoomStr = DoomBK.spriteName;
        Icon = self.Find("Icon").gameObject.GetComponent<UISprite>();
    }

    /// <summary>
    /// Update(true) shows the "xuanze" sprite, and Update(false) restores the sprite the cell had
    /// in the scene.
    /// </summary>
    public void Update(bool isDoom) {
        DoomBK.spriteName = isDoom ? DoomStr:noDoomStr;
    }

}
