// Stands in for NGUI's UIScrollView: a scrollable area; its content is never scrolled here.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    // NGUI moves the view back to the start of its content; nothing here ever scrolls it away.
    public void ResetPosition()
    {
    }
}
