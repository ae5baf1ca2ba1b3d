// Stand-in for Stan's Assets Android Native's AndroidInventory: the products listed and the purchases held.
using System.Collections.Generic;

/// <summary>The store's products (by SKU) and the SKUs purchased.</summary>
public class AndroidInventory
{
	private Dictionary<string, GoogleProductTemplate> m_products = new Dictionary<string, GoogleProductTemplate>();

	/// <summary>The SKUs purchased and held.</summary>
	public List<string> purchases = new List<string>();

	/// <summary>Whether <paramref name="SKU"/> is purchased and held.</summary>
	public bool IsProductPurchased(string SKU)
	{
		return purchases.Contains(SKU);
	}

	/// <summary>The details of product <paramref name="SKU"/>, or null if the store does not list it.</summary>
	public GoogleProductTemplate GetProductDetails(string SKU)
	{
		GoogleProductTemplate product;
		m_products.TryGetValue(SKU, out product);
		return product;
	}

	internal void AddProduct(string SKU, GoogleProductTemplate product)
	{
		m_products[SKU] = product;
	}

	internal void AddPurchase(string SKU)
	{
		if (!purchases.Contains(SKU))
		{
			purchases.Add(SKU);
		}
	}
}
