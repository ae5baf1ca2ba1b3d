/// <summary>
/// Starts the idle animation only when it is not already playing, so the loop is not restarted
/// every frame.
/// </summary>
public class AIStateIdle : AIState
{
    public AIStateIdle()
    {
        m_state = AIState.State.Idle;
    }

    public override void Update(AIEnemy enemy)
    {
        var anim = enemy.AnimationController;

        if(!anim.IsIdle())
        {
            anim.PlayIdle();
        }
    }
    
}
