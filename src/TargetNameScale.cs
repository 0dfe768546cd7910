/*
 * Sets up a name label's font, size and depth, and each frame shrinks it as the parent grows:
 * parent scale 1 gives 0.01066, and the 0.002 floor is reached near scale 9.66.
 */
using UnityEngine;

public class TargetNameScale : MonoBehaviour
{
    public Transform SelfTF;
    public Transform Parent;
    public UILabel NameText;
    void Awake()
    {
        NameText = GetComponent<UILabel>();

        if (GameData.LocalFont != null)
        {
            NameText.trueTypeFont = GameData.LocalFont;
        }
        NameText.fontSize = 60;
        NameText.height = 60;
        NameText.depth = 120;
    }
    void Start()
    {
        SelfTF = transform;
        Parent = SelfTF.parent;
    }

    void LateUpdate()
    {

        SelfTF.localScale = Vector3.one * Mathf.Clamp(0.01166f - Parent.localScale.x * 0.001f, 0.002f, 0.015f);

    }
}
