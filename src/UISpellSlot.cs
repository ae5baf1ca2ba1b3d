/*
 * Shows the state of one spell button during play. SetSpell casts the definition to SkillSpellDef,
 * stores its cooldown and starts a cooldown at once, so a newly set spell begins unavailable.
 * While the game runs, Update counts the timer down each frame. It then shows one of three states:
 * the no-mana label with a full overlay when mana is below the cost, the cooldown countdown and
 * fill, or a clear overlay. IsCooldown reports whether the timer is still running, and SetCooldown
 * restarts it.
 */
using UnityEngine;

public class UISpellSlot : MonoBehaviour {
    #region members
    [SerializeField]
	private UISprite m_cooldownSprite;
    [SerializeField]
    private UILabel m_cooldownLabel;
    [SerializeField]
    private UILabel m_noManaLabel;
    [SerializeField]
    private UISprite m_spellIcon;
    [SerializeField]
    private Player m_player;
    
    private float m_cooldown;
    private float m_currentTime;
    private SkillSpellDef m_spell;
    private bool m_isCooldown = true;
    #endregion
    
    #region methods
	// Update is called once per frame
	void Update() {
		if (m_spell == null || !Game.GetInstance().IsGameRunning()) {
			return;
		}

		//cooldown progress
		if (m_currentTime > 0 && m_isCooldown) {
			// Update returns early while the game is not running, so the countdown pauses too. The
			// cooldown ends on the first frame the timer reaches zero or below.
			m_currentTime -= Time.deltaTime;

			if(m_currentTime <= 0f) {
                m_cooldownLabel.gameObject.SetActive( false );
                m_isCooldown = false;
            }
		}

        //check if player has enough mana
        if( m_player.CurrentMana < m_spell.ManaCost ) {
            m_noManaLabel.gameObject.SetActive( true );
            m_cooldownLabel.gameObject.SetActive( false );
            // While mana is short, the overlay is drawn full and the cooldown label is hidden, but
            // the timer still counts down above.
            m_cooldownSprite.fillAmount = 100f;
        } else {
            m_noManaLabel.gameObject.SetActive( false );
    
            if(m_isCooldown) {
                DisplayCooldown();
            } else {
                m_cooldownSprite.fillAmount = 0f;
            }
        }
	}

    //--------------------------------------------------------------------------
    void DisplayCooldown() {
        m_cooldownLabel.gameObject.SetActive( true );

        // Above one second it shows whole seconds, truncated, so 3.7 shows as "3". Below that it
        // shows one decimal, rounded, so 0.46 shows as "0.5".
        if(m_currentTime > 1) {
            m_cooldownLabel.text = ((int)m_currentTime).ToString();
        }
        else {
            m_cooldownLabel.text = m_currentTime.ToString("0.0");
        }

        // The fill is the fraction of time left: 2 of 5 seconds left gives 0.4.
        m_cooldownSprite.fillAmount = m_currentTime / m_spell.Cooldown;
    }

    //--------------------------------------------------------------------------
    public void SetCooldown() {
        m_isCooldown = true;

		m_cooldownLabel.gameObject.SetActive (true);
        m_cooldownSprite.gameObject.SetActive(true);

		m_currentTime = m_cooldown;

        // The first label uses the plain float text, for example "5", until the next Update
        // formats it through DisplayCooldown.
        m_cooldownLabel.text = m_currentTime.ToString();

        m_cooldownSprite.fillAmount = 1f;
	}

    //--------------------------------------------------------------------------
	public bool IsCooldown() {
		return m_isCooldown;
	}

    //--------------------------------------------------------------------------
	public void SetSpell(SkillDef spell) {
		// An explicit cast, so a SkillDef that is not a SkillSpellDef throws. A null spell passes
		// through, leaving the icon and cooldown as they were.
		m_spell = (SkillSpellDef)spell;
		if (m_spell != null) {
			m_cooldown = m_spell.Cooldown;
			SetCooldown();

            m_spellIcon.gameObject.SetActive( true );
            m_spellIcon.spriteName = m_spell.SlotSpriteName;
		}

        m_noManaLabel.gameObject.SetActive( false );
	}


    //--------------------------------------------------------------------------
	public SkillSpellDef SpellDef {
		get {
			return m_spell;
		}
	}
    #endregion
}
