// Stands in for NGUI's UIToggle: a checkbox or, with a group, a radio button; a click flips it and
// onChange runs with UIToggle.current set.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
    public static List<UIToggle> list = new List<UIToggle>();
    public static UIToggle current;

    // Toggles of the same non-zero group are exclusive: turning one on turns the others off.
    public int group = 0;
    public bool startsActive = false;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    bool mIsActive = true;
    bool mStarted = false;

    // Before Start the value is only stored; Start applies it (and runs onChange), as NGUI does.
    public bool value
    {
        get { return mStarted ? mIsActive : startsActive; }
        set
        {
            if (!mStarted)
            {
                startsActive = value;
            }
            else if (group == 0 || value)
            {
                Set(value);
            }
        }
    }

    protected void OnEnable()
    {
        list.Add(this);
    }

    protected void OnDisable()
    {
        list.Remove(this);
    }

    protected void Start()
    {
        if (!mStarted)
        {
            mIsActive = !startsActive;
            mStarted = true;
            Set(startsActive);
        }
    }

    public void OnClick()
    {
        if (enabled && (collider == null || collider.enabled))
        {
            value = !value;
        }
    }

    void Set(bool state)
    {
        if (!mStarted)
        {
            mIsActive = startsActive = state;
        }
        if (!mStarted || mIsActive == state)
        {
            return;
        }
        if (group != 0 && state)
        {
            foreach (UIToggle t in list.ToArray())
            {
                if (t != this && t.group == group)
                {
                    t.Set(false);
                }
            }
        }
        mIsActive = state;
        if (current == null)
        {
            current = this;
            EventDelegate.Execute(onChange);
            current = null;
        }
    }
}
