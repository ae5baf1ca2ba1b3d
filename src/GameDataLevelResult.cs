// Contains info of the player's last game.
public class GameDataLevelResult
{
    /// <summary>
    /// Set through EarnedSoftCurrency, which Clear also uses to zero it.
    /// </summary>
    private int m_earnedSoftCurrency;

    // Player's current experience at the end of the level.
    private int m_currentExperience;

    // Experience amount earned from challenge.
    private int m_earnedExperience;

    private int m_currentPlayerLevel;

    private int m_enemiesKilled;

    /// <summary>
    /// The reward parts and RewardTotal are stored independently as set; nothing in this class
    /// derives the total from the parts or the multiplier.
    /// </summary>
    private int m_baseReward;
    private int m_healthReward;
    private int m_levelCompletedReward;
    private float m_rewardMultiplier;
    private int m_rewardtotal;

    /// <summary>
    /// Health figures are floats, while rewards and experience are whole numbers.
    /// </summary>
    private float m_currentHealth;
    private float m_maxHealth;

    private bool m_gameSucceeded;
    /// <summary>
    /// Mirrors the last value given to GameSucceeded; unlike m_gameSucceeded, Clear leaves it
    /// alone.
    /// </summary>
    private bool m_previousGameSucceded;
    /// <summary>
    /// Turns true the first time GameSucceeded is set, and nothing in this class sets it back to
    /// false.
    /// </summary>
    private bool m_playedGame;

    /// <summary>
    /// Zeroes the figures and the success flag but keeps m_previousGameSucceded and m_playedGame,
    /// so the last outcome is still readable after a Clear.
    /// </summary>
    public void Clear()
    {
        EarnedSoftCurrency = 0;
        m_earnedExperience = 0;
        m_currentExperience = 0;
        m_enemiesKilled = 0;

        m_baseReward = 0;
        m_healthReward = 0;
        m_levelCompletedReward = 0;
        m_rewardMultiplier = 0;
        m_rewardtotal = 0;

        m_currentPlayerLevel = 0;

        m_currentHealth = 0;
        m_maxHealth = 0;

        // Writes the field rather than the property, so PreviousGameSucceded and PlayedGame are
        // not overwritten.
        m_gameSucceeded = false;
    }

    public int EarnedSoftCurrency
    {
        get
        {
            return m_earnedSoftCurrency;
        }
        set
        {
            m_earnedSoftCurrency = value;
        }
    }

    public int EarnedExperience
    {
        get
        {
            return m_earnedExperience;
        }
        set
        {
            m_earnedExperience = value;
        }
    }

    public int CurrentExperience
    {
        get
        {
            return m_currentExperience;
        }
        set
        {
            m_currentExperience = value;
        }
    }

    public int EnemiesKilled
    {
        get
        {
            return m_enemiesKilled;
        }
        set
        {
            m_enemiesKilled = value;
        }
    }

    public int BaseReward
    {
        get
        {
            return m_baseReward;
        }
        set
        {
            m_baseReward = value;
        }
    }

    public int HealthReward
    {
        get
        {
            return m_healthReward;
        }
        set
        {
            m_healthReward = value;
        }
    }

    public int LevelCompletedReward
    {
        get
        {
            return m_levelCompletedReward;
        }
        set
        {
            m_levelCompletedReward = value;
        }
    }

    public float RewardMultiplier
    {
        get
        {
            return m_rewardMultiplier;
        }
        set
        {
            m_rewardMultiplier = value;
        }
    }

    public int RewardTotal
    {
        get
        {
            return m_rewardtotal;
        }
        set
        {
            m_rewardtotal = value;
        }
    }

    public int CurrentPlayerLevel
    {
        get
        {
            return m_currentPlayerLevel;
        }
        set
        {
            m_currentPlayerLevel = value;
        }
    }

    public float CurrentHealth
    {
        get
        {
            return m_currentHealth;
        }
        set
        {
            m_currentHealth = value;
        }
    }

    public float MaxHealth
    {
        get
        {
            return m_maxHealth;
        }
        set
        {
            m_maxHealth = value;
        }
    }

    public bool GameSucceeded
    {
        get
        {
            return m_gameSucceeded;
        }
        // Setting this, to true or false, also records the outcome for PreviousGameSucceded and
        // marks that a game was played.
        set
        {
            m_gameSucceeded = value;
            m_previousGameSucceded = value;
            m_playedGame = true;
        }
    }

    /// <summary>
    /// Read-only; it changes only through the GameSucceeded setter.
    /// </summary>
    public bool PreviousGameSucceded
    {
        get
        {
            return m_previousGameSucceded;
        }
    }

    public bool PlayedGame
    {
        get
        {
            return m_playedGame;
        }
    }
}
