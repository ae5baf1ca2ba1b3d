/*
 * Singleton front end used by UI code. It spends currency with a top-bar animation and forwards
 * screen, popup and navigation calls to SGSceneManager. It also orders checks so that
 * interventions get priority over tutorials: tutorials are checked right away only when no
 * intervention starts, and otherwise when the intervention ends.
 */
using System;
using ThreeDefenders;
using UnityEngine;

public class UIActions : Singleton<UIActions>
{
    /// <summary>
    /// Spends only when the balance covers the amount. With a balance of 30 and an amount of 10,
    /// the top bar animates from 30 to 20 over 0.5 seconds, 10 is deducted, and the method returns
    /// true. With an amount of 40, nothing changes and it returns false.
    /// </summary>
    public bool SpendCurrency(ECurrencyType type, int amount)
    {
        var playerData = GameData.GetInstance().GetPlayerData();
        var currency = playerData.GetCurrency(type);
        if (currency >= amount)
        {
            var topBar = UIScreen.GetTopBar();
            if (topBar != null)
            {
                topBar.AnimateCurrency(type, currency, currency - amount, 0.5f);
            }

            playerData.AddCurrency(type, -amount);
            return true;
        }
        return false;
    }

    public void GoToScreen(string sceneID, UnityEngine.Object data, SSCallBackDelegate onActive = null, SSCallBackDelegate onDeactive = null)
    {
        SGSceneManager.GetInstance().GoToScreen(sceneID, data, onActive, onDeactive);
    }

    public void GoToScreen(string sceneID)
    {
        SGSceneManager.GetInstance().GoToScreen(sceneID, null, null, null);
    }

    public bool IsScreenActive(string sceneID)
    {
        return SGSceneManager.GetInstance().IsScreenActive(sceneID);
    }

    public bool IsPopUpActive(string dialogID)
    {
        return SGSceneManager.GetInstance().IsPopUpActive(dialogID);
    }

    public bool IsAnyPopUpActive()
    {
        return SGSceneManager.GetInstance().IsAnyPopUpActive();
    }

    public bool IsLoadingScreenActive()
    {
        return SGSceneManager.GetInstance().IsLoadingScreenActive();
    }

    public void ReEnterScreen(UnityEngine.Object data = null)
    {
        SGSceneManager.GetInstance().Reset(data, null, null);
    }

    public void GoBackToPreviousScreen(UnityEngine.Object data = null)
    {
        SGSceneManager.GetInstance().GoBackToPreviousScreen(data, null, null);
    }

    public void ClosePopUp()
    {
        SGSceneManager.GetInstance().ClosePopUp(null);
    }

    /// <summary>
    /// Does nothing on the main menu. The end callback is registered before the check, so a
    /// tutorial check also follows any intervention that starts here.
    /// </summary>
    public void CheckForInterventions()
    {
        if (SGSceneManager.GetInstance().IsMainMenuActive())
        {
            return;
        }

        var interventionManager = InterventionManager.GetInstance();
        interventionManager.SetOnInterventionEnd(OnInterventionEnd);
        interventionManager.CheckForInterventions();

        if (!interventionManager.IsIntereventionActive())
        {
            var tutorialManager = TutorialManager.GetInstance();
            tutorialManager.CheckForTutorials();
        }
    }

    public void CheckForTutorials()
    {
        var tutorialManager = TutorialManager.GetInstance();
        tutorialManager.CheckForTutorials();
    }

    private void OnInterventionEnd()
    {
        var tutorialManager = TutorialManager.GetInstance();
        tutorialManager.CheckForTutorials();
    }

    public static UIActions GetInstance()
    {
        return (UIActions)mInstance;
    }

}
