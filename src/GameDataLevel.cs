/*
 * Tracks per-level progress as an integer in a dictionary keyed by level ID, along with the
 * current world name and a camera position. The constructor seeds every known level ID at
 * LEVEL_LOCKED except FIRST_LEVEL_ID, which starts at LEVEL_UNLOCKED. Load then overlays saved
 * values, and Reset returns to that starting state. A level's value climbs from LEVEL_UNLOCKED
 * through SetNextWave up to LEVEL_COMPLETED, and the query methods read it back, with
 * GetCurrentWave reporting LAST_WAVE for completed levels. GameDataSaveLevel is the flat record
 * that Load reads.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameDataSaveLevel
{
    // Dictionary of level wave values.
    public Dictionary<string, int> LevelWaves;
    /// <summary>
    /// Holds the world name; Load copies it into m_currentWorld.
    /// </summary>
    public string CurrentStage;
    public Vector3 CameraPosition;
}

public class GameDataLevel
{
    /// <summary>
    /// Values stored per level: LEVEL_LOCKED, then LEVEL_UNLOCKED up to LAST_WAVE as returned by
    /// GetCurrentWave, then LEVEL_COMPLETED; SetNextWave and SetLevelCompleted never go above
    /// LEVEL_COMPLETED.
    /// </summary>
    public const int LEVEL_LOCKED = 0;
    public const int LEVEL_UNLOCKED = 1;
    public const int LAST_WAVE = 3;
    public const int LEVEL_COMPLETED = 4;

    public const string FIRST_LEVEL_ID = "S1F1";

    public const string WORLD_FOREST = "Scene_Forest";
    public const string WORLD_SWAMP = "Scene_Swamp";

    // The level to active level status.
    private Dictionary<string, int> m_levelWave;

    // The level the player is currently on.
    private string m_currentWorld;

    // Position of camera.
    private Vector3 m_cameraPosition;

    /// <summary>
    /// Every trackable level must be listed here, since UnlockLevel, SetNextWave and
    /// SetLevelCompleted ignore IDs that are not keys unless Load brought them in from a save; the
    /// camera position is left at Vector3's default of zero.
    /// </summary>
    public GameDataLevel()
    {
        Dictionary<string, int> levelWaves = new Dictionary<string, int>();
        levelWaves.Add(GameDataLevel.FIRST_LEVEL_ID, LEVEL_UNLOCKED);
        levelWaves.Add("S1F2", 0);
        levelWaves.Add("S1F3", 0);
        levelWaves.Add("S1F4A", 0);
        levelWaves.Add("S1F4B", 0);
        levelWaves.Add("S1F5A", 0);
        levelWaves.Add("S1F5B", 0);
        levelWaves.Add("S1F6A", 0);
        levelWaves.Add("S1F6B", 0);
        levelWaves.Add("S1F6C", 0);
        levelWaves.Add("S1F7A", 0);
        levelWaves.Add("S1F7B", 0);
        levelWaves.Add("S2S1", 0);
        levelWaves.Add("S2S2", 0);
        levelWaves.Add("S2S3A", 0);
        levelWaves.Add("S2S3B", 0);
        levelWaves.Add("S2S4A", 0);
        levelWaves.Add("S2S4B", 0);
        levelWaves.Add("S2S5A", 0);
        levelWaves.Add("S2S5B", 0);
        levelWaves.Add("S2S6A", 0);
        levelWaves.Add("S2S6B", 0);
        levelWaves.Add("S2S7", 0);
        levelWaves.Add("S2S8", 0);
        levelWaves.Add("S3D1", 0);
        levelWaves.Add("S3D2", 0);
        levelWaves.Add("S3D3", 0);
        levelWaves.Add("S3D4", 0);
        levelWaves.Add("S3D5", 0);
        levelWaves.Add("S3D6A", 0);
        levelWaves.Add("S3D6B", 0);
        levelWaves.Add("S3D7A", 0);
        levelWaves.Add("S3D7B", 0);
        levelWaves.Add("S3D8A", 0);
        levelWaves.Add("S3D8B", 0);
        levelWaves.Add("S3D9", 0);
        levelWaves.Add("S4EF1", 0);
        levelWaves.Add("S4EF2A", 0);
        levelWaves.Add("S4EF2B", 0);
        levelWaves.Add("S4EF3A", 0);
        levelWaves.Add("S4EF3B", 0);
        levelWaves.Add("S4EF4", 0);
        levelWaves.Add("S4EF5A", 0);
        levelWaves.Add("S4EF5B", 0);
        levelWaves.Add("S4EF6A", 0);
        levelWaves.Add("S4EF6B", 0);
        levelWaves.Add("S4EF7A", 0);
        levelWaves.Add("S4EF7B", 0);
        levelWaves.Add("S4EF8A", 0);
        levelWaves.Add("S4EF8B", 0);
        levelWaves.Add("S4EF9A", 0);
        levelWaves.Add("S4EF9B", 0);
        levelWaves.Add("S4EF10", 0);
        levelWaves.Add("S4EF11", 0);
        levelWaves.Add("S5DF1", 0);
        levelWaves.Add("S5DF2A", 0);
        levelWaves.Add("S5DF2B", 0);
        levelWaves.Add("S5DF3A", 0);
        levelWaves.Add("S5DF3B", 0);
        levelWaves.Add("S5DF4A", 0);
        levelWaves.Add("S5DF4B", 0);
        levelWaves.Add("S5DF5A", 0);
        levelWaves.Add("S5DF5B", 0);
        levelWaves.Add("S5DF6A", 0);
        levelWaves.Add("S5DF6B", 0);
        levelWaves.Add("S5DF7", 0);
        levelWaves.Add("S5DF8", 0);
        levelWaves.Add("S5DF9", 0);
        levelWaves.Add("S5DF10", 0);
        levelWaves.Add("S6I1", 0);
        levelWaves.Add("S6I2", 0);
        levelWaves.Add("S6I3", 0);
        levelWaves.Add("S6I4", 0);
        levelWaves.Add("S6I5A", 0);
        levelWaves.Add("S6I5B", 0);
        levelWaves.Add("S6I6A", 0);
        levelWaves.Add("S6I6B", 0);
        levelWaves.Add("S6I7A", 0);
        levelWaves.Add("S6I7B", 0);
        levelWaves.Add("S6I8", 0);
        levelWaves.Add("S6I9", 0);
        levelWaves.Add("S6I10", 0);
        levelWaves.Add("S6I11", 0);
        this.m_levelWave = levelWaves;
        this.m_currentWorld = WORLD_FOREST;
    }

    public void Load(GameDataSaveLevel saveData)
    {
        // Saved values overwrite the constructor's table, so levels added to it since an older
        // save was written stay in it, locked.
        foreach (KeyValuePair<string, int> kvp in saveData.LevelWaves)
        {
            this.m_levelWave[kvp.Key] = kvp.Value;
        }
        this.m_currentWorld = saveData.CurrentStage;
        // Reset does not restore this, so the saved camera position survives a reset.
        this.m_cameraPosition = saveData.CameraPosition;
    }

    public void Reset()
    {
        // Iterates over a copied list of keys so values can be written inside the loop; the set of
        // keys, including any added by Load, is kept.
        List<string> arrKeys = new List<string>(m_levelWave.Keys);
        foreach (string levelID in arrKeys)
        {
            m_levelWave[levelID] = LEVEL_LOCKED;
        }
        // Must follow the loop, which has just set this level to locked as well.
        m_levelWave[FIRST_LEVEL_ID] = LEVEL_UNLOCKED;

        m_currentWorld = WORLD_FOREST;
    }

    /// <summary>
    /// Example: a stored 2 returns 2, a stored LEVEL_COMPLETED (4) returns LAST_WAVE (3), and an
    /// unknown ID returns LEVEL_LOCKED (0), the same as a locked level.
    /// </summary>
    public int GetCurrentWave(string levelID)
    {
        if (m_levelWave.ContainsKey(levelID))
        {
            int currentWave = m_levelWave[levelID];
            if (currentWave == LEVEL_COMPLETED)
            {
                return LAST_WAVE;
            }
            else
            {
                return currentWave;
            }
        }
        return LEVEL_LOCKED;
    }

    public void UnlockLevel(string levelID)
    {
        // Without this check a level already at a later wave, or completed, would drop back to
        // LEVEL_UNLOCKED.
        if (IsLevelUnlocked(levelID))
        {
            return;
        }

        // Unknown IDs are ignored, not added.
        if (m_levelWave.ContainsKey(levelID))
        {
            m_levelWave[levelID] = LEVEL_UNLOCKED;
        }
    }

    public void UnlockLevel(string[] levelID)
    {
        for (int i = 0; i < levelID.Length; ++i)
        {
            UnlockLevel(levelID[i]);
        }
    }

    public void UnlockAllLevels()
    {
        List<string> arrKeys = new List<string>(m_levelWave.Keys);
        foreach (string levelID in arrKeys)
        {
            // Only locked entries change, so progress on levels already started is kept.
            if (m_levelWave[levelID] == LEVEL_LOCKED)
            {
                m_levelWave[levelID] = LEVEL_UNLOCKED;
            }
        }
    }

    public void SetNextWave(string levelID)
    {
        // Locked and unknown levels do not advance; e.g. 1 goes to 2, 3 goes to 4, and 4 stays 4
        // through the clamp.
        if (m_levelWave.ContainsKey(levelID) && m_levelWave[levelID] != LEVEL_LOCKED)
        {
            m_levelWave[levelID] += 1;
            if (m_levelWave[levelID] > LEVEL_COMPLETED)
            {
                m_levelWave[levelID] = LEVEL_COMPLETED;
            }
        }
    }

    public bool IsLevelUnlocked(string levelID)
    {
        // Any value above zero counts, so levels partway through and completed ones are unlocked
        // too.
        if (m_levelWave.ContainsKey(levelID) && m_levelWave[levelID] > LEVEL_LOCKED)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public bool IsLevelCompleted(string levelID)
    {
        if (m_levelWave.ContainsKey(levelID) && m_levelWave[levelID] == LEVEL_COMPLETED)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public void SetLevelCompleted(string levelID)
    {
        // Jumps straight to LEVEL_COMPLETED, even from locked, for any known ID.
        if (m_levelWave.ContainsKey(levelID))
        {
            m_levelWave[levelID] = LEVEL_COMPLETED;
        }
    }

    public string GetCurrentWorld()
    {
        return m_currentWorld;
    }

    public void SetCurrentWorld(string world)
    {
        m_currentWorld = world;
    }

    public Vector3 GetCameraPosition()
    {
        return m_cameraPosition;
    }

    public void SetCameraPosition(Vector3 cameraPosition)
    {
        m_cameraPosition = cameraPosition;
    }

    /// <summary>
    /// Walks the dictionary in its enumeration order, keeps the last unlocked ID that passes the
    /// filter, and then looks that ID up as a level asset.
    /// </summary>
    public LevelDef GetFurthestUnlockedLevel()
    {
        string levelID = null;
        int stage = 0;
        foreach (KeyValuePair<string, int> kvp in m_levelWave)
        {
            if (IsLevelUnlocked(kvp.Key))
            {
                // Once S2S2 is seen unlocked, stage 1 narrows later picks to IDs containing "S2S"
                // or containing neither "S2S" nor "S3D"; S3D2 unlocked sets stage 2 and swaps
                // "S2S" for "S3D" in that rule.
                if (kvp.Key == "S2S2")
                {
                    stage = 1;
                }
                else if (kvp.Key == "S3D2")
                {
                    stage = 2;
                }

                // Example: with stage 1 set, an unlocked "S3D1" met later is skipped, while an
                // unlocked "S2S3A" or "S4EF1" becomes the pick.
                if (stage > 0)
                {
                    if (stage == 1 && kvp.Key.Contains("S2S"))
                    {
                        levelID = kvp.Key;
                    }
                    else if (stage == 2 && kvp.Key.Contains("S3D"))
                    {
                        levelID = kvp.Key;
                    }
                    else if (!kvp.Key.Contains("S2S") && !kvp.Key.Contains("S3D"))
                    {
                        levelID = kvp.Key;
                    }
                }
                else
                {
                    levelID = kvp.Key;
                }
            }
        }

        // Null is returned when no level is unlocked.
        if (!string.IsNullOrEmpty(levelID))
        {
            return GameData.GetInstance().GetAssetsData().GetLevelAsset(levelID);
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Returns a copy, so callers cannot change the tracked values through it.
    /// </summary>
    public Dictionary<string, int> GetAllLevelWaves()
    {
        Dictionary<string, int> allLevels = new Dictionary<string, int>();

        foreach (KeyValuePair<string, int> kvp in m_levelWave)
        {
            allLevels.Add(kvp.Key, kvp.Value);
        }

        return allLevels;
    }
}
