// Stand-in for NGUI's TweenScale: tweens its object's local scale.
using UnityEngine;

/// <summary>Tweens transform.localScale.</summary>
public class TweenScale : UITweener
{
	/// <summary>Local scale at factor 0.</summary>
	public Vector3 from = Vector3.one;

	/// <summary>Local scale at factor 1.</summary>
	public Vector3 to = Vector3.one;

	/// <summary>Sets the local scale between from and to.</summary>
	protected override void OnUpdate(float factor, bool isFinished)
	{
		transform.localScale = Vector3.Lerp(from, to, factor);
	}

	/// <summary>Tweens go's local scale from what it is to scale over duration (at once if duration &lt;= 0).</summary>
	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale comp = UITweener.Begin<TweenScale>(go, duration);
		comp.from = go.transform.localScale;
		comp.to = scale;
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}

		return comp;
	}

	/// <summary>from = current local scale.</summary>
	public override void SetStartToCurrentValue()
	{
		from = transform.localScale;
	}

	/// <summary>to = current local scale.</summary>
	public override void SetEndToCurrentValue()
	{
		to = transform.localScale;
	}
}
