/// <summary>
/// Holds the login-flow and server states in one lazily created shared object. The first
/// GetInstance call builds it with CurLoginFlowState at LoginingState and SubState at None, and
/// later calls return that same object.
/// </summary>
public class GameState
{
    private static GameState m_gameStateInstance = null;

    private GameState()
    {
        CurLoginFlowState = FlowState.LoginingState;
        SubState = ServerState.None;
    }

    public static GameState GetInstance()
    {
        if (m_gameStateInstance == null)
        {
            m_gameStateInstance = new GameState();
        }

        return m_gameStateInstance;
    }
    //由于登陆协议是先登陆Login在买号，所以不能用一个State表示当前状态
    public ServerState LoginState; //表示是否登陆成功（否则无法使用SubState）
    public ServerState SubState; //表示用户是否已经登陆服务器（如果没有登陆则使用缓存）
    public FlowState CurLoginFlowState; //表示用户在登陆服务器的过程中，如果没有连接服务器，则称为连接状态
    //如果还没有登陆服务器，则为登陆服务器状态

}
