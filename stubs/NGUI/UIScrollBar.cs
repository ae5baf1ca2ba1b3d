// Stand-in for NGUI's UIScrollBar: a progress bar that shows a scroll position (see UIProgressBar).
/// <summary>A scroll bar.</summary>
public class UIScrollBar : UIProgressBar
{
}
