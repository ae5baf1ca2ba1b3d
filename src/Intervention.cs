/*
 * Wraps one InterventionDef together with a stack of end callbacks. EndIntervention pops and
 * invokes callbacks until the stack is empty, so they run in reverse order of registration and
 * each registration runs once.
 */
using SG;
using System.Collections.Generic;

public class Intervention
{
	public delegate void OnInterventionEnd();

	private InterventionDef m_definition;
	private Stack<OnInterventionEnd> m_onEndStack = new Stack<OnInterventionEnd>();

	public Intervention(InterventionDef definition)
	{
		m_definition = definition;
	}

	public void EndIntervention()
	{
		while (m_onEndStack.Count > 0)
		{
			OnInterventionEnd onInterventionEnd = m_onEndStack.Pop();
			onInterventionEnd();
		}
	}

	public void AddOnInterventionEnd(OnInterventionEnd onInterventionEnd)
	{
		m_onEndStack.Push(onInterventionEnd);
	}

	public string GetID()
	{
		return m_definition.GetID();
	}

	public InterventionDef GetDefinition()
	{
		return m_definition;
	}
}
