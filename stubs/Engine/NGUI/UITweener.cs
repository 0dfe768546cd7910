// Stands in for NGUI's UITweener: the base of tweens. Enabled, it runs from its start to its end value
// over duration seconds of frame time (after delay), applies the value each frame, then disables itself
// and runs onFinished with UITweener.current set.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public static UITweener current;

    public float delay = 0f;
    public float duration = 1f;
    public int tweenGroup = 0;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    bool mStarted = false;
    float mStartTime = 0f;
    float mAmountPerDelta = 1f;
    float mFactor = 0f;

    float amountPerDelta
    {
        get { return Mathf.Abs(duration > 0f ? 1f / duration : 1000f) * Mathf.Sign(mAmountPerDelta); }
    }

    protected virtual void Start()
    {
        Update();
    }

    protected void Update()
    {
        if (!mStarted)
        {
            mStarted = true;
            mStartTime = Time.time + delay;
        }
        if (Time.time < mStartTime)
        {
            return;
        }
        mFactor += amountPerDelta * Time.deltaTime;
        if (duration == 0f || mFactor > 1f || mFactor < 0f)
        {
            mFactor = Mathf.Clamp01(mFactor);
            OnUpdate(mFactor, true);
            enabled = false;
            if (current == null)
            {
                current = this;
                // One-shot delegates run once; the others stay for the next play.
                List<EventDelegate> run = onFinished;
                onFinished = new List<EventDelegate>();
                EventDelegate.Execute(run);
                foreach (EventDelegate ed in run)
                {
                    if (ed != null && !ed.oneShot && !onFinished.Contains(ed))
                    {
                        onFinished.Add(ed);
                    }
                }
                current = null;
            }
        }
        else
        {
            OnUpdate(Mathf.Clamp01(mFactor), false);
        }
    }

    protected void OnDisable()
    {
        mStarted = false;
    }

    public void PlayForward()
    {
        Play(true);
    }

    public void Play(bool forward)
    {
        mAmountPerDelta = forward ? 1f : -1f;
        enabled = true;
        Update();
    }

    // Back to the start of the current direction, with that value applied.
    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = mAmountPerDelta < 0f ? 1f : 0f;
        OnUpdate(mFactor, false);
    }

    protected abstract void OnUpdate(float factor, bool isFinished);

    public static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null)
        {
            comp = go.AddComponent<T>();
        }
        comp.mStarted = false;
        comp.duration = duration;
        comp.mFactor = 0f;
        comp.mAmountPerDelta = 1f;
        comp.enabled = true;
        return comp;
    }
}
