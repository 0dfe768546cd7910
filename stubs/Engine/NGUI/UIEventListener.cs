// Stands in for NGUI's UIEventListener: turns the NGUI messages reaching its GameObject into delegate calls.
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);
    public delegate void VectorDelegate(GameObject go, Vector2 delta);

    public VoidDelegate onSubmit;
    public VoidDelegate onClick;
    public BoolDelegate onPress;
    public BoolDelegate onSelect;
    public VectorDelegate onDrag;

    public void OnSubmit()
    {
        onSubmit?.Invoke(gameObject);
    }

    public void OnClick()
    {
        onClick?.Invoke(gameObject);
    }

    public void OnPress(bool isPressed)
    {
        onPress?.Invoke(gameObject, isPressed);
    }

    public void OnSelect(bool selected)
    {
        onSelect?.Invoke(gameObject, selected);
    }

    public void OnDrag(Vector2 delta)
    {
        onDrag?.Invoke(gameObject, delta);
    }

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        return listener != null ? listener : go.AddComponent<UIEventListener>();
    }
}
