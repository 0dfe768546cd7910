// Stands in for NGUI's UIInput: an input field holding its value, shown on its label (the default text
// while empty); the host types by setting value and submits with Submit().
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public enum InputType
    {
        Standard,
        AutoCorrect,
        Password,
    }

    public enum Validation
    {
        None,
        Integer,
        Float,
        Alphanumeric,
        Username,
        Name,
    }

    public static UIInput current;

    public UILabel label;
    public InputType inputType = InputType.Standard;
    public Validation validation = Validation.None;
    public List<EventDelegate> onSubmit = new List<EventDelegate>();
    public List<EventDelegate> onChange = new List<EventDelegate>();

    string mValue = "";
    string mDefaultText = "";
    bool mDoInit = true;

    public string defaultText
    {
        get
        {
            Init();
            return mDefaultText;
        }
        set
        {
            Init();
            mDefaultText = value;
            UpdateLabel();
        }
    }

    public string value
    {
        get
        {
            Init();
            return mValue;
        }
        set
        {
            Init();
            value ??= "";
            if (mValue != value)
            {
                mValue = value;
                UpdateLabel();
                if (current == null)
                {
                    current = this;
                    EventDelegate.Execute(onChange);
                    current = null;
                }
            }
        }
    }

    // As NGUI: Start sets value to itself, which redraws the label only if the value changed.
    protected void Start()
    {
        Init();
    }

    // As NGUI: the label's text at first use becomes the default text.
    void Init()
    {
        if (mDoInit && label != null)
        {
            mDoInit = false;
            mDefaultText = label.text;
        }
    }

    public void UpdateLabel()
    {
        if (label != null)
        {
            Init();
            label.text = mValue.Length == 0 ? mDefaultText
                : inputType == InputType.Password ? new string('*', mValue.Length) : mValue;
        }
    }

    // What NGUI does when the player presses Enter (or Done on the keyboard): runs onSubmit with current set.
    public void Submit()
    {
        if (gameObject.activeInHierarchy && current == null)
        {
            current = this;
            EventDelegate.Execute(onSubmit);
            current = null;
        }
    }
}
