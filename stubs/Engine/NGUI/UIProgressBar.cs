// Stands in for NGUI's UIProgressBar: holds a value from 0 to 1 (nothing is drawn).
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
    float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set { mValue = Mathf.Clamp01(value); }
    }
}
