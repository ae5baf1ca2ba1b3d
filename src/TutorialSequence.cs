/*
 * Tracks the runtime progress of one TutorialSequenceDef. It keeps an index into its own copy of
 * the step list, plus ended and unlocked flags. SetNextIntervention advances the index, and
 * GetCurrentTutorial returns null once the index passes the end. IsUnlockedAt gates the sequence
 * on a mission being unlocked and a wave being reached.
 */
using System.Collections.Generic;
using UnityEngine;

public class TutorialSequence
{

    private TutorialSequenceDef m_definition;

    private bool m_isUnlocked = true;
    private bool m_isEnded;
    private int m_interventionIndex;

    private List<TutorialDef> m_tutorials;
    

    public TutorialSequence(TutorialSequenceDef definition)
    {
        m_definition = definition;
        // GetTutorials returns a new list, so the sequence never alters the asset's own list.
        m_tutorials = m_definition.GetTutorials();

        Reset();
    }

    public void Reset()
    {
        m_isUnlocked = true;
        m_interventionIndex = 0;
        m_isEnded = false;
    }

    /// <summary>
    /// With three steps, the index goes 1, 2, then 3. The sequence ends at 3, and
    /// GetCurrentTutorial then returns null.
    /// </summary>
    public void SetNextIntervention()
    {
        m_interventionIndex++;
        if (m_interventionIndex >= m_tutorials.Count)
        {
            m_isEnded = true;
        }
    }

    public TutorialDef GetCurrentTutorial()
    {
        if (m_interventionIndex < m_tutorials.Count)
        {
            return m_tutorials[m_interventionIndex];
        }

        return null;
    }

    public void SetIsUnlocked(bool isUnlocked)
    {
        m_isUnlocked = isUnlocked;
    }

    public bool IsUnlocked()
    {
        return m_isUnlocked;
    }

    /// <summary>
    /// With no mission set, the sequence is always open. Otherwise the mission must be unlocked and
    /// its current wave must be at least the configured wave; for a wave of 5, current waves 0 to 4
    /// keep it locked.
    /// </summary>
    public bool IsUnlockedAt()
    {
        var levelData = GameData.GetInstance().GetLevelData();

        var mission = m_definition.GetUnlockAtMission();
        if (!string.IsNullOrEmpty(mission))
        {
            return levelData.IsLevelUnlocked(mission) && levelData.GetCurrentWave(mission) >= m_definition.GetUnlockAtWave();
        }

        return true;
    }

    public bool IsEnded()
    {
        return m_isEnded;
    }

    public string GetID()
    {
        return m_definition.GetID();
    }

    public bool IsOnceOnly()
    {
        return m_definition.IsOnceOnly();
    }

    public bool IsUnlockByGame()
    {
        return m_definition.IsUnlockByGame();
    }

    public string GetScreenID()
    {
        return m_definition.GetScreenID();
    }
}
