/*
 * Runs the tutorials loaded from TutorialsData, with at most one current sequence and one current
 * entry at a time. CheckForTutorials either re-shows the current entry or picks the first eligible
 * sequence. StartTutorial starts a sequence by ID. Showing an entry goes through a coroutine that
 * waits for the right screen, then finds the scene object named by the tutorial ID and calls its
 * StartTutorial. When a step's FinishTutorial calls back, FinishCurrentTutorial advances the
 * sequence. When the sequence has no more steps, it marks the sequence in the data, removes it if
 * it is once-only, and saves. Initialise must run first.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class TutorialManager : MonoBehaviour
{
    private static TutorialManager s_instance;

    /// <summary>
    /// Stays null until Initialise runs, which makes the checks and lookups report no tutorial.
    /// Completed once-only sequences are removed from this list.
    /// </summary>
    private List<TutorialSequence> m_activeTutorials;

    private TutorialSequence m_currentSequence;

    /// <summary>
    /// Step currently shown. While it is not null, StartTutorial ignores requests and
    /// CheckForTutorials only re-shows this step.
    /// </summary>
    private TutorialDef m_currentTutorialEntry;

    private bool m_isEnabled = true;

    private void Awake()
    {
        if (s_instance == null)
        {
            s_instance = this;
            DontDestroyOnLoad(this);
        }
    }

    public void Initialise()
    {

        m_activeTutorials = GameData.GetInstance().GetTutorialsData().GetActiveTutorials();
        m_currentSequence = null;
        m_currentTutorialEntry = null;

    }

    /// <summary>
    /// Returns true only when a new sequence is picked. Re-showing the current entry returns false.
    /// </summary>
    public bool CheckForTutorials()
    {
        var sceneManager = SGSceneManager.GetInstance();

        if (m_activeTutorials == null || !m_isEnabled)
        {
            return false;
        }

        if (m_currentTutorialEntry != null)
        {
            var screenId = m_currentTutorialEntry.GetScreenID();
            // Re-shows the current step when its screen or popup is active. This call goes
            // straight to the scene object, without the waiting coroutine.
            if (sceneManager.IsScreenActive(screenId) || sceneManager.IsPopUpActive(screenId))
            {
                SetTutoriaEntryGameObjectActive(m_currentTutorialEntry.GetTutorialID(), true);
            }
        }
        else
        {
            for(int i = 0; i < m_activeTutorials.Count; i++)
            {
                var tutorialSequence = m_activeTutorials[i];

                // Sequences flagged as unlocked by the game are never picked here, only through
                // StartTutorial. Among the others, the first in list order that meets the
                // requirements wins.
                if (tutorialSequence.IsUnlockByGame() || !CheckTutorialRequirements(tutorialSequence))
                {
                    continue;
                }

                m_currentSequence = tutorialSequence;
                m_currentTutorialEntry = tutorialSequence.GetCurrentTutorial();

                SetTutorialEntryActive(m_currentTutorialEntry, true);

                return true;
            }
        }

        return false;
    }

    public void StartTutorial(string tutorialID)
    {
        if (m_activeTutorials == null || m_currentTutorialEntry != null || !m_isEnabled)
        {
            return;
        }

        var tutorialSequence = GetTutorialSequence(tutorialID);
        // An unknown ID gives null, and CheckTutorialRequirements rejects null.
        if (CheckTutorialRequirements(tutorialSequence))
        {
            m_currentSequence = tutorialSequence;
            m_currentTutorialEntry = tutorialSequence.GetCurrentTutorial();

            SetTutorialEntryActive(m_currentTutorialEntry, true);
        }
    }

    public void FinishCurrentTutorial(string tutorialID = null)
    {
        // Because && binds tighter than ||, this returns when there is no sequence, or when an ID
        // is given that differs from the current entry. A null ID always advances.
        if (m_currentSequence == null || tutorialID != null && m_currentTutorialEntry != null && m_currentTutorialEntry.GetTutorialID() != tutorialID)
        {
            return;
        }

        m_currentSequence.SetNextIntervention();

        // Null here means the sequence has just run past its last step.
        var tutorial = m_currentSequence.GetCurrentTutorial();

        if (tutorial != null)
        {
            m_currentTutorialEntry = tutorial;
            SetTutorialEntryActive(tutorial, true);
        }
        else
        {
            var gameData = GameData.GetInstance();
            var tutorialsData = gameData.GetTutorialsData();

            tutorialsData.SetTutorialUnlocked(m_currentSequence, false);

            // A sequence that is not once-only stays in the list, but it is now ended, so
            // CheckTutorialRequirements rejects it.
            if (m_currentSequence.IsOnceOnly())
            {
                m_activeTutorials.Remove(m_currentSequence);
            }

            m_currentSequence = null;
            m_currentTutorialEntry = null;

            gameData.SaveGame();
        }
    }

    public bool IsTutorialActive(string tutorialID)
    {
        return m_currentTutorialEntry != null && m_currentTutorialEntry.GetTutorialID() == tutorialID;
    }

    /// <summary>
    /// Removes the sequence whether or not it is once-only, and clears the current state only if
    /// this was the running sequence. Objects of any step already shown are left as they are.
    /// </summary>
    public void SetTutorialCompleted(string tutorialID)
    {
        var tutorialSequence = GetTutorialSequence(tutorialID);

        if (tutorialSequence == null)
        {
            return;
        }

        var gameData = GameData.GetInstance();
        var tutorialsData = gameData.GetTutorialsData();
        tutorialsData.SetTutorialUnlocked(tutorialSequence, false);

        m_activeTutorials.Remove(tutorialSequence);
        if (m_currentSequence == tutorialSequence)
        {
            m_currentSequence = null;
            m_currentTutorialEntry = null;
        }

        gameData.SaveGame();
    }

    /// <summary>
    /// Null or empty IDs count as not completed. IDs missing from the list count as completed,
    /// which covers removed sequences and any lookup made before Initialise.
    /// </summary>
    public bool IsTutorialCompleted(string tutorialID)
    {
        if (string.IsNullOrEmpty(tutorialID))
        {
            return false;
        }

        var tutorial = GetTutorialSequence(tutorialID);
        if (tutorial != null)
        {
            return tutorial.IsEnded();
        }

        return true;
    }

    public TutorialSequence GetTutorialSequence(string tutorialID)
    {
        if (m_activeTutorials == null)
        {
            return null;
        }

        for (int i = 0; i < m_activeTutorials.Count; i++)
        {
            if (m_activeTutorials[i].GetID() == tutorialID)
            {
                return m_activeTutorials[i];
            }
        }
        return null;
    }

    public bool IsTutorialActive()
    {
        return m_currentTutorialEntry != null;
    }

    private void SetTutorialEntryActive(TutorialDef tutorial, bool isActive)
    {
        if (isActive)
        {
            StartCoroutine(SetTutorialEntryActiveCoroutine(tutorial));
        }
        else
        {
            SetTutoriaEntryGameObjectActive(tutorial.GetTutorialID(), isActive);
        }
    }

    /// <summary>
    /// Polls every 0.05 seconds until the step's screen or popup is active and no loading screen is
    /// showing. If the screen never appears, it keeps waiting. If the condition already holds, the
    /// step starts immediately, inside the StartCoroutine call.
    /// </summary>
    private IEnumerator SetTutorialEntryActiveCoroutine(TutorialDef tutorial)
    {
        var screenID = tutorial.GetScreenID();
        var actions = UIActions.GetInstance();

        while(!actions.IsScreenActive(screenID) && !actions.IsPopUpActive(screenID) || actions.IsLoadingScreenActive()) {
            yield return new WaitForSeconds(0.05f);// waiting 0.05 second
        }
        SetTutoriaEntryGameObjectActive(tutorial.GetTutorialID(), true);
    }



    private void SetTutoriaEntryGameObjectActive(string tutorialID, bool isActive)
    {
        // GameObject.Find only returns active objects, so the step's object must be active in the
        // hierarchy. Its children stay hidden through BaseTutorial.OnEnable.
        var tutorial = GameObject.Find(tutorialID);
        if (tutorial != null)
        {
            var baseTutorial = tutorial.GetComponent<BaseTutorial>();
            if (baseTutorial != null)
            {
                baseTutorial.StartTutorial();
            }
        }
    }

    /// <summary>
    /// Gates are checked in order: enabled, unlocked, not ended, mission and wave reached, and main
    /// menu not showing. If the sequence's screen is the active screen, no popup may be open.
    /// Otherwise, the screen ID must be an open popup.
    /// </summary>
    private bool CheckTutorialRequirements(TutorialSequence tutorialSequence)
    {
        if (tutorialSequence == null || !m_isEnabled)
        {
            return false;
        }

        if (!tutorialSequence.IsUnlocked())
        {
            return false;
        }

        if (tutorialSequence.IsEnded())
        {
            return false;
        }

        if (!tutorialSequence.IsUnlockedAt())
        {
            return false;
        }

        var sceneManager = SGSceneManager.GetInstance();

        if (sceneManager.IsMainMenuActive())
        {
            return false;
        }

        if (!sceneManager.IsScreenActive(tutorialSequence.GetScreenID()))
        {
            if (!sceneManager.IsPopUpActive(tutorialSequence.GetScreenID()))
            {
                return false;
            }
        }
        else
        {
            if (sceneManager.IsAnyPopUpActive())
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Turning this off blocks new and re-shown tutorials. It does not stop a step that is already
    /// visible.
    /// </summary>
    public bool IsEnabled
    {
        get
        {
            return m_isEnabled;
        }
        set
        {
            m_isEnabled = value;
        }
    }

    public static TutorialManager GetInstance()
    {
        return s_instance;
    }
}
