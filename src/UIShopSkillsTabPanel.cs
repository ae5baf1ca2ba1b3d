using UnityEngine;

/// <summary>
/// A tab button that carries lists of objects for its on, off, selected and deselected states. No
/// behaviour is added here.
/// </summary>
public class UIShopSkillsTabPanel : UIButton {
    #region members
    [SerializeField]
    private GameObject[] m_stateOn; // objects to turn on when state is active
	[SerializeField]
	private GameObject[] m_stateOff; // objects to turn off when state is active
	[SerializeField]
	private GameObject[] m_activate; // objects to activate when tab is selected
	[SerializeField]
	private GameObject[] m_deactivate; // objects to deactivate when tab is deselected
	#endregion
}
