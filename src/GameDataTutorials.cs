/*
 * Tracks which tutorial sequences are unlocked, following the same scheme as the interventions
 * data. It builds a list of TutorialSequence objects from the TutorialSequenceDef assets under the
 * Resources "Tutorials" folder and keeps it in step with a dictionary from sequence ID to unlock
 * flag. Initialise fills the list, CreateDefault or Load then sets the dictionary, and
 * SetTutorialUnlocked updates both views. There is no lookup by ID here; callers use
 * GetActiveTutorials.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameDataSaveTutorials
{
    // "Tutorial sequence ID".
    public Dictionary<string, bool> TutorialsDict;
}

public class GameDataTutorials
{
    // "Tutorial sequence ID".
    private Dictionary<string, bool> m_tutorialsData;
    private List<TutorialSequence> m_tutorialSequences = new List<TutorialSequence>();

    public void Initialise()
    {
        if (m_tutorialSequences == null)
        {
            m_tutorialSequences = new List<TutorialSequence>();
        }

        Object[] arrTutorialSequenceDefs = Resources.LoadAll("Tutorials", typeof(TutorialSequenceDef));
        for (int i = 0; i < arrTutorialSequenceDefs.Length; ++i)
        {
            TutorialSequenceDef tutorialDef = (TutorialSequenceDef)arrTutorialSequenceDefs[i];
            TutorialSequence newTutorial = new TutorialSequence(tutorialDef);
            m_tutorialSequences.Add(newTutorial);
        }
    }

    public void CreateDefault()
    {
        if (m_tutorialSequences == null || m_tutorialSequences.Count == 0)
        {
            Initialise();
        }

        m_tutorialsData = new Dictionary<string, bool>();

        // Create active tutorial data.
        for (int i = 0; i < m_tutorialSequences.Count; ++i)
        {
            // Sequence IDs must be distinct, since Add throws on a repeated key.
            m_tutorialsData.Add(m_tutorialSequences[i].GetID(), true);
        }
    }

    public void Load(GameDataSaveTutorials saveData)
    {
        Initialise();

        // The saved dictionary object becomes the live state without copying.
        m_tutorialsData = saveData.TutorialsDict;
        if (m_tutorialsData == null)
        {
            CreateDefault();
        }
        // We have existing active tutorials list, we need to update in case there are new ones.
        else
        {
            for (int i = 0; i < m_tutorialSequences.Count; ++i)
            {
                for (int j = 0; j < m_tutorialsData.Count; ++j)
                {
                    // Only sequences whose ID is in the save take its flag; others keep their
                    // current state.
                    if (m_tutorialsData.ContainsKey(m_tutorialSequences[i].GetID()))
                    {
                        m_tutorialSequences[i].SetIsUnlocked(m_tutorialsData[m_tutorialSequences[i].GetID()]);
                    }
                }
            }
        }
    }

    public void SetTutorialUnlocked(TutorialSequence tutorialSequence, bool isUnlocked)
    {
        tutorialSequence.SetIsUnlocked(isUnlocked);

        m_tutorialsData[tutorialSequence.GetID()] = isUnlocked;
    }

    /// <summary>
    /// Returns a copy, so edits to it do not reach the tracked flags.
    /// </summary>
    public Dictionary<string, bool> GetDataDictionary()
    {
        Dictionary<string, bool> dataDict = new Dictionary<string, bool>();

        foreach (KeyValuePair<string, bool> kvp in m_tutorialsData)
        {
            dataDict.Add(kvp.Key, kvp.Value);
        }

        return dataDict;
    }

    /// <summary>
    /// Leaves out only locked once-only sequences; sequences that are not once-only are returned
    /// even when locked.
    /// </summary>
    public List<TutorialSequence> GetActiveTutorials()
    {
        List<TutorialSequence> unlockedTutorials = new List<TutorialSequence>();

        for (int i = 0; i < m_tutorialSequences.Count; ++i)
        {
            if (m_tutorialSequences[i].IsUnlocked() || !m_tutorialSequences[i].IsOnceOnly())
            {
                unlockedTutorials.Add(m_tutorialSequences[i]);
            }
        }

        return unlockedTutorials;
    }
}
