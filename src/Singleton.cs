using UnityEngine;

/// <summary>
/// Base of a scene component reachable through a static: Awake stores the instance in mInstance
/// (subclasses cast it to their own type), OnDestroy clears it if it is still this one.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	/// <summary>
	/// The live instance, or null; one per T.
	/// </summary>
	protected static MonoBehaviour mInstance;

	protected virtual void Awake()
	{
		mInstance = this;
	}

	protected virtual void OnDestroy()
	{
		if(mInstance == this) {
			mInstance = null;
		}
	}
}
