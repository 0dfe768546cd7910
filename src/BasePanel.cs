/*
 * Base MonoBehaviour for scene panels: Awake caches an optional UIPlayTween from the same
 * GameObject, Open activates the object and plays that tween forward when one exists, and Close
 * only deactivates it. Subclasses override these and call base.Awake first so the tween is cached.
 * The Add and Get helpers return null for a null object or transform instead of throwing.
 */
using UnityEngine;
/// <summary>
/// 场景中一般ui的基类.	
/// </summary>
public class BasePanel :MonoBehaviour
{	
	/// <summary>
	/// 控制播放动画
	/// </summary>
	protected UIPlayTween PlayTween;

	public virtual void Awake()
	{
		PlayTween = Get<UIPlayTween>(this.gameObject);
	}
	/// <summary>
	/// 打开Panel
	/// </summary>
	public virtual void Open()
	{
		this.gameObject.SetActive(true);
		if(PlayTween != null)
			PlayTween.Play(true);
	}
	
	/// <summary>
	/// 启动Panel
	/// </summary>
	public virtual void Start()
	{
		
	}
	
	/// <summary>
	/// 关闭Panel
	/// </summary>
	public virtual void Close()
	{
		if(this.gameObject != null)
			this.gameObject.SetActive(false);
	}

	/// <summary>
	/// 每一帧调用一次.
	/// </summary>
	public virtual void Update()
	{

	}



	public  virtual T Add<T>(GameObject obj)where T : Component 
	{
		if(obj == null)
			return null;
		T script = obj.AddComponent<T>();
		return script;
	}

	public  virtual T Add<T>(Transform trans)where T : Component 
	{
		if(trans == null)
			return null;
		T script = trans.gameObject.AddComponent<T>();
		return script;
	}
	
	public  virtual T Get<T>(GameObject obj) where T : Component 
	{
		if(obj == null)
			return null;
		T script = obj.GetComponent<T>();
		return script;
	}
	
	public  virtual T Get<T>(Transform trans)where T : Component 
	{
		if(trans == null)
			return null;
		T script = trans.GetComponent<T>();
		return script;
	}
	
	/// <summary>
	/// Find takes a slash-separated path below this panel, such as "Logo/Logo", and returns null
	/// when nothing matches.
	/// </summary>
	public Transform Get(string name)
	{
		return this.transform.Find(name);
	}
	
	public Transform Get(Transform trans,string name)
	{
		if(trans == null)
			return null;
		return trans.Find(name);
	}
}
