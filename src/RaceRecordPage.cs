/*
 * Shows up to 20 race records in a fixed set of row items built once in AddScript. Open sorts the
 * shared UINetData.Instance.MatchList.Datas in place and fills the first min(count, 20) rows,
 * passing null to the others. If no list has arrived, every row is cleared.
 */
using UnityEngine;
using System.Collections.Generic;
using usercmd;

public class RaceRecordPage : BaseUIPanel
{
    int Max_RaceRecord = 20;
    RaceRecordUIItem[] raceRecordItems;
    UIScrollView ScrollView;
    public override void Awake()
    {
        base.Awake();
        AddScript();
    }

    public void AddScript()
    {
        Transform temp = Get(transform, "ScrollGroup/Scroll");

        ScrollView = temp.GetComponent<UIScrollView>();
        raceRecordItems = new RaceRecordUIItem[Max_RaceRecord];
        for (int i = 0; i < Max_RaceRecord; i++)
        {
            raceRecordItems[i] = new RaceRecordUIItem(temp, i);
        }
    }

    /// <summary>
    /// Orders by descending Time: with one.Time 100 and two.Time 200 it returns 100, so two comes
    /// first.
    /// </summary>
    int Compare(RetMatchList.MatchData one, RetMatchList.MatchData two)
    {
        return (int)(two.Time - one.Time);
    }

    public override void Open()
    {
        base.Open();
        if ((UINetData.Instance.MatchList) != null && (UINetData.Instance.MatchList.Datas) != null)
        {
            int number = Mathf.Min(UINetData.Instance.MatchList.Datas.Count, Max_RaceRecord);
            List<RetMatchList.MatchData> list = UINetData.Instance.MatchList.Datas;
            list.Sort(Compare);
            for (int i = 0; i < Max_RaceRecord; i++)
            {
                if (i < number)
                    raceRecordItems[i].SetRaceRecord(list[i]);
                else raceRecordItems[i].SetRaceRecord(null);
            }
            // The scroll view is reset only after rows were filled from data.
            if (ScrollView != null)
            {
                ScrollView.ResetPosition();
            }
        }
        else
        {
            for (int i = 0; i < Max_RaceRecord; i++)
            {
                raceRecordItems[i].SetRaceRecord(null);
            }
        }
    }
}
