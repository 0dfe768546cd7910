/*
 * An on-screen joystick that turns touches and keys into movement for the local player. A press
 * shows the panel at the touch point, and dragging moves the stick within a circle of radius
 * MaxLength. Each frame while dragging, Update sends the stick offset, scaled to length at most 1,
 * to PlayerManager.Move. Arrow keys send unit directions, and W and Space trigger spit and divide.
 */
using UnityEngine;

public class UITouchControl : MonoBehaviour
{
    public Transform StickTF;
    public UIPanel mUIPanel;
    public float MaxLength=200;

    /// <summary>
    /// Squared radius computed once in Start, so it reflects MaxLength as it was at that moment.
    /// </summary>
    private float SqrMaxLength;
    public void Start() {
        mUIPanel.alpha = 0;
        SqrMaxLength = MaxLength * MaxLength;
    }

    public void OnEnable()
    {
        if (StickTF != null)
        {
            StickTF.localPosition = Vector3.zero;
        }
        if (mUIPanel != null)
        {
            mUIPanel.alpha = 0;
        }
        isDraging = false;
    }
    Vector3 direction;

    bool isDraging;
    public void OnPress(bool ispress) {
        if (ispress) {
            isDraging = false;
            StickTF.localPosition = Vector3.zero;
            mUIPanel.alpha = 1;            
            // The panel is moved to the touch point with z forced to 0.
            UICamera.lastWorldPosition.z = 0;
            mUIPanel.transform.position = UICamera.lastWorldPosition;
        }
        else {
            isDraging = false;
            mUIPanel.alpha = 0;
        }
    }

    public void OnDragStart() {
        isDraging = true;
    }

    public void OnDrag(Vector2 delta) {
        isDraging = true;
        UICamera.lastWorldPosition.z = 0;
        StickTF.position = UICamera.lastWorldPosition;
        // Comparing squared lengths avoids a square root. Past the radius, the stick is pulled
        // back onto the circle in the same direction. Example: MaxLength 200 and offset (300, 400)
        // becomes (120, 160).
        if (StickTF.localPosition.sqrMagnitude > SqrMaxLength)
        {
            StickTF.localPosition = StickTF.localPosition.normalized * MaxLength;
        }
    }

    public void OnDragOver() {
        isDraging = false;
    }

    /// <summary>
    /// A tap without a drag sends a zero direction.
    /// </summary>
    public void OnClick() {
        PlayerManager.instance.Move(Vector3.zero);
        isDraging = false;
    }

    // Update is called once per frame
    public void Update() {
        if (isDraging) {
            // Example: a stick at (100, 0) with MaxLength 200 sends (0.5, 0).
            direction = StickTF.localPosition / MaxLength;
            PlayerManager.instance.Move(direction);
        }
        if(Input.GetKey(KeyCode.UpArrow)){
            PlayerManager.instance.Move(Vector3.up);
        }
        if(Input.GetKey(KeyCode.DownArrow)){
            PlayerManager.instance.Move(-Vector3.up);
        }
        if(Input.GetKey(KeyCode.RightArrow)){
            PlayerManager.instance.Move(Vector3.right);
        }
        if(Input.GetKey(KeyCode.LeftArrow)){
            PlayerManager.instance.Move(-Vector3.right);
        }
		if (Input.GetKeyDown (KeyCode.W)) {
			PlayerManager.instance.SelfPlayerEvent(PlayerInGameButton.ButtonType.Spit);
		}
        if (Input.GetKeyDown(KeyCode.Space)) {
            PlayerManager.instance.SelfPlayerEvent(PlayerInGameButton.ButtonType.Devide);
        }
    }
}
