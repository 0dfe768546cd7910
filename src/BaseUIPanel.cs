using UnityEngine;
/// <summary>
/// UI界面的基类，所有UI界面继承该类.
/// </summary>
public class BaseUIPanel :BasePanel
{
	//UI界面类型.
    public UIPanelType curPanel;
}
