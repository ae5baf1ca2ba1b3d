/*
 * One weapon card in the weapons shop. SetUnlocked records the lock state and shows either a white
 * image or a black silhouette with a lock. SetSelected tweens the card's scale between the
 * selected and unselected sizes. For unlocked weapons it also tweens the tint between white and
 * grey, so locked cards stay black. OnEnable fills the cost label from the weapon definition.
 */
using UnityEngine;

public class UIShopWeapon : MonoBehaviour {
	#region members
	[SerializeField]
	private WeaponDef m_weapon;
	[SerializeField]
	private GameObject m_costPanel;
	[SerializeField]
	private UILabel m_costLabel;
	[SerializeField]
	private UILabel m_equippedLabel;
	[SerializeField]
	private UISprite m_image;
	[SerializeField]
	private GameObject m_lock;
	[SerializeField]
	private GameObject m_scaleGroup;
	[SerializeField]
	private float m_selectedScale = 1;
	[SerializeField]
	private float m_unselectedScale = 0.5f;
	[SerializeField]
	private float m_tweenDuration = 0.1f;
	/// <summary>
	/// False until SetUnlocked is called, so SetSelected leaves the tint alone on a card that was
	/// never unlocked.
	/// </summary>
	private bool m_isUnlocked;
	#endregion

	#region methods
	//--------------------------------------------------------
	void OnEnable() {
		if (m_costLabel != null) {
			m_costLabel.text = m_weapon.GetCost().ToString ();
		}
	}

	//--------------------------------------------------------
	public void SetEquipped(bool isEquipped) {
		m_equippedLabel.gameObject.SetActive (isEquipped);
	}

	//--------------------------------------------------------
	public void SetUnlocked(bool isUnlocked) {
		m_isUnlocked = isUnlocked;
		if (isUnlocked) {
			m_image.color = Color.white;
			m_lock.SetActive (false);
		} else {
			m_image.color = Color.black;
			m_lock.SetActive (true);
		}
	}

	//--------------------------------------------------------
	public void SetSelected(bool isSelected) {
		if (isSelected) {
			// The colour tween is skipped while locked, so selecting a card does not lighten the
			// black silhouette.
			if (m_isUnlocked) {
				TweenColor.Begin (m_image.gameObject, m_tweenDuration, Color.white);
			}
			// With the defaults, the selected card tweens to full size and an unselected one to
			// half size over 0.1 seconds; z stays at 1.
			TweenScale.Begin (m_scaleGroup, m_tweenDuration, new Vector3 (m_selectedScale, m_selectedScale, 1));
		} else {
			if (m_isUnlocked) {
				TweenColor.Begin (m_image.gameObject, m_tweenDuration, Color.grey);
			}
			TweenScale.Begin (m_scaleGroup, m_tweenDuration, new Vector3 (m_unselectedScale, m_unselectedScale, 1));
		}
	}

	//--------------------------------------------------------
	public void ShowCost(bool isShow) {
		m_costPanel.gameObject.SetActive (isShow);
	}

	//--------------------------------------------------------
	public WeaponDef GetWeaponDefinition() {
		return m_weapon;
	}

	//--------------------------------------------------------
	public UISprite GetImage() {
		return m_image;
	}
	#endregion
}
