/*
 * Keeps a UI widget at a readable size over its parent by scaling with CameraFollow.Size times Key
 * divided by the parent's scale, clamped to 0.001 to 0.017, and shows it only while the parent's x
 * scale exceeds 1.2.
 */
using UnityEngine;

public class TargetFriendsScale : MonoBehaviour
{
    public UIWidget widget;
    public Transform Parent;
    public float Scale = 0.02f;
    public float Key = 0.002f;           //比例
    void Start()
    {
        Parent = this.transform.parent;
        this.transform.localPosition = new Vector3(0, 0.5f, -0.001f);
        widget = GetComponent<UIWidget>();
        widget.alpha = 0;
    }

    void Update()
    {
        transform.localScale = Vector3.one * Mathf.Clamp( CameraFollow.Size*Key/Parent.localScale.x, 0.001f,0.017f);

        if (transform.parent.localScale.x > 1.2f)
        {
            widget.alpha = 1;
        }
        else widget.alpha = 0;

    }
}
