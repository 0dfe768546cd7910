using UnityEngine;

/// <summary>
/// A praise button that plays a move tween and an alpha tween on click, then puts itself back. Both
/// tweens must be on the same object.
/// </summary>
public class PraiseButton : BaseGameButton {

    public enum ButtonType {
        No,
        Click,
    }

    public static BaseUIPanel SelfPanel;

    public ButtonType Button;

    private BoxCollider _collider;
    private UIRect _rect;
    private TweenPosition tweenPos;
    private TweenAlpha tweenAlpha;
    private Vector3 _srcPos = Vector3.zero;

    /// <summary>
    /// base.Awake runs first because it sets _trans. The start local position is saved here so
    /// ReSet can return the button to it.
    /// </summary>
    public override void Awake() {
        base.Awake();
        tweenPos = _trans.GetComponent<TweenPosition>();
        tweenAlpha = _trans.GetComponent<TweenAlpha>();
        _collider = _trans.GetComponent<BoxCollider>();
        _srcPos = _trans.localPosition;
        _rect = _trans.GetComponent<UIRect>();
    }

    public override void OnClick() {
        base.OnClick();
        switch (Button) {
            case ButtonType.Click:
                ClickEffect();
                break;

        }
    }


    /// <summary>
    /// The collider is switched off so that clicks during the effect are ignored. Both tweens
    /// restart from their first frame, and after 1.6 seconds Invoke calls ReSet by name, so
    /// renaming ReSet breaks the restore.
    /// </summary>
    public virtual void ClickEffect() {
        _collider.enabled = false;
        tweenPos.enabled = true;
        tweenPos.ResetToBeginning();
        tweenAlpha.enabled = true;
        tweenAlpha.ResetToBeginning();

        Invoke("ReSet", 1.6f);
    }

    public virtual void OnFinish() {
        base.Close();
    }

    /// <summary>
    /// base.ReSet reactivates the object through Open. After that, the position, full alpha and the
    /// collider are restored.
    /// </summary>
    public override void ReSet() {
        base.ReSet();
        _trans.localPosition = _srcPos;
        _rect.alpha = 1.0f;
        collider.enabled = true;
    }

}
