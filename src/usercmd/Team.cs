// Team TCP protocol messages (ids in usercmd.cmd, equal to usercmd.TeamCmd); shared with the server stand-in.
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf;

namespace usercmd
{
    /// <summary>
    /// Declares the protobuf-net contracts for the team connection: login, heartbeat, the online
    /// friend list, invitations and the answers to them, the team member list, starting or joining
    /// a team game, dissolving a team, renaming, and error replies. Requests that carry no data,
    /// such as ReqHeartBeat, ReqStartGame and ReqTeamInviteList, have no members and serialize to
    /// zero bytes, so the message id alone says what they mean. Each class keeps unknown fields in
    /// its private extension object, and each ProtoMember number is a fixed wire tag. Nested
    /// classes such as FriendData and MemberData are ordinary embedded messages; their nesting only
    /// scopes the C# name.
    /// </summary>
    [ProtoContract]
    public class ReqTeamLogin : IExtensible
    {
        [ProtoMember(1), DefaultValue("")] public string Name { get; set; } = "";
        /// <summary>
        /// Like Name, an empty Key is left off the wire and reads back as "", not null.
        /// </summary>
        [ProtoMember(2), DefaultValue("")] public string Key { get; set; } = "";
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    // RemTime: seconds during which the player may still rejoin the last team room.
    [ProtoContract]
    public class RetTeamLogin : IExtensible
    {
        /// <summary>
        /// A zero RemTime is not written, so a reply without field 1 reads as 0 seconds.
        /// </summary>
        [ProtoMember(1)] public uint RemTime { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [ProtoContract]
    public class ReqHeartBeat : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [ProtoContract]
    public class ReqOnlineFriendList : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [ProtoContract]
    public class RetOnlineFriendList : IExtensible
    {
        /// <summary>
        /// Get-only and created here, so the list is never null even when the reply lists no one;
        /// protobuf-net adds each decoded FriendData to it in wire order.
        /// </summary>
        [ProtoMember(1)] public List<FriendData> Players { get; } = new List<FriendData>();
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

        // State is a PlayerGameState value.
        [ProtoContract]
        public class FriendData : IExtensible
        {
            [ProtoMember(1)] public ulong Id { get; set; }
            [ProtoMember(2), DefaultValue("")] public string Account { get; set; } = "";
            [ProtoMember(3)] public uint Icon { get; set; }
            [ProtoMember(4)] public uint Sex { get; set; }
            /// <summary>
            /// Kept as a plain uint, so the reader converts it to PlayerGameState; a value with no
            /// matching member still decodes.
            /// </summary>
            [ProtoMember(5)] public uint State { get; set; }
            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    [ProtoContract]
    public class ReqTeamInvite : IExtensible
    {
        /// <summary>
        /// Several ids can go in one request; with an empty list nothing is written, and the
        /// message then arrives with no fields.
        /// </summary>
        [ProtoMember(1)] public List<ulong> Ids { get; } = new List<ulong>();
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [ProtoContract]
    public class RetTeamInvite : IExtensible
    {
        [ProtoMember(1)] public ulong LeaderId { get; set; }
        [ProtoMember(2), DefaultValue("")] public string LeaderName { get; set; } = "";
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    // Options: 1 accept; the client's decline paths send 2.
    [ProtoContract]
    public class ReqDoInvite : IExtensible
    {
        /// <summary>
        /// Same type and field number as LeaderId in RetTeamInvite.
        /// </summary>
        [ProtoMember(1)] public ulong LeaderId { get; set; }
        /// <summary>
        /// A plain uint, so nothing here restricts it to 1 or 2; any other value still encodes.
        /// </summary>
        [ProtoMember(2)] public uint Options { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [ProtoContract]
    public class RetDoInvite : IExtensible
    {
        /// <summary>
        /// As with every uint here, a RetCode of 0 is omitted and an absent code reads as 0.
        /// </summary>
        [ProtoMember(1)] public uint RetCode { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [ProtoContract]
    public class ReqTeamInviteList : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [ProtoContract]
    public class RetTeamInviteList : IExtensible
    {
        [ProtoMember(1)] public List<MemberData> Players { get; } = new List<MemberData>();
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);

        [ProtoContract]
        public class MemberData : IExtensible
        {
            [ProtoMember(1)] public ulong Id { get; set; }
            [ProtoMember(2), DefaultValue("")] public string Account { get; set; } = "";
            [ProtoMember(3), DefaultValue("")] public string Name { get; set; } = "";
            [ProtoMember(4)] public uint Icon { get; set; }
            [ProtoMember(5)] public uint Sex { get; set; }
            /// <summary>
            /// false is the default and is not written, so only entries with IsLeader set to true
            /// carry field 6.
            /// </summary>
            [ProtoMember(6)] public bool IsLeader { get; set; }
            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    [ProtoContract]
    public class ReqStartGame : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    // Address is the room server "ip:port", Key the room login key.
    [ProtoContract]
    public class RetStartGame : IExtensible
    {
        /// <summary>
        /// Each string is omitted when empty, so a reply with no address set arrives without field
        /// 1 and reads back as "".
        /// </summary>
        [ProtoMember(1), DefaultValue("")] public string Address { get; set; } = "";
        [ProtoMember(2), DefaultValue("")] public string Key { get; set; } = "";
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [ProtoContract]
    public class ReqJoinTeamGame : IExtensible
    {
        [ProtoMember(1)] public uint RoomId { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    // Also sent (empty) as the request under cmd.REQDISSOLVETEAM.
    [ProtoContract]
    public class RetDissolveTeam : IExtensible
    {
        /// <summary>
        /// With no members, the same class serves both directions and nothing in the payload tells
        /// them apart; only the message id does.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [ProtoContract]
    public class ReqChangeName : IExtensible
    {
        [ProtoMember(1), DefaultValue("")] public string Name { get; set; } = "";
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [ProtoContract]
    public class RetChangeName : IExtensible
    {
        [ProtoMember(1)] public uint RetCode { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [ProtoContract]
    public class RetErrorCmd : IExtensible
    {
        /// <summary>
        /// Carries only a code, so an error reply whose code is 0 is an empty message on the wire.
        /// </summary>
        [ProtoMember(1)] public uint RetCode { get; set; }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
