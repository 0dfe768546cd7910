// Stands in for NGUI's TweenAlpha: tweens the alpha of the UIRect (widget or panel) on its object.
using UnityEngine;

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    UIRect Rect
    {
        get
        {
            UIRect r = GetComponent<UIRect>();
            // The rect is looked up again on every access, whereas NGUI's TweenAlpha finds it once
            // and caches it.
            return r != null ? r : GetComponentInChildren<UIRect>();
        }
    }

    public float value
    {
        get
        {
            UIRect r = Rect;
            return r != null ? r.alpha : 1f;
        }
        set
        {
            UIRect r = Rect;
            if (r != null)
            {
                r.alpha = value;
            }
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = Mathf.Lerp(from, to, factor);
    }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha comp = Begin<TweenAlpha>(go, duration);
        comp.from = comp.value;
        comp.to = alpha;
        if (duration <= 0f)
        {
            comp.OnUpdate(1f, true);
            comp.enabled = false;
        }
        return comp;
    }
}
