// Stand-in for NGUI's TweenAlpha: tweens the alpha of the UIRect (widget, bar) on its object.
using UnityEngine;

/// <summary>Tweens the alpha of the UIRect on the same object (its own value when there is none).</summary>
public class TweenAlpha : UITweener
{
	/// <summary>Alpha at factor 0.</summary>
	public float from = 1f;

	/// <summary>Alpha at factor 1.</summary>
	public float to = 1f;

	private float m_alpha = 1f;

	/// <summary>The tweened alpha: the UIRect's alpha, or the tween's own value when the object has none.</summary>
	public float alpha
	{
		get
		{
			UIRect rect = GetComponent<UIRect>();
			return rect != null ? rect.alpha : m_alpha;
		}
		set
		{
			m_alpha = value;
			UIRect rect = GetComponent<UIRect>();
			if (rect != null)
			{
				rect.alpha = value;
			}
		}
	}

	/// <summary>Sets alpha between from and to.</summary>
	protected override void OnUpdate(float factor, bool isFinished)
	{
		alpha = Mathf.Lerp(from, to, factor);
	}

	/// <summary>Tweens go's alpha from its current value to alpha over duration (at once if duration &lt;= 0).</summary>
	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha comp = UITweener.Begin<TweenAlpha>(go, duration);
		comp.from = comp.alpha;
		comp.to = alpha;
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}

		return comp;
	}

	/// <summary>from = current alpha.</summary>
	public override void SetStartToCurrentValue()
	{
		from = alpha;
	}

	/// <summary>to = current alpha.</summary>
	public override void SetEndToCurrentValue()
	{
		to = alpha;
	}
}
