// Stands in for NGUI's UIEventListener: turns the NGUI messages reaching its GameObject into delegate calls.
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);

    public VoidDelegate onSubmit;
    public VoidDelegate onClick;

    public void OnSubmit()
    {
        onSubmit?.Invoke(gameObject);
    }

    public void OnClick()
    {
        onClick?.Invoke(gameObject);
    }

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        return listener != null ? listener : go.AddComponent<UIEventListener>();
    }
}
