/*
 * Shows the player's gold, crystals, name, level and experience fill on enable, and animates a
 * currency label between two amounts when it is told to.
 */
using UnityEngine;

public class UIScreen_TopBar : SGScene
{
	[SerializeField] private UILabel m_softCurrencyLabel;
	[SerializeField] private UILabel m_hardCurrencyLabel;
	[SerializeField] private UILabel m_nameLabel;
	[SerializeField] private UILabel m_levelLabel;
	[SerializeField] private UISprite m_levelSprite;

	public override void OnEnable()
	{
		base.OnEnable ();

		GameDataPlayer playerData = GameData.GetInstance().GetPlayerData();
		// Without player data, the labels keep whatever they showed before.
		if (playerData == null)
			return;
		
		int playerLevel = playerData.GetLevel();
		
		m_softCurrencyLabel.text = string.Empty + playerData.GetCurrency(ECurrencyType.SoftCurrency);
		m_hardCurrencyLabel.text = string.Empty + playerData.GetCurrency(ECurrencyType.HardCurrency);
		m_nameLabel.text = playerData.GetPlayerName();
		
		if (m_levelLabel != null)
			m_levelLabel.text = playerLevel.ToString();
		
		if (m_levelSprite != null)
		{
			m_levelSprite.gameObject.SetActive(true);
			// The cast avoids integer division; for example, 50 experience toward a 200-point
			// level gives a 0.25 fill.
			float expNormalized = (float)playerData.Experience / SkillSystem.GetNextLevelExperience(playerLevel);
			m_levelSprite.fillAmount = expNormalized;
		}
	}
	//------------------------------------------------------------------------------------------------------------
	public void ReduceCurrency(ECurrencyType currencyType, int previousAmount, int currentAmount)
	{
		GameDataPlayer playerData = GameData.GetInstance().GetPlayerData();
		if (currencyType == ECurrencyType.SoftCurrency)
		{
			// Any running tween on the label is cancelled first, so a new count does not race an
			// older one.
			LeanTween.cancel(m_softCurrencyLabel.gameObject);
			// Counts from the previous to the current amount over 0.5 seconds, truncating each
			// step to a whole number for display.
			LeanTween.value(m_softCurrencyLabel.gameObject, previousAmount, currentAmount, 0.5f).setOnUpdate(
				(float val)=>
				{
					int valnew = (int)val;
					m_softCurrencyLabel.text = string.Empty + valnew;
				}
			);
		}
		else
		{
			LeanTween.cancel(m_hardCurrencyLabel.gameObject);
			LeanTween.value(m_hardCurrencyLabel.gameObject, previousAmount, currentAmount, 0.5f).setOnUpdate(
				(float val)=>
				{
					int valnew = (int)val;
					m_hardCurrencyLabel.text = string.Empty + valnew;
				}
			);
		}
	}
}
