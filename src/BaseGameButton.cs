/*
 * Base for the game's clickable UI components. It caches its own transform and GameObject, shows
 * or hides itself, and plays the button sound before a subclass runs its own action.
 */
using UnityEngine;

public class BaseGameButton : MonoBehaviour {
	protected Transform _trans;
	protected GameObject _obj;
    public bool isPlaySound = true;
	
	/// <summary>
	/// Open and Close use the cached _obj, so Awake must have run first, and overrides must call
	/// base.Awake.
	/// </summary>
	public virtual void Awake() {
		_trans = transform;
		_obj = gameObject;
	}
	
	public virtual void ReSet() {
		Open();		
	}
	
	public virtual void Open() {
		_obj.SetActive(true);
	}
	
	public virtual void Close() {
		_obj.SetActive(false);
	}

	//处理单击事件
	public virtual void OnClick() {
        // Setting isPlaySound to false silences only this base sound; the subclass action still
        // runs.
        if (isPlaySound) {
            SoundManager.instance.PlayEvent(SoundType.Btn, false, 1.0f);
        }
	}
}
