/*
 * Keeps a widget 0.8 units below its parent at the same camera-relative scale as the other target
 * labels; it starts hidden, and only ShowHide changes its visibility.
 */
using UnityEngine;

public class TargetMicScale : MonoBehaviour
{
    public UIWidget widget;
    public Transform Parent;
    public float Scale = 0.02f;
    public float Key = 0.002f;           //比例
    void Awake()
    {
        widget = GetComponent<UIWidget>();
        widget.alpha = 0;
    }

    void Start()
    {
        Parent = transform.parent;
        transform.localPosition = new Vector3(0, -0.8f, -0.001f);
    }

    void Update()
    {
        transform.localScale = Vector3.one * Mathf.Clamp(CameraFollow.Size * Key / Parent.localScale.x, 0.001f, 0.017f);
    }

    public void ShowHide(bool show)
    {
        if (show)
        {
            widget.alpha = 1;
        }
        else widget.alpha = 0;
    }
}
