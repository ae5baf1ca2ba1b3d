/*
 * Holds serialized references to the world-map HUD's shop buttons, a developer button, the
 * navigation grid, the top bar and a content root; the top bar field is protected so subclasses
 * can reach it.
 */
using UnityEngine;

public class UIWorldHUD : MonoBehaviour {
	#region members
	[SerializeField]
	private GameObject m_skillsShop;
	[SerializeField]
	private GameObject m_weaponsShop;
	[SerializeField]
	private GameObject m_devButton;
	[SerializeField]
	private UIGrid m_navButtonsGrid;
	[SerializeField]
	protected UITopBar m_topBar;
	[SerializeField]
	private GameObject m_content;
	private bool m_isActive;
	#endregion
	
	#region methods
	//--------------------------------------------------------
	void OnEnable () {	
	}

	//------------------------------------------------------------------------
	public void SetActive(bool isActive) {
	}
	
	#endregion
}
