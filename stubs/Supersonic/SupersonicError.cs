// Stand-in for the Supersonic ads SDK's error object: a code and a description.
/// <summary>An SDK error: a code and a description.</summary>
public class SupersonicError
{
	private int m_code;
	private string m_description;

	/// <summary>Makes an error with <paramref name="code"/> and <paramref name="description"/>.</summary>
	public SupersonicError(int code, string description)
	{
		m_code = code;
		m_description = description;
	}

	/// <summary>The error code.</summary>
	public int getCode()
	{
		return m_code;
	}

	/// <summary>What went wrong.</summary>
	public string getDescription()
	{
		return m_description;
	}

	/// <summary>The description (the game logs the error object itself in one place).</summary>
	public override string ToString()
	{
		return m_description;
	}
}
