using UnityEngine;
/// <summary>
/// UI弹出界面的基类，所有UI弹出界面均继承该基类.
/// </summary>
public class BaseUIPopPanel :BasePanel {
	/// <summary>
	/// Pop-up type of this panel, the counterpart of curPanel on full panels.
	/// </summary>
	public UIPopPanelType curPanel;
}
