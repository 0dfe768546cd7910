/*
 * A race-record row that also shows the record's icon, which the base watch-record row leaves
 * unassigned.
 */
using UnityEngine;

public class RaceRecordUIItem : WatchRaceRecordUIITem
{
    public RaceRecordUIItem(Transform parentTrans, int index)
        : base(parentTrans, index)
    {
        Icon = Get<UISprite>(Get(Info, "Icon"));
    }

    public override void SetRaceRecord(usercmd.RetMatchList.MatchData matchData)
    {
        base.SetRaceRecord(matchData);
        if (matchData != null)
        {
            Icon.spriteName = matchData.Icon.ToString();
        }
    }
}
