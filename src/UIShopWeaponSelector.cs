/*
 * A trigger volume that picks the weapon card entering it. When a collider tagged as a weapon
 * enters, the previous card is deselected, the new card is selected and passed to the shop, and
 * then the selection events run. m_onWeaponSelected and m_notifyIfWeapon are paired by index, so
 * m_notifyIfWeapon must be at least as long as m_onWeaponSelected.
 */
using UnityEngine;

public class UIShopWeaponSelector : MonoBehaviour {
    #region members
    [SerializeField]
    private UIScreen_ShopWeapons m_shop;
	[SerializeField]
	private EventDelegate[] m_onWeaponSelected;
	[SerializeField]
	private UIShopWeapon[] m_notifyIfWeapon;
	
	private UIShopWeapon m_currentWeapon;
	private UIShopWeapon m_previusWeapon;
    #endregion
    
    #region methods
    //--------------------------------------------------------------------------
    void Start () {
		m_currentWeapon = null;
		m_previusWeapon = null;
	}
    
    //--------------------------------------------------------------------------
	void OnTriggerEnter( Collider collider ) {
		if(collider.gameObject.tag == ThreeDefenders.TAG.WEAPON) {
			m_previusWeapon = m_currentWeapon;

			if(m_previusWeapon != null) {
				m_previusWeapon.SetSelected(false);
			}
			
			m_currentWeapon = collider.GetComponent<UIShopWeapon>();
			if(m_currentWeapon != null) {
				m_currentWeapon.SetSelected(true);
			}
			
			// If the tagged object has no UIShopWeapon, m_currentWeapon is null and the shop is
			// still given that null.
			m_shop.SelectWeapon( m_currentWeapon );

			for(int i = 0; i < m_onWeaponSelected.Length; ++i) {
				bool execute = true;
				// A null entry means the event always runs. An entry naming weaponA runs its event
				// only when weaponA is the card that just entered.
				if(m_notifyIfWeapon[i] != null && m_currentWeapon != m_notifyIfWeapon[i]) {
					execute = false;
				}

				if(execute) {
					m_onWeaponSelected[i].Execute();
				}
			}
		}
	}
    #endregion
}
