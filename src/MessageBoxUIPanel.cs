/*
 * Single confirmation dialog with OK and Close buttons and optional callbacks. The first read of
 * MessageBoxUIPanel.instance loads the prefab from the asset bundle, puts it under the UI root and
 * wires both buttons. Later reads reuse that same object. Open stores the callbacks, and a click
 * runs its callback and closes the box unless it was opened as forced.
 */
using UnityEngine;
using UnityEngine.Events;

public class MessageBoxButton : MonoBehaviour
{
    #region button lable
    public enum ButtonType
    {
        Null = 0,
        SureButton = 1,
        CancelButton=2,
    }
    public static MessageBoxUIPanel SelfPanel;
    #endregion
    #region public fun (button event)
    public ButtonType Button = ButtonType.Null;


    /// <summary>
    /// Buttons route through the static instance, not SelfPanel. The Null type does nothing.
    /// </summary>
    public void OnClick()
    {
        switch (Button)
        {
            case ButtonType.SureButton:
                MessageBoxUIPanel.instance.OKClick();
                break;
            case ButtonType.CancelButton:
                MessageBoxUIPanel.instance.NOClick();
                break;
        }
    }
    #endregion
}
public class MessageBoxUIPanel : MonoBehaviour
{
    #region panel lable
    static MessageBoxUIPanel minstance;
    public GameObject SelfGO;
    public UILabel CenterText;
    private UnityAction OKFunc;
    private UnityAction NOFunc;
    private bool isForced;

    public static MessageBoxUIPanel instance
    {
        get
        {
            if (minstance == null)
            {

                GameObject go = AbResMgr.GetGameObj(UICenter.instance.abRes, "MessageBoxPanel");
                go.transform.parent = UICenter.instance.Root;
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;
                // The component is added at runtime, so the panel needs no script in the prefab.
                // Text filtering runs once, at creation.
                minstance = go.AddComponent<MessageBoxUIPanel>();
                minstance.SelfGO = go;
                minstance.CenterText = go.transform.Find("Content").GetComponent<UILabel>();
                go.transform.Find("SureBtn").gameObject.AddComponent<MessageBoxButton>().Button = MessageBoxButton.ButtonType.SureButton;
                go.transform.Find("Close").gameObject.AddComponent<MessageBoxButton>().Button = MessageBoxButton.ButtonType.CancelButton;
                LanguageManager.FilterUILable(go.transform);
                MessageBoxButton.SelfPanel = minstance;
            }
            return minstance;
        }
    }
    #endregion
    #region public fun (button event)
    /// <summary>
    /// A forced box stays open after either button, so its callbacks can run again on later clicks.
    /// </summary>
    public void Open(string text,UnityAction Okfunc=null,UnityAction Nofunc=null,bool _isForced = false)
    {
        isForced = _isForced;
        instance.CenterText.text = string.Empty;
        instance.CenterText.text = text;
        OKFunc = Okfunc;
        NOFunc = Nofunc;
        open();
    }
    
    public void OKClick()
    {
        if (OKFunc != null)
        {
            OKFunc();
        }
        if (!isForced)
        {
            OKFunc = null;
            // close() clears both callbacks, so a callback from one message can't fire for the
            // next.
            close();
        }
    }

    public void NOClick()
    {
        if (NOFunc != null)
        {
            NOFunc();
        }
        if (!isForced)
        {
            NOFunc = null;
            close();
        }
    }
    #endregion
    #region private fun
    void open()
    {
        SelfGO.SetActive(true);
       
    }
    void close()
    {
        OKFunc = null;
        NOFunc = null;
        SelfGO.SetActive(false);

    }
    #endregion
}
