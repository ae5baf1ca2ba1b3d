/*
 * One spell slot in the shop. It holds a slot ID set in the inspector and the ID of the spell
 * placed in it, where -1 means empty, and shows the matching icon. SetSpell sets both the ID and
 * the icon, and SetEmpty sets the empty sprite and -1. SetIcon and the SpellID setter each change
 * only one of the two, so callers must keep them in step.
 */
using UnityEngine;

public class UIShopSpellSlot : MonoBehaviour {    
    #region members
    [SerializeField]
    private int m_slotID;
    [SerializeField]
    private UISprite m_spellIcon;
    [SerializeField]
    private string m_emptySpriteName;
    
    /// <summary>
    /// Starts at -1, meaning empty, though the icon is not set to the empty sprite until SetEmpty
    /// is called.
    /// </summary>
    private int m_spellID = -1;
    #endregion

    #region methods
    //--------------------------------------------------------------------------
    public void SetSpell(int spellID, string spriteName) {
		m_spellID = spellID;
        m_spellIcon.spriteName = spriteName;
	}

	//--------------------------------------------------------------------------
	public void SetIcon(string spriteName) {
		m_spellIcon.spriteName = spriteName;
	}

	//--------------------------------------------------------------------------
	public void SetEmpty() {
        m_spellIcon.spriteName = m_emptySpriteName;
		m_spellID = -1;
	}

    //--------------------------------------------------------------------------
    public int SlotID {
        get {
            return m_slotID;
        }
    }
    
    //--------------------------------------------------------------------------
	public int SpellID {
		get {
			return m_spellID;
		} set {
			m_spellID = value;
		}
	}
    #endregion
}
