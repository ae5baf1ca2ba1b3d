/*
 * One skill entry in the skills shop. UpdateSkill runs on every enable and can be called again
 * after a change. It reads the player's level in the skill from GameData. At max level it hides
 * the cost and shows the enabled icon. Otherwise it shows the cost from SkillSystem and picks the
 * enabled or disabled icon with UIScreen_ShopSkills.CheckBuyRequirements. The level panel shows
 * only when the player has the skill. GetSelectorPosition returns the world position of a marker
 * transform.
 */
using UnityEngine;

public class UIShopSkill : MonoBehaviour {
    #region members
    [SerializeField]
    private GameObject m_costPanel;
    [SerializeField]
    private UILabel m_costLabel;
    [SerializeField]
    private GameObject m_levelPanel;
    [SerializeField]
    private UILabel m_levelLabel;
    [SerializeField]
    private GameObject m_iconEnabled;
    [SerializeField]
    private GameObject m_iconDisabled;
    [SerializeField]
    private Transform m_selectorPosition;
    [SerializeField]
    private SkillDef m_skillDef;
    #endregion

    #region methods
    //--------------------------------------------------------------------------
    void OnEnable() {
        UpdateSkill();
    }
    //--------------------------------------------------------------------------
    public void UpdateSkill() {
        GameData gameData = GameData.GetInstance();

        // When data is not ready it returns without touching any panel, leaving them as they were.
        if(gameData == null || m_skillDef == null) {
            return;
        }

        GameDataPlayer playerData = gameData.GetPlayerData();

        if(playerData == null) {
            return;
        }

        //check if skill is max level
        bool maxLevel = m_skillDef.IsMaxValue( playerData.GetSkillLevel( m_skillDef.ID ) );
        
        // At max level the enabled icon shows whatever the buy requirements say.
        if(maxLevel) {
            m_costPanel.SetActive(false);
            m_iconDisabled.SetActive(false);
            m_iconEnabled.SetActive(true);
        }
        else {
            //show cost
            m_costPanel.SetActive(true);
            m_costLabel.text = SkillSystem.GetSkillCost(m_skillDef).ToString();
            if(UIScreen_ShopSkills.CheckBuyRequirements( m_skillDef ) ) {
                m_iconDisabled.SetActive(false);
                m_iconEnabled.SetActive(true);
            }
            else {
                m_iconDisabled.SetActive(true);
                m_iconEnabled.SetActive(false);
            }
        }
        
        // This check does not depend on the cost branch, so a maxed skill shows both the enabled
        // icon and its level.
        if( playerData.HasSkill( m_skillDef.ID ) ) {
            //show level
            m_levelPanel.SetActive(true);
            int currentLevel = playerData.GetSkillLevel( m_skillDef.ID );
            m_levelLabel.text = currentLevel.ToString();
        }
        else {
            //hide level
            m_levelPanel.SetActive(false);
        }
    }

    //--------------------------------------------------------------------------
    public SkillDef SkillDef {
        get {
            return m_skillDef;
        }
    }

    //--------------------------------------------------------------------------
    public Vector3 GetSelectorPosition() {
        return m_selectorPosition.position;
    }
    #endregion
}
