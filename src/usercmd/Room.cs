// Room TCP protocol messages (ids in usercmd.MsgType / usercmd.cmd); shared with the server stand-in.
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf;

namespace usercmd
{
    /// <summary>
    /// Declares the protobuf-net contracts for messages on the room connection: a player's identity
    /// and looks, per-frame scene deltas, movement input, death and end-of-room results, system
    /// messages, watchers, voice and speak turns, and team rankings and member positions. Each
    /// ProtoMember number is the property's wire tag, so renaming a property is harmless but
    /// renumbering or reusing a number breaks decoding on the other side. Every class implements
    /// IExtensible through a private extensionObject that protobuf-net creates on demand, so fields
    /// a class does not declare survive a read and are written back on a later serialize. Messages
    /// nest by holding other contracts, as MsgAddPlayer holds a MsgPlayer and MsgScene holds lists
    /// of ball updates.
    /// </summary>
    [ProtoContract]
    public class MsgPlayer : IExtensible
    {
        [ProtoMember(1)] public ulong id { get; set; }
        /// <summary>
        /// Because DefaultValue matches the initializer, protobuf-net leaves an empty name off the
        /// wire, and a message without field 2 still reads back as "" rather than null.
        /// </summary>
        [ProtoMember(2), DefaultValue("")] public string name { get; set; } = "";
        /// <summary>
        /// Zero is protobuf-net's implicit default for these uints, so a zero is not written and an
        /// absent field reads back as 0; none of local, tname, Effects or Skins can tell "unset"
        /// apart from 0.
        /// </summary>
        [ProtoMember(3)] public uint local { get; set; }
        [ProtoMember(4)] public uint tname { get; set; }
        [ProtoMember(5)] public uint Effects { get; set; }
        [ProtoMember(6)] public uint Skins { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [ProtoContract]
    public class MsgAddPlayer : IExtensible
    {
        /// <summary>
        /// Stays null when the sender leaves field 1 out, because protobuf-net writes nothing for a
        /// null member, so a receiver has to check it before use.
        /// </summary>
        [ProtoMember(1)] public MsgPlayer player { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [ProtoContract]
    public class MsgScene : IExtensible
    {
        [ProtoMember(1)] public uint frame { get; set; }
        /// <summary>
        /// These lists are get-only and created here, so they are never null; protobuf-net fills
        /// them by calling Add on the existing instance while reading, and an empty list puts
        /// nothing on the wire.
        /// </summary>
        [ProtoMember(2)] public List<MsgBall> adds { get; } = new List<MsgBall>();
        [ProtoMember(3)] public List<BallMove> moves { get; } = new List<BallMove>();
        [ProtoMember(4)] public List<BallEat> eats { get; } = new List<BallEat>();
        /// <summary>
        /// Holds bare uint values rather than messages, unlike the other four lists.
        /// </summary>
        [ProtoMember(5)] public List<uint> removes { get; } = new List<uint>();
        [ProtoMember(6)] public List<BallScore> score { get; } = new List<BallScore>();
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    // Sent by the client (power 0..100, way = direction); the broadcast comes back as BallMove in MsgScene.
    [ProtoContract]
    public class MsgMove : IExtensible
    {
        /// <summary>
        /// Both are signed ints written as plain varints, so a negative way or power takes ten
        /// bytes on the wire, and a zero is not written at all.
        /// </summary>
        [ProtoMember(1)] public int way { get; set; }
        [ProtoMember(2)] public int power { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [ProtoContract]
    public class MsgBreak : IExtensible
    {
        /// <summary>
        /// A zero BeBreak is not written, so such a message is empty on the wire and cannot be told
        /// apart from one that never set the field.
        /// </summary>
        [ProtoMember(1)] public uint BeBreak { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [ProtoContract]
    public class MsgFeed : IExtensible
    {
        /// <summary>
        /// Has no members, so it serializes to zero bytes and only the message id carries meaning;
        /// ClientHeartBeat and ReqToSpeak below work the same way.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [ProtoContract]
    public class MsgRelife : IExtensible
    {
        [ProtoMember(1), DefaultValue("")] public string name { get; set; } = "";
        [ProtoMember(2)] public uint frame { get; set; }
        [ProtoMember(3)] public uint time { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [ProtoContract]
    public class MsgDeath : IExtensible
    {
        [ProtoMember(1), DefaultValue("")] public string killName { get; set; } = "";
        [ProtoMember(2)] public uint killNum { get; set; }
        [ProtoMember(3)] public uint liveTime { get; set; }
        /// <summary>
        /// maxScore is a 64-bit ulong, while MsgEndRoom's OldScores and Scores are 32-bit uint, so
        /// copying a score between them needs a range check.
        /// </summary>
        [ProtoMember(4)] public ulong maxScore { get; set; }
        [ProtoMember(5)] public uint top { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [ProtoContract]
    public class MsgRename : IExtensible
    {
        [ProtoMember(1)] public ulong id { get; set; }
        /// <summary>
        /// An empty name is omitted and reads back as "", so a receiver cannot tell a cleared name
        /// from one that was not sent.
        /// </summary>
        [ProtoMember(2), DefaultValue("")] public string name { get; set; } = "";
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [ProtoContract]
    public class MsgEndRoom : IExtensible
    {
        /// <summary>
        /// UserSelf is a single EndPlayer, separate from the players list, and stays null if the
        /// sender omits field 1.
        /// </summary>
        [ProtoMember(1)] public EndPlayer UserSelf { get; set; }
        [ProtoMember(2)] public List<EndPlayer> players { get; } = new List<EndPlayer>();
        /// <summary>
        /// The old and new level and score travel as separate pairs, so the change is left to the
        /// receiver: OldScores 120 and Scores 150 give a gain of 30, and since these are uint, an
        /// unchecked subtraction wraps when Scores is the lower value.
        /// </summary>
        [ProtoMember(3)] public uint OldLevel { get; set; }
        [ProtoMember(4)] public uint OldScores { get; set; }
        [ProtoMember(5)] public uint Level { get; set; }
        [ProtoMember(6)] public uint Scores { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    // Location packs country << 16 | city.
    [ProtoContract]
    public class EndPlayer : IExtensible
    {
        [ProtoMember(1)] public ulong Id { get; set; }
        [ProtoMember(2), DefaultValue("")] public string Name { get; set; } = "";
        [ProtoMember(3), DefaultValue("")] public string UName { get; set; } = "";
        [ProtoMember(4)] public uint Icon { get; set; }
        [ProtoMember(5)] public uint Sex { get; set; }
        /// <summary>
        /// Unpacking takes Location &gt;&gt; 16 and Location &amp; 0xFFFF: country 2 with city 7
        /// gives 2 * 65536 + 7 = 131079, and a city above 0xFFFF would spill into the country bits.
        /// </summary>
        [ProtoMember(6)] public uint Location { get; set; }
        [ProtoMember(7)] public uint Rank { get; set; }
        [ProtoMember(8)] public ulong Score { get; set; }
        [ProtoMember(9)] public uint KillNum { get; set; }
        [ProtoMember(10)] public uint Money { get; set; }
        [ProtoMember(11)] public uint TName { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [ProtoContract]
    public class ClientHeartBeat : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    // Type is a SystemMsgType value; Params fill the message text.
    [ProtoContract]
    public class RetSystemMsg : IExtensible
    {
        /// <summary>
        /// Declared as a plain uint rather than as the SystemMsgType enum, so the reader must map
        /// the number to SystemMsgType itself.
        /// </summary>
        [ProtoMember(1)] public uint Type { get; set; }
        [ProtoMember(2)] public List<string> Params { get; } = new List<string>();
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [ProtoContract]
    public class RetAddWatcher : IExtensible
    {
        [ProtoMember(1)] public ulong Id { get; set; }
        [ProtoMember(2), DefaultValue("")] public string Name { get; set; } = "";
        [ProtoMember(3)] public uint Num { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    // Address is the voice relay "ip:port".
    [ProtoContract]
    public class RetVoiceInfo : IExtensible
    {
        [ProtoMember(1), DefaultValue("")] public string Address { get; set; } = "";
        [ProtoMember(2)] public uint RoomId { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [ProtoContract]
    public class ReqToSpeak : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [ProtoContract]
    public class RetToSpeak : IExtensible
    {
        /// <summary>
        /// A zero RetCode, Time or Money is not written, so an absent field and 0 read back the
        /// same.
        /// </summary>
        [ProtoMember(1)] public uint RetCode { get; set; }
        [ProtoMember(2)] public uint Time { get; set; }
        [ProtoMember(3)] public uint Money { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [ProtoContract]
    public class RetSpeakUser : IExtensible
    {
        [ProtoMember(1)] public ulong Id { get; set; }
        [ProtoMember(2), DefaultValue("")] public string Name { get; set; } = "";
        [ProtoMember(3)] public uint NeedTm { get; set; }
        [ProtoMember(4)] public uint TotalTm { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    // Team-mode ranking (id cmd.RETTEAMTOP).
    [ProtoContract]
    public class RetTeamRankList : IExtensible
    {
        [ProtoMember(1)] public List<TeamRank> Teams { get; } = new List<TeamRank>();
        [ProtoMember(2)] public uint WatchNum { get; set; }
        [ProtoMember(3)] public uint EndTime { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

        /// <summary>
        /// Nesting only scopes the C# name as RetTeamRankList.TeamRank; on the wire it is an
        /// ordinary embedded message in field 1 of the outer message.
        /// </summary>
        [ProtoContract]
        public class TeamRank : IExtensible
        {
            /// <summary>
            /// Spelled Tname here, tname in MsgPlayer and TName in EndPlayer; protobuf-net ignores
            /// these names and matches only on field numbers.
            /// </summary>
            [ProtoMember(1)] public uint Tname { get; set; }
            [ProtoMember(2)] public uint Num { get; set; }
            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    [ProtoContract]
    public class RetTeamMemPos : IExtensible
    {
        [ProtoMember(1)] public List<MemPos> Mems { get; } = new List<MemPos>();
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

        [ProtoContract]
        public class MemPos : IExtensible
        {
            [ProtoMember(1)] public ulong Id { get; set; }
            [ProtoMember(2)] public int X { get; set; }
            [ProtoMember(3)] public int Y { get; set; }
            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
