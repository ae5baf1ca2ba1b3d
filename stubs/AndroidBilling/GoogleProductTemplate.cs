// Stand-in for Stan's Assets Android Native's GoogleProductTemplate: a listed product's details (its price).
/// <summary>A listed product's details.</summary>
public class GoogleProductTemplate
{
	private string m_localizedPrice;

	/// <summary>Makes the details of a product priced <paramref name="localizedPrice"/>.</summary>
	public GoogleProductTemplate(string localizedPrice)
	{
		m_localizedPrice = localizedPrice;
	}

	/// <summary>The price as the store shows it, e.g. "$1.99".</summary>
	public string LocalizedPrice
	{
		get { return m_localizedPrice; }
	}
}
