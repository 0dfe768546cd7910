/*
 * A process-wide store for the latest server replies the UI displays: relation statistics, fan,
 * black and follow lists, rank lists, player detail info and personal bests. Each value is a plain
 * slot that returns whatever was assigned last, or its default until first set. Access goes only
 * through the lazily created Instance, because the constructor is private.
 */
using com.google.zxing;
using com.google.zxing.common;
using usercmd;

public class UINetData {
    private UINetData() { }
    private static UINetData _netData = null;
    public int MaxTop
    {
        get { return _maxTop; }
        set { _maxTop = value; }
    }
    public int EndTop
    {
        get;
        set;
    }
    public int MaxEat
    {
        get { return _maxEat; }
        set { _maxEat = value; }
    }
    public ulong MaxWight
    {
        get { return _maxWight; }
        set { _maxWight = value; }
    }
    public RetAddWatcher AddWatcher
    {
        get { return _addWatcher; }
        set { _addWatcher = value; }
    }
    public RetMatchList MatchList
    {
        get { return _matchList; }
        set { _matchList = value; }
    }
    public RetFollowList WorldFollowList
    {
        get { return _worldFollowList; }
        set { _worldFollowList = value; }
    }
    public RetDetailInfo OtherPlayerDetailInfo
    {
        get { return _playerDetailInfo; }
        set { _playerDetailInfo = value; }
    }
    /// <summary>
    /// The player's own detail info is kept apart from OtherPlayerDetailInfo, so viewing another
    /// player does not replace it.
    /// </summary>
    public RetDetailInfo SelfPlayerDetailInfo
    {
        get;
        set;
    }
    /// <summary>
    /// Resets only AddWatcher; every other stored reply is kept.
    /// </summary>
    public void Clear() {
        AddWatcher = null;
    }
    /// <summary>
    /// Created on first access and kept for the life of the process.
    /// </summary>
    public static UINetData Instance {
        get {
            if (_netData == null) {
                _netData = new UINetData();
            }
            return _netData;
        }
    }
    /// <summary>
    /// Returns true when the first user's State is greater than the second's.
    /// </summary>
    private bool Compare(RetFansList.FanUser one, RetFansList.FanUser two) {
        return one.State > two.State;
    }
    private bool Compare(RetBlackList.BlackUser one, RetBlackList.BlackUser two) {
        return one.State > two.State;
    }
    private RetRelationStat _relationStat;
    private RetFansList _fanList;
    private RetBlackList _blackList;
    private int _maxTop = 0;
    private int _maxEat = 0;
    private ulong _maxWight = 0;
    private RetDetailInfo _playerDetailInfo;
    private RetFollowList _worldFollowList;
    private RetMatchList _matchList;
    private RetAddWatcher _addWatcher;
    public RetRelationStat RelationStat
    {
        get
        {
            return _relationStat;
        }
        set
        {
            _relationStat = value;
        }
    }
    public RetFansList FanList
    {
        get
        {
            return _fanList;
        }
        set
        {
            _fanList = value;
        }
    }
    public RetBlackList BlackList
    {
        get
        {
            return _blackList;
        }
        set
        {
            _blackList = value;
            // Assigning a list sorts its players in place by BeEatNum, highest first. Example:
            // counts 3, 7, 5 become 7, 5, 3. Assigning null skips the sort, and a list whose
            // players field is null throws.
            if (_blackList != null) {
                _blackList.players.Sort((RetBlackList.BlackUser a, RetBlackList.BlackUser b) => { return b.BeEatNum.CompareTo(a.BeEatNum); });
            }
        }
    }

    private RetCheckFollows _retCheckFollows;
    public RetCheckFollows CheckFollows
    {
        get
        {
            return _retCheckFollows;
        }
        set
        {
            _retCheckFollows = value;
        }
    }

    private RetEatNumRankList _eatNumList;
    public RetEatNumRankList EatNumList
    {
        get
        {
            return _eatNumList;
        }
        set
        {
            _eatNumList = value;
        }
    }

    private RetFansNumRankList _fanNumList;
    public RetFansNumRankList FanNumList
    {
        get
        {
            return _fanNumList;
        }
        set
        {
            _fanNumList = value;
        }
    }

    private RetStarsNumRankList _starNumList;
    public RetStarsNumRankList StarNumList
    {
        get
        {
            return _starNumList;
        }
        set
        {
            _starNumList = value;
        }
    }
}
