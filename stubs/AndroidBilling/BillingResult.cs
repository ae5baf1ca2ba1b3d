// Stand-in for Stan's Assets Android Native's BillingResult: a Google Play response code and message.
/// <summary>The outcome of a billing call: a response code (0 is success) and a message.</summary>
public class BillingResult
{
	private int m_response;
	private string m_message;

	/// <summary>Makes a result with <paramref name="response"/> (0 is success) and <paramref name="message"/>.</summary>
	public BillingResult(int response, string message)
	{
		m_response = response;
		m_message = message;
	}

	/// <summary>Whether the call succeeded.</summary>
	public bool isSuccess
	{
		get { return m_response == 0; }
	}

	/// <summary>The response code.</summary>
	public int response
	{
		get { return m_response; }
	}

	/// <summary>What the store said.</summary>
	public string message
	{
		get { return m_message; }
	}
}
