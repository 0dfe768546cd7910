// Stands in for NGUI's UISlider: a progress bar the player can drag; only its value is used.
public class UISlider : UIProgressBar
{
}
