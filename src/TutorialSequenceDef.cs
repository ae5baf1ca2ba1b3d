/*
 * Designer asset for one tutorial sequence. It holds the sequence ID, an optional mission and wave
 * that gate it, whether only game code may start it, whether it runs once, and its ordered steps.
 * The sequence's screen is taken from its first step.
 */
using System.Collections.Generic;


using UnityEngine;

public class TutorialSequenceDef : ScriptableObject
{

    [SerializeField]
    private string m_ID;

    [SerializeField]
    private string m_unlockAtMission;

    [SerializeField]
    private int m_unlockAtWave;

    [SerializeField]
    private bool m_unlockByGame;

    [SerializeField]
    private List<TutorialDef> m_tutorials;

    /// <summary>
    /// Defaults to true, so a finished sequence is dropped from the active list unless a designer
    /// clears this flag.
    /// </summary>
    [SerializeField]
    private bool m_onceOnly = true;

    public string GetID()
    {
        return m_ID;
    }

    /// <summary>
    /// Throws when the step list is empty, because it reads element 0.
    /// </summary>
    public string GetScreenID()
    {
        return m_tutorials[0].GetScreenID();
    }

    public string GetUnlockAtMission()
    {
        return m_unlockAtMission;
    }

    public int GetUnlockAtWave()
    {
        return m_unlockAtWave;
    }

    public bool IsOnceOnly()
    {
        return m_onceOnly;
    }

    public bool IsUnlockByGame()
    {
        return m_unlockByGame;
    }

    /// <summary>
    /// Each call returns a new list, so callers can change it without touching the asset.
    /// </summary>
    public List<TutorialDef> GetTutorials()
    {
        var list = new List<TutorialDef>();
        for (int i = 0; i < m_tutorials.Count; i++)
        {
            list.Add(m_tutorials[i]);
        }
        return list;
    }
}
