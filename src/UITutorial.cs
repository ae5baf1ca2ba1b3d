/*
 * Tutorial step that also disables a list of buttons while it is shown, and enables them again
 * when it finishes through the manager.
 */
using UnityEngine;


public class UITutorial : BaseTutorial
{
    [SerializeField]
    private UIButton[] m_disableButtons;

    /// <summary>
    /// The buttons are locked before the base class shows the step's children.
    /// </summary>
    public override void StartTutorial()
    {
        for (int i = 0; i < m_disableButtons.Length; i++)
        {
            m_disableButtons[i].isEnabled = false;
        }

        base.StartTutorial();
    }

    public override void FinishTutorial()
    {
        var manager = TutorialManager.GetInstance();
        // Uses the same guard as the base class, so the buttons are not enabled again when this
        // step is not current.
        if (manager.IsTutorialActive(gameObject.name)) {
            for (int i = 0; i < m_disableButtons.Length; i++)
            {
                m_disableButtons[i].isEnabled = true;
            }

            base.FinishTutorial();
        }
    }

}
