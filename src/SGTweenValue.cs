/*
 * Tweens a single float from "from" to "to" on a UITweener. It stores each result in value and
 * passes it to the optional callback on every update.
 */
using UnityEngine;

public class SGTweenValue : UITweener
{			
	public delegate void OnUpdateCallback(float value = 0);
	
	public float from;
	public float to = 1f;
	
	private float m_currentValue;
	
	public SGTweenValue.OnUpdateCallback m_onUpdateCallback;
	
	public void SetOnUpdate(SGTweenValue.OnUpdateCallback onUpdateCallback)
	{
		m_onUpdateCallback = onUpdateCallback;
	}
	
	protected override void Start()
    {
		base.Start();
        m_currentValue = 0.0f;
	}
	
	//////////////////////// Overriden

	override protected void OnUpdate(float factor, bool isFinished)
    {
		// Here factor is the tweener's progress; for example, from 10, to 20 and factor 0.25 give
		// 12.5.
		value = Mathf.Lerp(from, to, factor);		
		
		if (m_onUpdateCallback != null)
			m_onUpdateCallback(value);
	}
	
	public static SGTweenValue Begin(GameObject go, float from, float to, float duration)
	{
		SGTweenValue comp = UITweener.Begin<SGTweenValue>(go, duration);
		comp.from = from;
		comp.to = to;
		
		// A zero or negative duration samples the end point at once and disables the component, so
		// no tween runs.
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}		
		
		return comp;
	}	
	
	public float value
	{
		set
		{
			m_currentValue = value;
		}
		
		get
		{
			return m_currentValue;
		}
	}
	
	///////////////////
	
	public override void SetStartToCurrentValue() { from = value; }
	public override void SetEndToCurrentValue() { to = value; }
}
