// Stands in for NGUI's UIPopupList: a drop-down list of items with data; picking an item (setting value)
// runs onChange with UIPopupList.current set. The list itself is never shown.
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : MonoBehaviour
{
    public static UIPopupList current;

    public List<string> items = new List<string>();
    public List<object> itemData = new List<object>();
    public List<EventDelegate> onChange = new List<EventDelegate>();

    string mSelectedItem;
    bool mExecuting;

    // Setting a different item runs onChange; this is also how the host picks an item.
    public string value
    {
        get { return mSelectedItem; }
        set
        {
            if (mSelectedItem != value)
            {
                mSelectedItem = value;
                if (mSelectedItem != null && !mExecuting)
                {
                    mExecuting = true;
                    UIPopupList old = current;
                    current = this;
                    EventDelegate.Execute(onChange);
                    current = old;
                    mExecuting = false;
                }
            }
        }
    }

    // At Start a list with no selection takes its first item; a selection made before is kept, and runs nothing.
    protected void Start()
    {
        if (string.IsNullOrEmpty(mSelectedItem) && items.Count > 0)
        {
            value = items[0];
        }
    }

    public object data
    {
        get
        {
            int index = items.IndexOf(mSelectedItem);
            return index > -1 && index < itemData.Count ? itemData[index] : null;
        }
    }

    public void Clear()
    {
        items.Clear();
        itemData.Clear();
    }

    public void AddItem(string text, object data)
    {
        items.Add(text);
        itemData.Add(data);
    }
}
