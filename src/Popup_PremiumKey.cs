using UnityEngine;

public class Popup_PremiumKey : Popup 
{
	public const string PREMIUM_KEY_STORE_ID				= "td2ranger_premiumkey";

	[SerializeField] private UILabel m_softCurrencyLabel	= null;
	[SerializeField] private UILabel m_hardCurrencyLabel	= null;
	[SerializeField] private UILabel m_premiumKeyPrice		= null;

	private int m_softCurrencyPremium						= 0;
	private int m_hardCurrencyPremium						= 0;

	public static EventDelegate OnPremiumKeyPurchasedEvent = null;

	//------------------------------- METHODS / PUBLIC ---------------------------------------------

	#if UNITY_IPHONE
	public static string PremiumKeyPrice					= "£1.49";
	#else
	public static string PremiumKeyPrice					= "#£1.14#";
	#endif

	public override void OnEnable()
	{
		base.OnEnable();

		GameData gameData = GameData.GetInstance();
		GameDataLevel gameLevelData = gameData.GetLevelData();

		if( gameLevelData.GetCurrentWorld() == "Scene_Forest" )
		{
			m_softCurrencyPremium = 15000;
			m_hardCurrencyPremium = 700;
		}
		else if( gameLevelData.GetCurrentWorld() == "Scene_Swamp" )
		{
			if( !gameLevelData.IsLevelUnlocked("S4EF1") )
			{
				m_softCurrencyPremium = 15000;
				m_hardCurrencyPremium = 700;
			}
		}

		m_softCurrencyLabel.text = m_softCurrencyPremium.ToString();
		m_hardCurrencyLabel.text = m_hardCurrencyPremium.ToString();
		m_premiumKeyPrice.text = PremiumKeyPrice;

		AndroidInAppPurchaseManager.ActionProductPurchased += OnProductPurchased;
	}

	public override void OnDisable()
	{
		base.OnDisable();

		AndroidInAppPurchaseManager.ActionProductPurchased -= OnProductPurchased;
	}

	public void BuyPremiumKey()
	{
		SGDebug.Log("Popup_PremiumKey:BuyPremiumKey, Purchasing Premium Key in STORE");

		#if UNITY_IPHONE

		#elif UNITY_ANDROID
		SA_Singleton<AndroidInAppPurchaseManager>.Instance.Purchase(PREMIUM_KEY_STORE_ID);
		#endif
	}

	public void OnPremiumKeyPurchased(BillingResult result, bool isDebug = false)
	{
		bool isSuccess = isDebug;
		if( result != null )
		{
			#if UNITY_IPHONE
			isSuccess = result.isSuccess;
			#elif UNITY_ANDROID
			isSuccess = result.isSuccess;
			if( result.isSuccess )
				SGDebug.Log("Popup_PremiumKey:OnPremiumKeyPurchased, purchased with result = SUCCESS");
			else
				SGDebug.Log("Popup_PremiumKey:OnPremiumKeyPurchased, purchased with result = FAILED");

			SGDebug.Log("Popup_PremiumKey:OnPremiumKeyPurchased, Purchased Response: " + result.response.ToString() + " " + result.message);
			#endif
		}
		else if( isDebug == true )
		{
			SGDebug.Log("Popup_PremiumKey:OnPremiumKeyPurchased, purchased with result = SUCCESS");
		}

		if( isSuccess )
		{
			SGDebug.Log("Popup_PremiumKey:OnPremiumKeyPurchased, isSucces = " + isSuccess);

			GameData gameData = GameData.GetInstance();
			GameDataPlayer gameDataPlayer = gameData.GetPlayerData();
			
			gameData.SetHasPremiumKey(true);
			gameDataPlayer.AddCurrency(ECurrencyType.SoftCurrency, m_softCurrencyPremium);
			gameDataPlayer.AddCurrency(ECurrencyType.HardCurrency, m_hardCurrencyPremium);
			gameData.SaveGame();

			GameSceneManager.GetInstance().ClosePopUp(() => DisplayPurchaseConfirmation());

			if( OnPremiumKeyPurchasedEvent != null )
			{
				OnPremiumKeyPurchasedEvent.Execute();
				OnPremiumKeyPurchasedEvent = null;
			}
		}
	}

	//----------------------------- METHODS / PRIVATE ----------------------------------------------

	private void OnProductPurchased(BillingResult result)
	{
		OnPremiumKeyPurchased(result);
	}

	private void DisplayPurchaseConfirmation(SSController ctrl = null)
	{
		Popup_Base.Title = "PURCHASE SUCCESSFUL";
		Popup_Base.Message = "You have purchased\nPREMIUM KEY.";
		Popup_Base.SingleButton = true;
		GameSceneManager.GetInstance().ShowPopUp("Popup_Simple", null, UpdateCurrency);
	}

	private void UpdateCurrency(SSController ctrl = null)
	{
		UITopBar topBar = UIScreen.GetTopBar();
		topBar.UpdateCurrency(ECurrencyType.SoftCurrency, m_softCurrencyPremium, 0.5f);
		topBar.UpdateCurrency(ECurrencyType.HardCurrency, m_hardCurrencyPremium, 0.5f);
	}
}
