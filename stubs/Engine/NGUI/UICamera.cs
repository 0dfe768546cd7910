// Stands in for NGUI's UICamera: the UI camera's touch state, and Notify, through which the host
// sends NGUI's touch messages (OnPress, OnDrag, OnClick, ...) to the GameObject under the touch.
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class UICamera : MonoBehaviour
{
    public static Camera currentCamera;
    // Screen position of the last touch, and the world point it hit; the host sets both before a Notify.
    public static Vector2 lastTouchPosition;
    public static Vector3 lastWorldPosition;

    protected void Awake()
    {
        currentCamera = GetComponent<Camera>();
    }

    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go != null && go.activeInHierarchy)
        {
            go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
        }
    }
}
