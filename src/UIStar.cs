/*
 * One star in a rating display, made of a filled star, an empty star and a selected star.
 * SetEmptyStar and SetSelectedStar hide the filled star and switch the selected star, leaving the
 * empty star as it is. SetStar shows the filled star at once. SetStarAnimated shows it and replays
 * its scale tween after a delay, with an optional event when the tween ends.
 */
using UnityEngine;
using System.Collections;

public class UIStar : MonoBehaviour {
    #region members
    [SerializeField]
    private GameObject m_star;
    [SerializeField]
	private GameObject m_emptyStar;
    [SerializeField]
    private GameObject m_selectedStar;
    #endregion

    #region methods
    //--------------------------------------------------------------------------
    public void SetEmptyStar() {
        m_star.SetActive(false);
        m_selectedStar.SetActive(false);
    }
    
    //--------------------------------------------------------------------------
    public void SetSelectedStar() {
        m_star.SetActive(false);
        m_selectedStar.SetActive(true);
    }
    //--------------------------------------------------------------------------
    public void SetStarAnimated( float delay = 0, EventDelegate evt = null ) {
        // The coroutine does all its work before its first yield, so the star changes during this
        // call.
        StartCoroutine( AnimateStar( delay, evt ) );
    }

    //--------------------------------------------------------------------------
    IEnumerator AnimateStar( float delay, EventDelegate evt ) {
        m_star.SetActive( true );
		// m_star must carry a TweenScale component.
		TweenScale tweenScale = m_star.GetComponent<TweenScale>();
        tweenScale.enabled = true;
        if(evt != null) {
            // Without an event, whatever finish handlers the tween already has are left in place.
            tweenScale.SetOnFinished( evt );
        }
        // The delay runs on the tween's real time, so it also passes while the game is paused.
        tweenScale.delay = delay;
        // Reset after the delay is set, so the tween replays from its start value.
        tweenScale.ResetToBeginning();
        
        yield return true;
    }

	//--------------------------------------------------------------------------
	public void SetStar() {
		m_star.SetActive( true );
	}
    #endregion
    
    #region properties
    //--------------------------------------------------------------------------
    public GameObject Star {
        get {
            return m_star;
        }
    }

	//--------------------------------------------------------------------------
	public GameObject EmptyStar {
		get {
			return m_emptyStar;
		}
	}
    
    //--------------------------------------------------------------------------
    public GameObject SelectedStar {
        get {
            return m_selectedStar;
        }
    }
    #endregion
}
