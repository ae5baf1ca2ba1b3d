// Stand-in for NGUI's UISlider: a progress bar that a finger can drag (see UIProgressBar).
/// <summary>A draggable progress bar.</summary>
public class UISlider : UIProgressBar
{
}
