/// <summary>
/// Base for the enemy behaviour states. Each subclass constructor sets m_state so that callers can
/// tell states apart through GetState, and subclasses override the empty Enter, Update and Exit
/// hooks.
/// </summary>
public abstract class AIState
{
    public enum State
    {
        None = 0,
        Idle,
        Moving,
        Attacking,
        Dying,
				Healing,
				Stuned,
				Summoning,
        Count
    };
    protected AIState.State m_state = AIState.State.None;

    virtual public void Enter(AIEnemy enemy)
    {

    }

    virtual public void Update(AIEnemy enemy)
    {

    }

    virtual public void Exit(AIEnemy enemy)
    {

    }
	
	public AIState.State GetState()
	{
			return m_state;
	}
    
}
