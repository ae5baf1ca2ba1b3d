/*
 * Holds serialized references to a level label, an experience label and an experience bar sprite,
 * used to show a player's level and progress.
 */
using UnityEngine;

public class UIPlayerLevel : MonoBehaviour {
    #region members
    [SerializeField]
    private UILabel m_levelLabel;
    [SerializeField]
    private UILabel m_expLabel;
    [SerializeField]
    private UISprite m_expBar;
    #endregion

    #region methods
    //--------------------------------------------------------------------------
    public void AnimateExperience( int currentLevel, int nextLevelExperience, float currentExperience, float newExperience ) {
    }
    #endregion
}
