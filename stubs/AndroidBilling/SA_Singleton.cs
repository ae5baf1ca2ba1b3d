// Stand-in for Stan's Assets' SA_Singleton<T>: one instance of T, made on first use (a plain object here).
/// <summary>Holds the one instance of <typeparamref name="T"/>, made on first use.</summary>
public abstract class SA_Singleton<T> where T : class, new()
{
	private static T s_instance;

	/// <summary>The one instance, made on first use.</summary>
	public static T Instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = new T();
			}
			return s_instance;
		}
	}

	/// <summary>Forgets the instance; the next use makes a new one.</summary>
	protected static void DropInstance()
	{
		s_instance = null;
	}
}
