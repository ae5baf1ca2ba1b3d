/*
 * Keeps a persistent Android billing connection and records whether the player owns the premium
 * key product. Setup is an asynchronous two-step chain: LoadStore connects billing,
 * OnBillingConnected then requests product details, and OnRetriveProductsFinished reads the
 * inventory, sets the premium flag in GameData and passes the localized price to Popup_PremiumKey.
 * Two flags guard the chain so only one attempt runs at a time. Update and OnApplicationPause
 * start a new attempt while neither flag is set.
 */
using UnityEngine;

public class IAPManager : MonoBehaviour 
{	
	/// <summary>
	/// Holds the first instance to awake. A later instance still runs Initialise in its own Awake,
	/// but GetInstance does not return it.
	/// </summary>
	private static IAPManager s_instance = null;
	
	private bool m_isInitialised;
	private bool m_isInitialising;
	
	void Awake()
	{
		if (s_instance == null)
		{
			s_instance = this;
			DontDestroyOnLoad(this);
		}
		
		m_isInitialised = false;
		m_isInitialising = false;
		Initialise();
	}
	
	void Update()
	{
		// Retries only when no attempt is running, none has succeeded yet, and the device reports
		// some network reachability.
		if (m_isInitialised == false && m_isInitialising == false && Application.internetReachability != NetworkReachability.NotReachable)
		{
			Initialise();
		}
	}

	void OnApplicationPause(bool paused)
	{
		if (m_isInitialised == false && m_isInitialising == false)
		{
			Initialise();
		}
	}

	private void Initialise()
	{
		SGDebug.Log("IAPManager:Initialise, m_isIAPInitialising = " + m_isInitialising);
		SGDebug.Log("IAPManager:Initialise, m_isIAPInitialised = " + m_isInitialised);

		if (m_isInitialised == false && m_isInitialising == false)
		{
			// Set before subscribing so the Update and pause retries cannot start a second chain
			// while this one waits for its callbacks.
			m_isInitialising = true;

			AndroidInAppPurchaseManager.ActionBillingSetupFinished += OnBillingConnected;
			AndroidInAppPurchaseManager.instance.LoadStore();

			SGDebug.Log("IAPManager:Initialise, initialise IAP Store Manager");
		}
	}

	private void OnBillingConnected(BillingResult result)
	{
		// Each handler unsubscribes itself before anything else, so a later retry does not leave
		// duplicate subscriptions.
		AndroidInAppPurchaseManager.ActionBillingSetupFinished -= OnBillingConnected;
		if(result.isSuccess)
		{
			AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += OnRetriveProductsFinished;
			AndroidInAppPurchaseManager.instance.retrieveProducDetails();
		}
		else
		{
			// Clearing only the in-progress flag on failure lets Update start a new attempt on a
			// later frame.
			m_isInitialising = false;
		}
		
		SGDebug.Log("IAPManager:OnBillingConnected, Connection Response: " + result.response.ToString() + " " + result.message);
	}

	private void OnRetriveProductsFinished(BillingResult result)
	{
		AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= OnRetriveProductsFinished;
		
		if(result.isSuccess)
		{
			AndroidInventory inventory = AndroidInAppPurchaseManager.instance.Inventory;
			
			SGDebug.Log("IAPManager:OnRetriveProductsFinished, Connection Response: " + result.response.ToString() + " " + result.message);
			SGDebug.Log("IAPManager:OnRetriveProductsFinished, Success Billing init complete inventory contains: " + inventory.purchases.Count + " products");
			
			if (inventory.IsProductPurchased("td2ranger_premiumkey") == true)
			{
				GameData.GetInstance().SetHasPremiumKey(true);

				SGDebug.Log("IAPManager:OnRetriveProductsFinished, Player has PREMIUM KEY");
			}
			else
			{
				SGDebug.Log("IAPManager:OnRetriveProductsFinished, Player does not have PREMIUM KEY");
			}
			
			GoogleProductTemplate productDetails = inventory.GetProductDetails("td2ranger_premiumkey");
			if (productDetails != null)
			{
				Popup_PremiumKey.PremiumKeyPrice = productDetails.LocalizedPrice;

				SGDebug.Log("IAPManager:OnRetriveProductsFinished, found: td2ranger_premiumkey");
				SGDebug.Log("IAPManager:OnRetriveProductsFinished, price is: "  + Popup_PremiumKey.PremiumKeyPrice);
			}
			else
			{
				SGDebug.Log("IAPManager:OnRetriveProductsFinished, couldn't find: td2ranger_premiumkey");
			}
			
			m_isInitialised = true;
		}
		
		// When the product request fails, m_isInitialised stays false, and clearing this flag
		// allows the chain to be retried.
		m_isInitialising = false;
		
		SGDebug.Log("IAPManager:OnRetriveProductsFinished, Connection Response: " + result.response.ToString() + " " + result.message);
	}
	
	public bool IsInitialised()
	{
		return m_isInitialised;
	}
	
	public bool IsInitialising()
	{
		return m_isInitialising;
	}

	public static IAPManager GetInstance()
	{
		return s_instance;
	}
}
