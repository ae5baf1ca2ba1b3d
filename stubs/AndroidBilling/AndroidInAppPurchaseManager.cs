// Stand-in for Stan's Assets Android Native's AndroidInAppPurchaseManager: a store with no Google Play behind it.
using System;
using UnityEngine;

/// <summary>
/// The billing client. It connects at once, lists the premium key with a price, holds no purchase, and answers
/// every purchase as failed (unpaid) unless a test set <see cref="SucceedNextPurchase"/>. Its events are raised
/// synchronously.
/// </summary>
public class AndroidInAppPurchaseManager : SA_Singleton<AndroidInAppPurchaseManager>
{
	/// <summary>Google Play's response code for success.</summary>
	private const int RESPONSE_OK = 0;
	/// <summary>Google Play's response code for a failed purchase.</summary>
	private const int RESPONSE_ERROR = 6;
	/// <summary>Google Play's response code for billing that is not connected.</summary>
	private const int RESPONSE_UNAVAILABLE = 3;

	/// <summary>The one product the store lists (the game's premium key) and its price.</summary>
	private const string PREMIUM_KEY_SKU = "td2ranger_premiumkey";
	private const string PREMIUM_KEY_PRICE = "$1.99";

	private AndroidInventory m_inventory = new AndroidInventory();
	private bool m_isConnected;

	/// <summary>Raised when LoadStore has connected.</summary>
	public static event Action<BillingResult> ActionBillingSetupFinished;
	/// <summary>Raised when retrieveProducDetails has filled the inventory.</summary>
	public static event Action<BillingResult> ActionRetrieveProducsFinished;
	/// <summary>Raised with the outcome of Purchase.</summary>
	public static event Action<BillingResult> ActionProductPurchased;

	/// <summary>Set by a test only: the next Purchase succeeds and is recorded (then this turns false).</summary>
	public static bool SucceedNextPurchase;

	static AndroidInAppPurchaseManager()
	{
		PlayerLoop.Resetting += Clear;
	}

	/// <summary>The one instance (the same as <c>Instance</c>).</summary>
	public static AndroidInAppPurchaseManager instance
	{
		get { return Instance; }
	}

	/// <summary>The products listed and the purchases held.</summary>
	public AndroidInventory Inventory
	{
		get { return m_inventory; }
	}

	/// <summary>Connects to the store: succeeds at once.</summary>
	public void LoadStore()
	{
		m_isConnected = true;
		if (ActionBillingSetupFinished != null)
		{
			ActionBillingSetupFinished(new BillingResult(RESPONSE_OK, "Billing setup finished."));
		}
	}

	/// <summary>Lists the store's products (with their prices) in the inventory; fails before LoadStore.</summary>
	public void retrieveProducDetails()
	{
		BillingResult result;
		if (m_isConnected)
		{
			m_inventory.AddProduct(PREMIUM_KEY_SKU, new GoogleProductTemplate(PREMIUM_KEY_PRICE));
			result = new BillingResult(RESPONSE_OK, "Product details retrieved.");
		}
		else
		{
			result = new BillingResult(RESPONSE_UNAVAILABLE, "Billing is not connected.");
		}
		if (ActionRetrieveProducsFinished != null)
		{
			ActionRetrieveProducsFinished(result);
		}
	}

	/// <summary>Buys <paramref name="SKU"/>: fails (nothing is paid here) unless a test set SucceedNextPurchase,
	/// in which case the purchase is recorded and succeeds.</summary>
	public void Purchase(string SKU)
	{
		BillingResult result;
		if (SucceedNextPurchase)
		{
			SucceedNextPurchase = false;
			m_inventory.AddPurchase(SKU);
			result = new BillingResult(RESPONSE_OK, "Purchase of " + SKU + " succeeded.");
		}
		else
		{
			result = new BillingResult(RESPONSE_ERROR, "Purchase of " + SKU + " failed: no payment.");
		}
		if (ActionProductPurchased != null)
		{
			ActionProductPurchased(result);
		}
	}

	/// <summary>Forgets the instance (inventory and connection), the test switch and every handler (a new run
	/// of the player).</summary>
	private static void Clear()
	{
		DropInstance();
		SucceedNextPurchase = false;
		ActionBillingSetupFinished = null;
		ActionRetrieveProducsFinished = null;
		ActionProductPurchased = null;
	}
}
