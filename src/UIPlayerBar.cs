/*
 * Heads-up bar that reads the Player every frame to update the health and mana labels and fills.
 * It also handles the mana refill purchase with hard currency, whose button is shown only when
 * that feature is unlocked. A successful purchase finishes the mana tutorial step and marks a
 * linked intervention and tutorial as completed, so they are not offered afterwards.
 */
using UnityEngine;

public class UIPlayerBar : MonoBehaviour
{
    [SerializeField]
    private UISprite m_healthBarSprite;

    [SerializeField]
    private UILabel m_healthBarLabel;

    [SerializeField]
    private UISprite m_manaBarSprite;

    [SerializeField]
    private UILabel m_manaBarLabel;

    [SerializeField]
    private UILabel m_manaRefillCostLabel;

    [SerializeField]
    private GameObject m_manaRefillButton;

    [SerializeField]
    private UITopBar m_topBar;



    [SerializeField]
    private BaseTutorial m_manaTutorial;

    [SerializeField]
    private Player m_player;

    private void Start()
    {
        // Called once here so the bars are correct on the first frame. The refill cost label is
        // set only at this point.
        Update();
        if (GameData.GetInstance().IsFeatureUnlocked("ManaRefill"))
        {
            m_manaRefillButton.SetActive(true);
            m_manaRefillCostLabel.text = m_player.GetManaRefillCost().ToString();
        }
        else
        {
            m_manaRefillButton.SetActive(false);
        }
    }

    private void Update()
    {
        // The casts truncate, so 49.7 of 100 health displays as "49/100".
        m_healthBarLabel.text = string.Empty + (int)m_player.CurrentHealth + "/" + (int)m_player.MaxHealth;
        m_manaBarLabel.text = string.Empty + (int)m_player.CurrentMana + "/" + (int)m_player.MaxMana;

        // A fill of 30 out of 120 gives 0.25. Negative values leave the previous fill in place.
        if (m_player.CurrentHealth >= 0)
        {
            m_healthBarSprite.fillAmount = m_player.CurrentHealth / m_player.MaxHealth;
        }
        if (m_player.CurrentMana >= 0)
        {
            m_manaBarSprite.fillAmount = m_player.CurrentMana / m_player.MaxMana;
        }
    }

    public void BuyMana()
    {
        // Full mana means nothing is spent.
        if (m_player.IsMaxMana())
        {
            return;
        }

        var cost = m_player.GetManaRefillCost();

        
        // SpendCurrency both checks the balance and deducts it, so the refill and the completion
        // steps run only after a successful payment.
        if (UIActions.GetInstance().SpendCurrency(ECurrencyType.HardCurrency, cost))
        {
            m_topBar.UpdateCurrency(ECurrencyType.HardCurrency, -m_player.GetManaRefillCost(), 0.5f);
            m_player.RefillMana();
            // This acts only if the mana step is the manager's current entry.
            m_manaTutorial.FinishTutorial();

            var interventionManager = InterventionManager.GetInstance();
            if (!interventionManager.IsInterventionCompleted("forest4_dialog1_seq"))
            {
                interventionManager.SetInterventionCompleted("forest4_dialog1_seq");
            }

            var tutorialManager = TutorialManager.GetInstance();
            if (!tutorialManager.IsTutorialCompleted("tutorial13_forest4_refill_mana"))
            {
                tutorialManager.SetTutorialCompleted("tutorial13_forest4_refill_mana");
            }
        }
    }
}
