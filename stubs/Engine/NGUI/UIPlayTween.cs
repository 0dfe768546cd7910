// Stands in for NGUI's UIPlayTween: plays the tweens of its own object of one tween
// group, and runs onFinished with UIPlayTween.current set once all of them have finished.
using System.Collections.Generic;
using UnityEngine;

public class UIPlayTween : MonoBehaviour
{
    public static UIPlayTween current;

    public int tweenGroup = 0;
    public bool resetOnPlay = false;
    public bool resetIfDisabled = false;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    int mActive = 0;

    public void Play(bool forward)
    {
        mActive = 0;
        if (!gameObject.activeInHierarchy)
        {
            return;
        }
        UITweener[] tweens = gameObject.GetComponents<UITweener>();
        foreach (UITweener tw in tweens)
        {
            if (tw.tweenGroup != tweenGroup)
            {
                continue;
            }
            ++mActive;
            if (resetOnPlay || (resetIfDisabled && !tw.enabled))
            {
                tw.Play(forward);
                tw.ResetToBeginning();
            }
            EventDelegate.Add(tw.onFinished, OnFinished, true);
            tw.Play(forward);
        }
    }

    void OnFinished()
    {
        if (--mActive == 0 && current == null)
        {
            current = this;
            EventDelegate.Execute(onFinished);
            current = null;
        }
    }
}
