// Stand-in for NGUI's TweenColor: tweens the color of the UIWidget on its object.
using UnityEngine;

/// <summary>Tweens the color of the UIWidget on the same object (its own value when there is none).</summary>
public class TweenColor : UITweener
{
	/// <summary>Color at factor 0.</summary>
	public Color from = Color.white;

	/// <summary>Color at factor 1.</summary>
	public Color to = Color.white;

	private Color m_color = Color.white;

	// The tweened color: the UIWidget's color, or the tween's own value when the object has none.
	private Color CurrentColor
	{
		get
		{
			UIWidget widget = GetComponent<UIWidget>();
			return widget != null ? widget.color : m_color;
		}
		set
		{
			m_color = value;
			UIWidget widget = GetComponent<UIWidget>();
			if (widget != null)
			{
				widget.color = value;
			}
		}
	}

	/// <summary>Sets the color between from and to.</summary>
	protected override void OnUpdate(float factor, bool isFinished)
	{
		CurrentColor = Color.Lerp(from, to, factor);
	}

	/// <summary>Tweens go's widget color from what it is to color over duration (at once if duration &lt;= 0).</summary>
	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor comp = UITweener.Begin<TweenColor>(go, duration);
		comp.from = comp.CurrentColor;
		comp.to = color;
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}

		return comp;
	}

	/// <summary>from = current color.</summary>
	public override void SetStartToCurrentValue()
	{
		from = CurrentColor;
	}

	/// <summary>to = current color.</summary>
	public override void SetEndToCurrentValue()
	{
		to = CurrentColor;
	}
}
