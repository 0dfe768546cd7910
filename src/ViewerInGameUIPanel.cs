/*
 * HUD for spectators: the shared in-game panel plus buttons to stop watching or join the game, and
 * the talking-indicator mute toggle.
 */
using UnityEngine;

public class ViewerInGameUIPanel : BaseInGameUIPanel 
{

      public ViewerInGameUIPanel()
    {

    }

    public override void Awake()
    {
        base.Awake();
        curPanel = UIPanelType.ViewerInGame;
        ViewerInGameButton.SelfPanel = this;
        
    }
    public override void AddScript()
    {
        base.AddScript();
        
        ViewerInGameButton leave = transform.Find("Skills/ExitWatch").gameObject.AddComponent<ViewerInGameButton>();
        leave.Button = ViewerInGameButton.ButtonType.ExitWatch;
        ViewerInGameButton give = transform.Find("Skills/JoinGame").gameObject.AddComponent<ViewerInGameButton>();
        give.Button = ViewerInGameButton.ButtonType.JoinGame;

        // Micing is bound by the base AddScript, which is why base.AddScript must run before this
        // line.
        ViewerInGameButton notmic = Micing.AddComponent<ViewerInGameButton>();
        notmic.Button = ViewerInGameButton.ButtonType.NotMic;
    }
}
