/*
 * Turns the child objects of a scene object into one tutorial step, kept hidden until started.
 * TutorialManager finds this object by the step's tutorial ID and calls StartTutorial, which shows
 * the children. FinishTutorial only acts while the manager reports this object's name as the
 * current entry. It first tells the manager to advance, then hides the children and runs the
 * finish callbacks. While the step runs, Update can keep the top bar locked.
 */
using UnityEngine;


public class BaseTutorial : MonoBehaviour
{
    [SerializeField]
    protected bool m_disableTopBar = false;

    [SerializeField]
    private EventDelegate[] m_onFinish;

    protected UITopBar m_topBar;

    private bool m_isTutorialActive = false;

    /// <summary>
    /// Children are hidden as soon as the object is enabled, so the object can sit active in the
    /// scene for GameObject.Find to locate while nothing of the step is visible.
    /// </summary>
    private void OnEnable()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Checked every frame, not once, so the top bar is switched off again if it becomes
    /// interactable while the step is active.
    /// </summary>
    protected void Update()
    {
        if (!m_isTutorialActive)
        {
            return;
        }

        if (m_topBar != null)
        {
            if (m_topBar.IsInteractable() && m_disableTopBar)
            {
                m_topBar.SetInteractable(false);
            }
        }
    }

    public virtual void StartTutorial()
    {
        // The top bar is read again at each start rather than cached once, and FinishTutorial uses
        // this reference to unlock the bar.
        m_topBar = UIScreen.GetTopBar();

        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(true);
        }

        m_isTutorialActive = true;
    }

    /// <summary>
    /// The name check makes repeated or stray calls do nothing, because the manager clears or
    /// replaces the current entry once a step is finished.
    /// </summary>
    public virtual void FinishTutorial()
    {
        var manager = TutorialManager.GetInstance();
        if (manager.IsTutorialActive(gameObject.name)) {

            manager.FinishCurrentTutorial(gameObject.name);

            if (m_topBar != null && m_disableTopBar)
            {
                m_topBar.SetInteractable(true);
            }

            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).gameObject.SetActive(false);
            }

            m_isTutorialActive = false;

            // Callbacks run last, after the step's own state is cleared.
            if (m_onFinish != null)
            {
                for(int i = 0; i < m_onFinish.Length; i++)
                {
                    m_onFinish[i].Execute();
                }
            }

        }
    }

}
