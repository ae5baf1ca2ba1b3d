// Stand-in for NGUI's TweenPosition: tweens its object's local position.
using UnityEngine;

/// <summary>Tweens transform.localPosition.</summary>
public class TweenPosition : UITweener
{
	/// <summary>Local position at factor 0.</summary>
	public Vector3 from;

	/// <summary>Local position at factor 1.</summary>
	public Vector3 to;

	/// <summary>Sets the local position between from and to.</summary>
	protected override void OnUpdate(float factor, bool isFinished)
	{
		transform.localPosition = Vector3.Lerp(from, to, factor);
	}

	/// <summary>Tweens go's local position from where it is to pos over duration (at once if duration &lt;= 0).</summary>
	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition comp = UITweener.Begin<TweenPosition>(go, duration);
		comp.from = go.transform.localPosition;
		comp.to = pos;
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}

		return comp;
	}

	/// <summary>from = current local position.</summary>
	public override void SetStartToCurrentValue()
	{
		from = transform.localPosition;
	}

	/// <summary>to = current local position.</summary>
	public override void SetEndToCurrentValue()
	{
		to = transform.localPosition;
	}
}
