/*
 * Screen that restarts its credits tween from the beginning each time it is set, and closes by
 * closing the current popup.
 */
using UnityEngine;

public class UIScreen_Credits : UIScreen 
{
    [SerializeField]
    private TweenPosition       m_creditsTweener;

    public override void OnSet( object data )
    {
        base.OnSet( data );
        
        if( m_creditsTweener != null )
        {
            m_creditsTweener.ResetToBeginning();
            m_creditsTweener.Play();
        }
    }

    public void GoBackToMainMenu()
    {   
        SGSceneManager.GetInstance().ClosePopUp();
    }

}
