/*
 * A match-history row. The constructor caches labels under Item_<index>/Info. SetRaceRecord fills
 * them from one match record, or hides Info for null. ShowHide toggles the same Info object.
 */
using UnityEngine;

public class WatchRaceRecordUIITem : BaseItemUI
{
    public UILabel UserName;

    /// <summary>
    /// This field is not assigned by this class, so a subclass must set it before use.
    /// </summary>
    public UISprite Icon;

    public UILabel Data;

    public UILabel Time;

    public UILabel Rank;

    public UILabel MaxWight;

    public UILabel EateNum;

    public UILabel AliveTime;

    public UILabel DouNum;

    public Transform DouObj;

    public Transform Info;

    public GameObject SelfGo;

    public WatchRaceRecordUIITem(Transform parentTrans, int index)
    {
        // Info must exist, since SelfGo is read from it without a check; labels that are missing
        // below stay null.
        Info = Get(parentTrans, "Item_" + index + "/Info");
        SelfGo = Info.gameObject;
        DouObj = Get(Info, "DouNum/Dou");
        UserName = Get<UILabel>(Get(Info, "UserName"));
        Data = Get<UILabel>(Get(Info, "Data"));
        Time = Get<UILabel>(Get(Info, "Time"));
        Rank = Get<UILabel>(Get(Info, "Rank"));
        MaxWight = Get<UILabel>(Get(Info, "Maxwight"));
        EateNum = Get<UILabel>(Get(Info, "EatNum"));
        AliveTime = Get<UILabel>(Get(Info, "AliveTime"));
        DouNum = Get<UILabel>(Get(Info, "DouNum"));
    }

    public virtual void SetRaceRecord(usercmd.RetMatchList.MatchData matchData)
    {
        if (matchData == null)
        {
            Info.gameObject.SetActive(false);
        }
        else
        {
            Info.gameObject.SetActive(true);
            UserName.text = matchData.NickName;
            // Values above this threshold are treated as Unix timestamps and shown as a date plus
            // hour and minute. Smaller values go to GetOldTime, and the time label is cleared.
            if (matchData.Time > 1000000000)
            {
                Data.text = QQMath.FormatUnixTime(matchData.Time.ToString());
                Time.text = QQMath.FormatUnixTimeHourAndMin(matchData.Time.ToString());
            }
            else
            {
                Data.text = QQMath.GetOldTime(matchData.Time);
                Time.text = string.Empty;
            }
            // A rank of 0 and money of 0 both show "--", and zero money also hides DouObj.
            Rank.text = matchData.Rank == 0 ? "--" : matchData.Rank.ToString();
            MaxWight.text = QQMath.GetWight(matchData.Weight);
            EateNum.text = matchData.EatNum.ToString();
            AliveTime.text = QQMath.GetTime(matchData.LiveTime);
            DouNum.text = matchData.Money == 0 ? "--" : matchData.Money.ToString();
            DouObj.gameObject.SetActive(matchData.Money == 0 ? false : true);
        }
    }

    public void ShowHide(bool isshow)
    {
        SelfGo.SetActive(isshow);
    }
}
