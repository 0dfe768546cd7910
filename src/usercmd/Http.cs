// HTTP message-API replies (message numbers in usercmd.MsgType) and the shared error reply; shared with the server stand-in.
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf;

namespace usercmd
{
    // Message 25 on HTTP and room TCP; RetCode 0 means success.
    [ProtoContract]
    public class RetErrorMsg : IExtensible
    {
        /// <summary>
        /// Tag 1 on the wire; protobuf-net matches fields by these numbers, not by member names, so
        /// renumbering a member stops it reading what the peer sends.
        /// </summary>
        [ProtoMember(1)] public uint RetCode { get; set; }
        /// <summary>
        /// Holds fields whose tags this class does not declare, so they are kept when the message
        /// is written out again.
        /// </summary>
        private IExtension extensionObject;
        /// <summary>
        /// protobuf-net reaches the store through IExtensible; the helper creates it only when
        /// createIfMissing is true, so a message without unknown fields carries none.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// Id, Account and Password sit at tags 1 to 3 in the same order and types as the first three
    /// members of RetDetailInfo, so the two layouts agree on that prefix.
    /// </summary>
    [ProtoContract]
    public class RetLoginMsg : IExtensible
    {
        [ProtoMember(1)] public ulong Id { get; set; }
        /// <summary>
        /// DefaultValue("") pairs with the "" initializer: protobuf-net leaves out a value equal to
        /// the declared default, and a reply that omits the field reads back as "" rather than
        /// null, so callers need no null check.
        /// </summary>
        [ProtoMember(2), DefaultValue("")] public string Account { get; set; } = "";
        [ProtoMember(3), DefaultValue("")] public string Password { get; set; } = "";
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    // Location packs country << 16 | city.
    [ProtoContract]
    public class RetDetailInfo : IExtensible
    {
        [ProtoMember(1)] public ulong Id { get; set; }
        [ProtoMember(2), DefaultValue("")] public string Account { get; set; } = "";
        [ProtoMember(3), DefaultValue("")] public string Password { get; set; } = "";
        [ProtoMember(4), DefaultValue("")] public string Email { get; set; } = "";
        [ProtoMember(5), DefaultValue("")] public string Sign { get; set; } = "";
        [ProtoMember(6)] public uint Icon { get; set; }
        [ProtoMember(7)] public uint Sex { get; set; }
        [ProtoMember(8)] public uint Age { get; set; }
        /// <summary>
        /// For country 3 and city 7 the value is 3 &lt;&lt; 16 | 7 = 196615; Location &gt;&gt; 16
        /// gives the country back and Location &amp; 0xFFFF the city, so the city must fit in 16
        /// bits.
        /// </summary>
        [ProtoMember(9)] public uint Location { get; set; }
        [ProtoMember(10)] public bool ShowPos { get; set; }
        [ProtoMember(11)] public bool CanModify { get; set; }
        [ProtoMember(12)] public bool IsFollow { get; set; }
        [ProtoMember(13)] public uint Level { get; set; }
        [ProtoMember(14)] public uint Scores { get; set; }
        [ProtoMember(15)] public uint Money { get; set; }
        [ProtoMember(16)] public uint PlayNum { get; set; }
        [ProtoMember(17)] public uint FirstNum { get; set; }
        [ProtoMember(18)] public uint EatNum { get; set; }
        [ProtoMember(19)] public uint MaxEatNum { get; set; }
        /// <summary>
        /// Unlike the uint tallies around it this is 64-bit, as is Weight in
        /// RetMatchList.MatchData.
        /// </summary>
        [ProtoMember(20)] public ulong MaxWeight { get; set; }
        [ProtoMember(21)] public uint StarNum { get; set; }
        [ProtoMember(22)] public uint FollowNum { get; set; }
        [ProtoMember(23)] public uint FansNum { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [ProtoContract]
    public class RetMatchList : IExtensible
    {
        /// <summary>
        /// A get-only list: protobuf-net adds each repeated element to the instance created here,
        /// so the property needs no setter and is an empty list, not null, when the reply has no
        /// entries.
        /// </summary>
        [ProtoMember(1)] public List<MatchData> Datas { get; } = new List<MatchData>();
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

        /// <summary>
        /// Tag numbers restart at 1 inside this nested contract; each element of Datas is encoded
        /// as its own embedded message.
        /// </summary>
        [ProtoContract]
        public class MatchData : IExtensible
        {
            [ProtoMember(1)] public uint Time { get; set; }
            [ProtoMember(2), DefaultValue("")] public string NickName { get; set; } = "";
            [ProtoMember(3)] public uint Icon { get; set; }
            [ProtoMember(4)] public uint Rank { get; set; }
            [ProtoMember(5)] public ulong Weight { get; set; }
            [ProtoMember(6)] public uint EatNum { get; set; }
            [ProtoMember(7)] public uint LiveTime { get; set; }
            [ProtoMember(8)] public uint Money { get; set; }
            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    [ProtoContract]
    public class RetRelationStat : IExtensible
    {
        /// <summary>
        /// The totals FollowNum to StarNum are tags 1 to 4 and their Add counterparts tags 5 to 8
        /// in the same order, so the total at tag N pairs with the increase at tag N + 4.
        /// </summary>
        [ProtoMember(1)] public uint FollowNum { get; set; }
        [ProtoMember(2)] public uint FansNum { get; set; }
        [ProtoMember(3)] public uint BlackNum { get; set; }
        [ProtoMember(4)] public uint StarNum { get; set; }
        [ProtoMember(5)] public uint FollowAddNum { get; set; }
        [ProtoMember(6)] public uint FansAddNum { get; set; }
        [ProtoMember(7)] public uint BlackAddNum { get; set; }
        [ProtoMember(8)] public uint StarAddNum { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [ProtoContract]
    public class RetFollowList : IExtensible
    {
        /// <summary>
        /// Lower-case players, unlike Players in the rank lists; only C# code sees the name, since
        /// the tag is what travels.
        /// </summary>
        [ProtoMember(1)] public List<FollowUser> players { get; } = new List<FollowUser>();
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

        /// <summary>
        /// FollowUser, FanUser and BlackUser share tags 1 to 5 (Id, Account, Icon, Sex, State);
        /// FollowUser adds the string Msg and BlackUser the uint BeEatNum at tag 6, so the same tag
        /// means a different field in each class.
        /// </summary>
        [ProtoContract]
        public class FollowUser : IExtensible
        {
            [ProtoMember(1)] public ulong Id { get; set; }
            [ProtoMember(2), DefaultValue("")] public string Account { get; set; } = "";
            [ProtoMember(3)] public uint Icon { get; set; }
            [ProtoMember(4)] public uint Sex { get; set; }
            [ProtoMember(5)] public uint State { get; set; }
            [ProtoMember(6), DefaultValue("")] public string Msg { get; set; } = "";
            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    [ProtoContract]
    public class RetFansList : IExtensible
    {
        [ProtoMember(1)] public List<FanUser> players { get; } = new List<FanUser>();
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

        [ProtoContract]
        public class FanUser : IExtensible
        {
            [ProtoMember(1)] public ulong Id { get; set; }
            [ProtoMember(2), DefaultValue("")] public string Account { get; set; } = "";
            [ProtoMember(3)] public uint Icon { get; set; }
            [ProtoMember(4)] public uint Sex { get; set; }
            [ProtoMember(5)] public uint State { get; set; }
            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    [ProtoContract]
    public class RetBlackList : IExtensible
    {
        [ProtoMember(1)] public List<BlackUser> players { get; } = new List<BlackUser>();
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

        [ProtoContract]
        public class BlackUser : IExtensible
        {
            [ProtoMember(1)] public ulong Id { get; set; }
            [ProtoMember(2), DefaultValue("")] public string Account { get; set; } = "";
            [ProtoMember(3)] public uint Icon { get; set; }
            [ProtoMember(4)] public uint Sex { get; set; }
            [ProtoMember(5)] public uint State { get; set; }
            [ProtoMember(6)] public uint BeEatNum { get; set; }
            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    [ProtoContract]
    public class RetCheckFollows : IExtensible
    {
        /// <summary>
        /// Get-only like the other lists: a reply with no entries still gives an empty list, so
        /// Follows can be iterated without a null check.
        /// </summary>
        [ProtoMember(1)] public List<FollowState> Follows { get; } = new List<FollowState>();
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

        [ProtoContract]
        public class FollowState : IExtensible
        {
            [ProtoMember(1)] public ulong Id { get; set; }
            [ProtoMember(2)] public bool IsFollow { get; set; }
            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    [ProtoContract]
    public class RetEatNumRankList : IExtensible
    {
        /// <summary>
        /// The three rank replies share one layout: Id, Account, Icon and Sex at tags 1 to 4, then
        /// two counts at tags 5 and 6 named after what is ranked; only the element and field names
        /// differ.
        /// </summary>
        [ProtoMember(1)] public List<EatUser> Players { get; } = new List<EatUser>();
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

        [ProtoContract]
        public class EatUser : IExtensible
        {
            [ProtoMember(1)] public ulong Id { get; set; }
            [ProtoMember(2), DefaultValue("")] public string Account { get; set; } = "";
            [ProtoMember(3)] public uint Icon { get; set; }
            [ProtoMember(4)] public uint Sex { get; set; }
            [ProtoMember(5)] public uint AllEatNum { get; set; }
            [ProtoMember(6)] public uint IncEatNum { get; set; }
            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    [ProtoContract]
    public class RetFansNumRankList : IExtensible
    {
        [ProtoMember(1)] public List<FansUser> Players { get; } = new List<FansUser>();
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

        [ProtoContract]
        public class FansUser : IExtensible
        {
            [ProtoMember(1)] public ulong Id { get; set; }
            [ProtoMember(2), DefaultValue("")] public string Account { get; set; } = "";
            [ProtoMember(3)] public uint Icon { get; set; }
            [ProtoMember(4)] public uint Sex { get; set; }
            [ProtoMember(5)] public uint AllFanNum { get; set; }
            [ProtoMember(6)] public uint IncFanNum { get; set; }
            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    [ProtoContract]
    public class RetStarsNumRankList : IExtensible
    {
        [ProtoMember(1)] public List<StarsUser> Players { get; } = new List<StarsUser>();
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

        [ProtoContract]
        public class StarsUser : IExtensible
        {
            [ProtoMember(1)] public ulong Id { get; set; }
            [ProtoMember(2), DefaultValue("")] public string Account { get; set; } = "";
            [ProtoMember(3)] public uint Icon { get; set; }
            [ProtoMember(4)] public uint Sex { get; set; }
            [ProtoMember(5)] public uint AllStarNum { get; set; }
            [ProtoMember(6)] public uint IncStarNum { get; set; }
            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    [ProtoContract]
    public class RetFriendsList : IExtensible
    {
        /// <summary>
        /// Only player ids, as repeated ulong values, without the names or icons the other lists
        /// carry.
        /// </summary>
        [ProtoMember(1)] public List<ulong> Players { get; } = new List<ulong>();
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    // Address is the team server "ip:port", Key its login key.
    [ProtoContract]
    public class RetTeamAddr : IExtensible
    {
        /// <summary>
        /// A reply missing either field gives "" rather than null, so one test for an empty string
        /// covers both an absent and an empty value.
        /// </summary>
        [ProtoMember(1), DefaultValue("")] public string Address { get; set; } = "";
        [ProtoMember(2), DefaultValue("")] public string Key { get; set; } = "";
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    // Reply of message 42 despite its name: OpenTime = seconds from now until team play opens.
    [ProtoContract]
    public class ReqCheckTeam : IExtensible
    {
        /// <summary>
        /// A uint count of seconds, so no negative wait can be sent, and an absent field reads as
        /// 0, the same as a wait of zero.
        /// </summary>
        [ProtoMember(1)] public uint OpenTime { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [ProtoContract]
    public class RetShopList : IExtensible
    {
        [ProtoMember(1)] public uint Money { get; set; }
        [ProtoMember(2)] public uint EMoney { get; set; }
        [ProtoMember(3)] public uint DEMoney { get; set; }
        [ProtoMember(4)] public uint HEMoney { get; set; }
        /// <summary>
        /// UseEffects holds one uint while ExcEffects at tag 6 is a repeated list; UseSkins and
        /// ExcSkins at tags 7 and 8 repeat the pattern, so a single value and a list alternate for
        /// effects and for skins.
        /// </summary>
        [ProtoMember(5)] public uint UseEffects { get; set; }
        [ProtoMember(6)] public List<uint> ExcEffects { get; } = new List<uint>();
        [ProtoMember(7)] public uint UseSkins { get; set; }
        /// <summary>
        /// Get-only like ExcEffects: never null, and empty when the reply lists nothing.
        /// </summary>
        [ProtoMember(8)] public List<uint> ExcSkins { get; } = new List<uint>();
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
