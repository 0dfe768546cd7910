/// <summary>
/// Carries an event type string, such as the static names, plus an optional payload object exposed
/// through Target and a free integer num.
/// </summary>
public class BaseEvent
{
    public static string CHANGEICON = "changeIcon";
    public static string ADDSTAR = "addStart";
    public BaseEvent(string type,object evtObj=null)
    {
        this._type = type;
        this._ovetObj = evtObj;
    }
    protected string _type;
    private object _ovetObj;

    public int num;
    public object Target
    {
        set { _ovetObj = value; }
        get { return _ovetObj; }
    }

    public string Type
    {
        get { return this._type; }
    } 
}
