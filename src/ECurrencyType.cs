/// <summary>
/// The two currencies; skill assets store the value as an integer.
/// </summary>
public enum ECurrencyType
{
	SoftCurrency = 0,
	HardCurrency = 1
}
