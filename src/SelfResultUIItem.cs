/*
 * The local player's own result row, which shows OutLabel instead when there is no data.
 */
using UnityEngine;

public class SelfResultUIItem : BaseRankUIItem
{
    GameObject NORankObj;
    public SelfResultUIItem(Transform parentTrans)
        : base(parentTrans)
    {
        NORankObj = parentTrans.Find("OutLabel").gameObject;
    }

    public override void SetRankData(PlayerResultData data)
    {
        base.SetRankData(data);
        NORankObj.SetActive(data == null ? true : false);
    }
}
