/*
 * Tracks which intervention sequences are unlocked by keeping two views in step. One is a list of
 * InterventionSequence objects built from every InterventionSequenceDef loaded from the Resources
 * "Dialogs" folder. The other is a dictionary from sequence ID to unlock flag, which is the form
 * Load reads back from save data. Initialise fills the list, and CreateDefault or Load must then
 * run to set the dictionary before any lookup. SetInterventionUnlocked writes both views, and
 * GetDataDictionary hands callers a copy of the flags.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameDataInterventions
{
    // "Intervention sequence ID".
    private Dictionary<string, bool> m_interventionData;
    /// <summary>
    /// Initialise appends to this list and never clears it.
    /// </summary>
    private List<InterventionSequence> m_interventionSequences = new List<InterventionSequence>();

    public void Initialise()
    {
        if (m_interventionSequences == null)
        {
            m_interventionSequences = new List<InterventionSequence>();
        }

        Object[] arrInterventionSequenceDefs = Resources.LoadAll("Dialogs", typeof(InterventionSequenceDef));
        for (int i = 0; i < arrInterventionSequenceDefs.Length; ++i)
        {
            InterventionSequenceDef interventionDef = (InterventionSequenceDef)arrInterventionSequenceDefs[i];
            InterventionSequence newIntervention = new InterventionSequence(interventionDef);
            m_interventionSequences.Add(newIntervention);
        }
    }

    public void CreateDefault()
    {
        // Builds the list only when it is empty, so calling CreateDefault after Initialise does
        // not load the defs a second time.
        if (m_interventionSequences == null || m_interventionSequences.Count == 0)
        {
            Initialise();
        }

        m_interventionData = new Dictionary<string, bool>();

        // Create active intervention data.
        for (int i = 0; i < m_interventionSequences.Count; ++i)
        {
            string id = m_interventionSequences[i].GetID();
            // If two defs share an ID, the first one's entry is kept and the rest are skipped
            // rather than making Add throw.
            if (!m_interventionData.ContainsKey(id))
            {
                m_interventionData.Add(id, true);
            }
        }
    }

    public void Load(GameDataSaveInterventions saveData)
    {
        Initialise();

        // The saved dictionary object itself becomes the live state; it is not copied.
        m_interventionData = saveData.InterventionsDict;
        if (m_interventionData == null)
        {
            CreateDefault();
        }
        // We have existing active intervention list, we need to update in case there are new ones.
        else
        {
            for (int i = 0; i < m_interventionSequences.Count; ++i)
            {
                for (int j = 0; j < m_interventionData.Count; ++j)
                {
                    // Only sequences whose ID appears in the save take its flag; other sequences,
                    // and saved IDs with no sequence, are left as they are.
                    if (m_interventionData.ContainsKey(m_interventionSequences[i].GetID()))
                    {
                        m_interventionSequences[i].SetIsUnlocked(m_interventionData[m_interventionSequences[i].GetID()]);
                    }
                }
            }
        }
    }

    public void SetInterventionUnlocked(InterventionSequence interventionSequence, bool isUnlocked)
    {
        interventionSequence.SetIsUnlocked(isUnlocked);

        // The indexer adds the ID if it is missing, so this also records sequences the dictionary
        // has not seen.
        m_interventionData[interventionSequence.GetID()] = isUnlocked;
    }

    public bool IsInterventionUnlocked(string interventionID)
    {
        if (m_interventionData.ContainsKey(interventionID))
        {
            return m_interventionData[interventionID];
        }
        else
        {
            // Falls back to the unlock flag of the first active sequence with this ID, or false
            // when none matches.
            List<InterventionSequence> interventions = GetActiveInterventions();
            for (int i = 0; i < interventions.Count; ++i)
            {
                if (interventions[i].GetID() == interventionID)
                {
                    return interventions[i].IsUnlocked();
                }
            }
            return false;
        }
    }

    public Dictionary<string, bool> GetDataDictionary()
    {
        Dictionary<string, bool> dataDict = new Dictionary<string, bool>();

        foreach (KeyValuePair<string, bool> kvp in m_interventionData)
        {
            dataDict.Add(kvp.Key, kvp.Value);
        }

        return dataDict;
    }

    /// <summary>
    /// Returns unlocked sequences plus every sequence that is not once-only, whatever its flag;
    /// only locked once-only sequences are left out.
    /// </summary>
    public List<InterventionSequence> GetActiveInterventions()
    {
        List<InterventionSequence> unlockedInterventions = new List<InterventionSequence>();

        for (int i = 0; i < m_interventionSequences.Count; ++i)
        {
            if (m_interventionSequences[i].IsUnlocked() || !m_interventionSequences[i].IsOnceOnly())
            {
                unlockedInterventions.Add(m_interventionSequences[i]);
            }
        }

        return unlockedInterventions;
    }
}
