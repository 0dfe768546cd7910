using UnityEngine;

/// <summary>
/// 为所有子节点的label重新设置默认字体;
/// </summary>
[ExecuteInEditMode]
public class RecoverLabelFont : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// true also includes inactive children; ExecuteInEditMode makes this run in the editor
		// too.
		UILabel[] uilabels = this.GetComponentsInChildren<UILabel> (true);
		foreach(UILabel uilabel in uilabels)
		{
			uilabel.trueTypeFont = Resources.Load<Font>("yuehei");
		}
	}
}
