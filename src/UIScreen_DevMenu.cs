/*
 * Developer screen whose buttons change the current GameData directly. They grant currency or
 * experience, toggle saving, turn off interventions and tutorials, reset data, remove the premium
 * key or unlock levels. Each saves afterwards where the code calls SaveGame and refreshes the
 * inherited top bar where shown.
 */
using UnityEngine;

public class UIScreen_DevMenu : UIScreen 
{
    public override void OnShow()
    {
        base.OnShow();
    }

    public void GoBackToWorldScreen()
    {
        GameSceneManager.GetInstance().ClosePopUp();
    }
    
    public void GiveHardCurrency10()
    {
        GiveCurrency( ECurrencyType.HardCurrency, 10 );
    }

    public void GiveHardCurrency100()
    {
        GiveCurrency( ECurrencyType.HardCurrency, 100 );
    }

    public void GiveSoftCurrency1000()
    {
        GiveCurrency( ECurrencyType.SoftCurrency, 1000 );
    }

    public void GiveSoftCurrency10000()
    {
        GiveCurrency( ECurrencyType.SoftCurrency, 10000 );
    }

    /// <summary>
    /// Reads the balance before adding so the top bar can animate from the old value to the new one
    /// over 0.5 seconds; giving 10 hard currency at a balance of 25 animates from 25 to 35.
    /// </summary>
    private void GiveCurrency( ECurrencyType currencyType, int amount )
    {
        GameData gameData = GameData.GetInstance();
        GameDataPlayer playerData = gameData.GetPlayerData();
        
        int beforeAmount = playerData.GetCurrency(currencyType);
        playerData.AddCurrency( currencyType, amount );
        gameData.SaveGame();
        
        m_topBar.AnimateCurrency( currencyType, beforeAmount, beforeAmount+amount, 0.5f );
    }

    public void GiveExp45()
    {
        GameData.GetInstance().GetPlayerData().AddExperience( 45 );
        GameData.GetInstance().SaveGame();
        m_topBar.UpdateExperience();
    }

    public void EnableSaving()
    {
        GameData.GetInstance().EnableSave = true;
    }

    public void DisableSaving()
    {
        GameData.GetInstance().EnableSave = false;
    }

    /// <summary>
    /// Both managers are switched off together, so neither interventions nor tutorials start.
    /// </summary>
    public void DisableInterventions()
    {
        InterventionManager.GetInstance().IsEnabled = false;
        TutorialManager.GetInstance().IsEnabled = false;
    }

    public void ResetGameData()
    {
        // No SaveGame call follows; the top bar is simply refreshed from the reset data.
        GameData.GetInstance().Reset();

        m_topBar.UpdateExperience();
        m_topBar.UpdateCurrency();
    }

    public void RemovePremiumKey()
    {
        GameData gameData = GameData.GetInstance();

        gameData.SetHasPremiumKey( false );
        
        gameData.SaveGame();
    }

    public void UnlockLevels()
    {
        GameData gameData = GameData.GetInstance();

        gameData.GetLevelData().UnlockAllLevels();
        
        gameData.SaveGame();
    }
}
