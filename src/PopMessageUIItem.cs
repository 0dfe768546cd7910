/*
 * Pooled pop-up messages. Get recycles a hidden item from OldItems or instantiates the PopItem
 * prefab, then places, sizes and starts its fade tween. Show stacks general messages in Items and
 * moves older ones up. ShowTalk keeps at most MAX_TALK_NUM talk messages in TalkQueue. When a
 * tween finishes, its callback hides the item and returns it to OldItems. All three collections
 * are static and shared by every item.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class PopMessageUIItem : BaseUIItem
{
    public enum PopType
    {
        Non = 1,
        Warning,
        Success,
        Talk
    }
    #region
    /// <summary>
    /// This caps how many talk messages show at once; one more removes the oldest.
    /// </summary>
    static int MAX_TALK_NUM=2;
    public static List<PopMessageUIItem> Items = new List<PopMessageUIItem>();
    public static Queue<PopMessageUIItem> TalkQueue = new Queue<PopMessageUIItem>();
    public static Queue<PopMessageUIItem> OldItems = new Queue<PopMessageUIItem>();
    #endregion
    #region
    public UISprite back;

    public UILabel Text;

    public UIPlayTween PlayTween;

    public UIPanel Panel;

    public PopType popType = PopType.Non;
    #endregion
    public override void Start()
    {
        base.Start();
    }
    #region
    public void OnFinished()
    {
        Items.Remove(this);
        SelfGO.SetActive(false);
        OldItems.Enqueue(this);
    }
    public void OnFinshedTalk()
    {
        // Takes the head of TalkQueue rather than this item. Talk items are enqueued in display
        // order, so the head is the oldest.
        PopMessageUIItem pop = TalkQueue.Dequeue();
        pop.SelfGO.SetActive(false);
        OldItems.Enqueue(pop);
    }
    public static void HideStayShow()
    {
        // Plays the tween on every listed item, including ones shown with stay. Their tween was
        // disabled in Get, so they never finished before this call.
        foreach (PopMessageUIItem pop in Items)
        {
            pop.PlayTween.enabled = true;
            pop.PlayTween.Play(true);
        }
    }
    public static void Show(string text, PopType type = PopType.Success, bool stay = false)
    {
        PopMessageUIItem popItem = Get(text, Vector3.up * 150, type, "OnFinished", stay);
        if (popItem==null)
        {
            return;
        }
        switch (type)
        {
            case PopType.Success:
                popItem.Text.color = new Color(0.52f, 0.61f, 0.45f);
                break;
            case PopType.Warning:
                popItem.Text.color = new Color(1f, 0f, 0f);
                break;
        }
        foreach (PopMessageUIItem tempItem in Items)
        {
            // Each existing message moves up 55 before the new one is added at height 150, so the
            // newest is lowest. For example, three messages end at 260, 205 and 150.
            tempItem.SelfTF.localPosition += (Vector3.up * 55);
        }
        Items.Add(popItem);
    }
    public static void ShowTalk(string text)
    {
        PopMessageUIItem popItem = Get(text, Vector3.down * 280, PopType.Talk, "OnFinshedTalk");
        if (popItem == null)
        {
            return;
        }
        popItem.Text.color = Color.yellow;
        // When the queue is full, the oldest talk item is destroyed rather than pooled.
        if (TalkQueue.Count >= MAX_TALK_NUM)
        {
            PopMessageUIItem beginItem=TalkQueue.Dequeue();
            Destroy(beginItem.SelfGO);
        }
        foreach (PopMessageUIItem tempItem in TalkQueue)
        {
            tempItem.SelfTF.localPosition += (Vector3.up * 55);
        }
        TalkQueue.Enqueue(popItem);
    }
    public static PopMessageUIItem Get(string text, Vector3 pos, PopType popType, string OnFinshedFunc, bool stay = false)
    {
        PopMessageUIItem popItem = null;
        if (OldItems.Count > 0)
        {
            popItem = OldItems.Dequeue();
            popItem.PlayTween.resetIfDisabled = true;
            popItem.PlayTween.resetOnPlay = true;
            popItem.SelfGO.SetActive(true);
        }
        else
        {
            GameObject prefabGO = Instantiate(Resources.Load("UIPrefab/PopItem")) as GameObject;
            popItem = prefabGO.AddComponent<PopMessageUIItem>();
            popItem.Text = prefabGO.transform.Find("Label").GetComponent<UILabel>();
            popItem.back = prefabGO.transform.Find("Back").GetComponent<UISprite>();
            // popType is assigned only for a new instance; a recycled item keeps the value it was
            // created with.
            popItem.popType = popType;
            popItem.PlayTween = prefabGO.GetComponent<UIPlayTween>();
            popItem.Panel = prefabGO.GetComponent<UIPanel>();
        }
        if (popItem == null)
        {
            return null;
        }
        popItem.Panel.alpha = 1;
        popItem.PlayTween.enabled = !stay;
        popItem.PlayTween.onFinished.Clear();
        popItem.PlayTween.onFinished.Add(new EventDelegate(popItem, OnFinshedFunc));
        if (!stay)
        {
            popItem.PlayTween.Play(true);
        }
        switch (popType)
        {
            case PopType.Talk:
                popItem.back.spriteName = "bantouheidi";
                break;
            default:
                popItem.back.spriteName = "tishi";
                break;
        }
        popItem.SelfTF.parent = UICenter.instance.Root;
        popItem.SelfTF.localPosition = pos;
        popItem.SelfTF.localScale = Vector3.one;
        popItem.Text.text = text;
        // Background width estimate: 10 characters at font size 20 give 10*20+60 = 260. The result
        // is clamped to at least 200 and at most the screen width.
        int width = text.Length * popItem.Text.fontSize + 60;
        width = Mathf.Clamp(width, 200, Screen.width);
        popItem.back.width = width;
        return popItem;
    }
    #endregion


}
