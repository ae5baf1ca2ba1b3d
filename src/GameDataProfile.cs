/*
 * Describes one saved game slot (player name, save file name, player level and a timestamp), with
 * GameDataSaveProfile as the record Load reads. The name constructor stamps the current time and
 * derives the file name from it. Save only refreshes the timestamp, and Delete removes the file
 * through SGSaveFile and blanks the fields.
 */
using System;

// Contains methods for storing into the SaveData.
public class GameDataSaveProfile
{
    public DateTime TimeStamp;
    public string PlayerName = string.Empty;
    public string SaveFileName = string.Empty;
    public int PlayerLevel = 1;
}

public class GameDataProfile
{
    private string m_playerName = string.Empty;
    private string m_gameSaveFileName = string.Empty;
    private int m_playerLevel = 1;
    private DateTime m_timeStamp = DateTime.MinValue;

    public GameDataProfile()
    {
    }

    /// <summary>
    /// The timestamp must be set before GenerateFileName, which reads it.
    /// </summary>
    public GameDataProfile(string playerName)
    {
        m_playerName = playerName;
        m_timeStamp = System.DateTime.Now;
        m_gameSaveFileName = GenerateFileName();
    }

    /// <summary>
    /// The file name keeps its creation time; only m_timeStamp moves.
    /// </summary>
    public void Save()
    {
        m_timeStamp = System.DateTime.Now;
    }

    public void Load(GameDataSaveProfile saveData)
    {
        m_playerName = saveData.PlayerName;
        m_gameSaveFileName = saveData.SaveFileName;
        m_playerLevel = saveData.PlayerLevel;
        m_timeStamp = saveData.TimeStamp;
    }

    public void Delete()
    {
        SGSaveFile file = new SGSaveFile(m_gameSaveFileName);
        file.Delete();
        file = null;

        // Afterwards the getters return null for both names and 0 for the level.
        m_gameSaveFileName = null;
        m_playerName = null;
        m_playerLevel = 0;
        m_timeStamp = DateTime.MinValue;
    }

    public DateTime GetTimeStamp()
    {
        return m_timeStamp;
    }

    public void SetPlayerLevel(int playerLevel)
    {
        m_playerLevel = playerLevel;
    }

    public int GetPlayerLevel()
    {
        return m_playerLevel;
    }

    public string GetPlayerName()
    {
        return m_playerName;
    }

    public string GetSaveFileName()
    {
        return m_gameSaveFileName;
    }

    // Generates file name based on on player name and time stamp.
    private string GenerateFileName()
    {
        return m_playerName + "_" + m_timeStamp.ToString("dd-MM-yy_HH-mm-ss");
    }
}
