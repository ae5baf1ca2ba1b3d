/*
 * Gives read-only access to a skill info window's title and description labels, so callers set the
 * text on the labels themselves.
 */
using UnityEngine;

public class UISkillInfoWindow : MonoBehaviour {
    #region members
    [SerializeField]
    private UILabel m_title;
    [SerializeField]
    private UILabel m_description;
    #endregion

    #region properties
    //--------------------------------------------------------------------------
    public UILabel Title {
        get {
            return m_title;
        }
    }
    
    //--------------------------------------------------------------------------
    public UILabel Description {
        get {
            return m_description;
        }
    }
    #endregion
}
