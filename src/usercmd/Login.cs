/*
 * Declares the protobuf-net message contracts for the login request and its result, a player list
 * with two counters, and ball state, move, eat and score updates. Each property maps to a numbered
 * field, and those numbers, not the property names, go on the wire, so a tag must not change while
 * peers share the schema. Required members are always written. Optional ones carry a DefaultValue,
 * so a value equal to that default can be left out and a reader then sees the default. Each class
 * keeps an extension object in which protobuf-net stores fields it does not recognise.
 */
namespace usercmd
{
  /// <summary>
  /// Login request: name and key are required fields 1 and 2, while Id and IsNew are optional and
  /// read back as 0 and false when absent.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MsgLogin")]
  public class MsgLogin : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Parameterless constructor that protobuf-net uses to create an instance before setting its
    /// fields.
    /// </summary>
    public MsgLogin() {}
    
    /// <summary>
    /// Stays null until assigned, unlike MsgLoginResult.name, which starts empty.
    /// </summary>
    private string _name;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string name
    {
      get { return _name; }
      set { _name = value; }
    }
    private string _key;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"key", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string key
    {
      get { return _key; }
      set { _key = value; }
    }
    private ulong _Id;
    /// <summary>
    /// TwosComplement selects plain varint encoding, which suits an unsigned 64-bit value.
    /// </summary>
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"Id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(ulong))]
    public ulong Id
    {
      get { return _Id; }
      set { _Id = value; }
    }
    private bool _IsNew;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"IsNew", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue(default(bool))]
    public bool IsNew
    {
      get { return _IsNew; }
      set { _IsNew = value; }
    }
    /// <summary>
    /// Holds unrecognised fields read from the wire; GetExtensionObject creates it on demand when
    /// createIfMissing is true.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// Login reply: ok, id, time, frame and Local are required; name, tname, Effects and Skins are
  /// optional; others and balls are repeated fields.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MsgLoginResult")]
  public class MsgLoginResult : global::ProtoBuf.IExtensible
  {
    public MsgLoginResult() {}
    
    private bool _ok;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"ok", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool ok
    {
      get { return _ok; }
      set { _ok = value; }
    }
    private ulong _id;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public ulong id
    {
      get { return _id; }
      set { _id = value; }
    }
    /// <summary>
    /// Starts empty to match DefaultValue(""), so an absent name reads as an empty string rather
    /// than null.
    /// </summary>
    private string _name = string.Empty;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string name
    {
      get { return _name; }
      set { _name = value; }
    }
    /// <summary>
    /// Read-only and created with the object, so the getter never returns null; protobuf-net adds
    /// each decoded element to this list, and callers fill it with Add instead of replacing it.
    /// </summary>
    private readonly global::System.Collections.Generic.List<MsgPlayer> _others = new global::System.Collections.Generic.List<MsgPlayer>();
    /// <summary>
    /// Has no IsRequired or DefaultValue: an empty list writes nothing and reads back empty.
    /// </summary>
    [global::ProtoBuf.ProtoMember(4, Name=@"others", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<MsgPlayer> others
    {
      get { return _others; }
    }
  
    private readonly global::System.Collections.Generic.List<MsgBall> _balls = new global::System.Collections.Generic.List<MsgBall>();
    [global::ProtoBuf.ProtoMember(5, Name=@"balls", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<MsgBall> balls
    {
      get { return _balls; }
    }
  
    /// <summary>
    /// Unsigned field written as a plain varint; values up to 127 take one byte.
    /// </summary>
    private uint _time;
    [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name=@"time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint time
    {
      get { return _time; }
      set { _time = value; }
    }
    private uint _frame;
    [global::ProtoBuf.ProtoMember(7, IsRequired = true, Name=@"frame", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint frame
    {
      get { return _frame; }
      set { _frame = value; }
    }
    private uint _Local;
    /// <summary>
    /// Required like time and frame, so it is written even when zero.
    /// </summary>
    [global::ProtoBuf.ProtoMember(8, IsRequired = true, Name=@"Local", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint Local
    {
      get { return _Local; }
      set { _Local = value; }
    }
    private uint _tname;
    /// <summary>
    /// The optional tname, Effects and Skins are left out when zero and read back as zero.
    /// </summary>
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"tname", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(uint))]
    public uint tname
    {
      get { return _tname; }
      set { _tname = value; }
    }
    private uint _Effects;
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"Effects", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(uint))]
    public uint Effects
    {
      get { return _Effects; }
      set { _Effects = value; }
    }
    private uint _Skins;
    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"Skins", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(uint))]
    public uint Skins
    {
      get { return _Skins; }
      set { _Skins = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// Player list with two optional counters, WatchNum and EndTime, both defaulting to zero.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MsgTop")]
  public class MsgTop : global::ProtoBuf.IExtensible
  {
    public MsgTop() {}
    
    /// <summary>
    /// Filled in place like MsgLoginResult.others; the getter never returns null.
    /// </summary>
    private readonly global::System.Collections.Generic.List<MsgPlayer> _players = new global::System.Collections.Generic.List<MsgPlayer>();
    [global::ProtoBuf.ProtoMember(1, Name=@"players", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<MsgPlayer> players
    {
      get { return _players; }
    }

    private uint _WatchNum;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"WatchNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(uint))]
    public uint WatchNum
    {
      get { return _WatchNum; }
      set { _WatchNum = value; }
    }
    private uint _EndTime;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"EndTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(uint))]
    public uint EndTime
    {
      get { return _EndTime; }
      set { _EndTime = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// id, type, x and y are always sent, while own, score, color, nx and ny are optional and default
  /// to zero.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MsgBall")]
  public class MsgBall : global::ProtoBuf.IExtensible
  {
    public MsgBall() {}
    
    private uint _id;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint id
    {
      get { return _id; }
      set { _id = value; }
    }
    private int _type;
    /// <summary>
    /// Signed int with TwosComplement: a negative value is sign-extended and written as a ten-byte
    /// varint, while zero and small positive values stay short.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int type
    {
      get { return _type; }
      set { _type = value; }
    }
    /// <summary>
    /// Unsigned 64-bit like MsgLogin.Id and MsgLoginResult.id, so it holds the same range of
    /// values.
    /// </summary>
    private ulong _own;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"own", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(ulong))]
    public ulong own
    {
      get { return _own; }
      set { _own = value; }
    }
    private uint _score;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"score", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(uint))]
    public uint score
    {
      get { return _score; }
      set { _score = value; }
    }
    private uint _color;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"color", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(uint))]
    public uint color
    {
      get { return _color; }
      set { _color = value; }
    }
    private int _x;
    [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name=@"x", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int x
    {
      get { return _x; }
      set { _x = value; }
    }
    private int _y;
    [global::ProtoBuf.ProtoMember(7, IsRequired = true, Name=@"y", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int y
    {
      get { return _y; }
      set { _y = value; }
    }
    /// <summary>
    /// nx and ny are optional here but required in BallMove, so a zero is left out of MsgBall yet
    /// always written in BallMove.
    /// </summary>
    private int _nx;
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"nx", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(int))]
    public int nx
    {
      get { return _nx; }
      set { _nx = value; }
    }
    private int _ny;
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"ny", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      [global::System.ComponentModel.DefaultValue(default(int))]
    public int ny
    {
      get { return _ny; }
      set { _ny = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// Position update keyed by ball id, with all five fields required.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"BallMove")]
  public class BallMove : global::ProtoBuf.IExtensible
  {
    public BallMove() {}
    
    private uint _id;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint id
    {
      get { return _id; }
      set { _id = value; }
    }
    private int _x;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"x", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int x
    {
      get { return _x; }
      set { _x = value; }
    }
    private int _y;
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"y", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int y
    {
      get { return _y; }
      set { _y = value; }
    }
    private int _nx;
    [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"nx", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int nx
    {
      get { return _nx; }
      set { _nx = value; }
    }
    private int _ny;
    [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"ny", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int ny
    {
      get { return _ny; }
      set { _ny = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// Two required ball ids, source as field 1 and target as field 2.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"BallEat")]
  public class BallEat : global::ProtoBuf.IExtensible
  {
    public BallEat() {}
    
    private uint _source;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"source", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint source
    {
      get { return _source; }
      set { _source = value; }
    }
    private uint _target;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"target", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint target
    {
      get { return _target; }
      set { _target = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// Required pair of ball id and score, both written as plain varints.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"BallScore")]
  public class BallScore : global::ProtoBuf.IExtensible
  {
    public BallScore() {}
    
    private uint _id;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint id
    {
      get { return _id; }
      set { _id = value; }
    }
    private uint _score;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"score", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint score
    {
      get { return _score; }
      set { _score = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
