/*
 * Base for UI screens. It keeps one static top bar shared by all screens and runs the intervention
 * and tutorial checks when a screen is shown. A screen with a top bar publishes it on enable and
 * clears the static on hide, so GetTopBar returns the bar from whichever screen set it last, or
 * null.
 */
using UnityEngine;

public class UIScreen : SGScene
{
    [SerializeField]
    protected UITopBar            m_topBar;

    private static UITopBar s_topBar;

    public override void OnEnable()
    {
        base.OnEnable();

        if( m_topBar != null )
        {
            s_topBar = m_topBar;
        }
    }

    public override void OnDisable()
    {
        base.OnDisable();
    }

    public override void OnSet( object data )
    {
        base.OnSet( data );
    }

    public override void OnShow()
    {
        base.OnShow();
        
        // Skipped while the main menu is active. Tutorials are checked now only if no intervention
        // started; otherwise OnInterventionEnd checks them later.
        if(!UIActions.GetInstance().IsScreenActive("UIScreen_MainMenu"))
        {
            InterventionManager interventionManager = InterventionManager.GetInstance();
            interventionManager.SetOnInterventionEnd( OnInterventionEnd );
            interventionManager.CheckForInterventions();

            if(!interventionManager.IsIntereventionActive())
            {
                TutorialManager.GetInstance().CheckForTutorials();
            }
        }

    }

    public override void OnHide()
    {
        base.OnHide();

        if( m_topBar != null )
        {
            s_topBar = null;
        }
    }

    protected virtual void OnInterventionEnd()
    {
        TutorialManager.GetInstance().CheckForTutorials();
    }

    public static UITopBar GetTopBar()
    {
        return s_topBar;
    }

    public static void SetTopBar( UITopBar topBar )
    {
        UIScreen.s_topBar = topBar;
    }
}
