/*
 * Plays an in or out clip on the legacy Animation component and reports the end through a one-shot
 * callback. PlayAnimIn and PlayAnimOut start a clip and set m_state. Update then polls each frame
 * until the clip stops, returns to Idle and invokes the callback registered with SetOnFinished.
 * PlayPrepare adds the Animation component if it is missing and registers the clip by name.
 * AnimationUpdate is a separate, manually stepped path driven by m_DeltaTime and m_AccumTime.
 */
using UnityEngine;

public class UIScreenAnimation : MonoBehaviour 
{

    [SerializeField]
    private AnimationClip       m_animClipIn;
    [SerializeField]
    private AnimationClip       m_animClipOut;

    private enum EState
    {
        Idle,
        Show,
        Hide
    }
    public delegate void OnFinished();
    private OnFinished          m_onFinished;

    protected float m_TimeAtLastFrame;
    protected float m_TimeAtCurrentFrame;
    protected float m_DeltaTime;

    /// <summary>
    /// Seconds elapsed in the manually stepped clip, clamped to the clip's length.
    /// </summary>
    protected float             m_AccumTime;    
    protected AnimationState    m_CurrState;
    protected bool              m_IsPlaying;
    protected bool              m_IsEndAnim;

    private EState              m_state;

    private void OnEnable()
    {

    }

    public void Reset()
    {

    }

    private void Update()
    {
        // Checked every frame: once the clip stops playing (a missing clip does not play), the state
        // returns to Idle and the callback is cleared, then runs once.
        switch( m_state )
        {
            case EState.Show: 
                if( m_animClipIn == null || !animation.IsPlaying(m_animClipIn.name) )
                {
                    m_state = EState.Idle;
                    m_IsEndAnim = true;
                    m_IsPlaying = false;

                    if( m_onFinished != null )
                    {
                        // The callback is detached before it runs, so a new one registered from
                        // inside it through SetOnFinished is kept.
                        OnFinished onFinished = m_onFinished;
                        m_onFinished = null;
                        onFinished();
                    }
                }
                break;
            case EState.Hide: 
                if( m_animClipOut == null || !animation.IsPlaying(m_animClipOut.name) )
                {
                    m_state = EState.Idle;
                    m_IsEndAnim = true;
                    m_IsPlaying = false;
                    
                    if( m_onFinished != null )
                    {
                        OnFinished onFinished = m_onFinished;
                        m_onFinished = null;
                        onFinished();
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Adds m_DeltaTime to m_AccumTime, clamps at the clip length and fires the callback once when
    /// the length is reached, then sets normalizedTime. With a length of 2 and 1.5 accumulated,
    /// normalizedTime is 0.75. Once the end flag is set, the next call disables the state instead
    /// of advancing it.
    /// </summary>
    private void AnimationUpdate()
    {
        if( m_IsEndAnim )
        {
            m_CurrState.enabled = false;
            m_IsPlaying = false;
            return;
        }
        
        
        // set accumtime
        m_AccumTime += m_DeltaTime;
        
        if( m_AccumTime >= m_CurrState.length )
        {
            m_AccumTime = m_CurrState.length;
            m_IsEndAnim = true;

            if( m_onFinished != null )
            {
                OnFinished onFinished = m_onFinished;
                m_onFinished = null;
                onFinished();
            }
        }
        
        m_CurrState.normalizedTime = m_AccumTime / m_CurrState.length;
    }
    
    /// <summary>
    /// With a null clip nothing plays, so Update ends the Show state on its next frame and fires
    /// the callback.
    /// </summary>
    public void PlayAnimIn()
    {
        Play( m_animClipIn );
        m_state = EState.Show;
    }

    public void PlayAnimOut()
    {
        Play( m_animClipOut );
        m_state = EState.Hide;
    }
    
    public bool IsPlaying()
    {
        return m_IsPlaying;
    }

    public void SetOnFinished( OnFinished onFinished )
    {
        m_onFinished = onFinished;
    }
    
    /// <summary>
    /// Stop ends any clip still playing before the requested one starts.
    /// </summary>
    void Play( AnimationClip anim ) 
    { 
        PlayPrepare( anim );
        
        if( anim == null )
        {
            return;
        }

        animation.Stop();
        PlayAnimation( anim.name );
    }

    /// <summary>
    /// Plays the clip and then samples it at time zero, which poses the object on the clip's first
    /// frame.
    /// </summary>
    void PlayOnlyZeroFrame( AnimationClip anim ) 
    { 
        PlayPrepare( anim );
        
        if( anim == null )
        {
            return;
        }

        animation.Play();
        
        animation[anim.name].time = 0;
        animation.Sample();
    }
    
    void PlayPrepare( AnimationClip anim )
    {
        if( anim == null )
        {
            return;
        }
        
        // The new component gets playAutomatically off and always-animate culling, so clips run
        // only when requested and keep running off-screen.
        if( animation == null )
        {
            gameObject.AddComponent<Animation>();
            animation.playAutomatically = false;
            animation.cullingType = AnimationCullingType.AlwaysAnimate;
        }
        
        if( animation.GetClip (anim.name) == null )
        {
            animation.AddClip ( anim, anim.name );
        }
        animation.clip = anim;
    }
    
    void PlayAnimation( string clip ) 
    {
        m_IsEndAnim = false;
        m_IsPlaying = true;

        animation.Play( clip );
    }
}
