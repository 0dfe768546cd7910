namespace common
{
    /// <summary>
    /// One row of the rank list. EatNum is the total of the ranked count (food eaten, fans or
    /// praise), Add its increase over the period, Rank the 1-based place.
    /// </summary>
    public class RankUserInfo
    {
        public ulong ID;
        public bool isSelf;
        public uint Sex;
        public uint Icon;
        public string UserName;
        public uint Rank;
        public uint Add;
        public uint EatNum;
    }
}
