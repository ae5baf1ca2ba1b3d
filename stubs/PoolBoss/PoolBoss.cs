// Stand-in for Dark Tonic's PoolBoss: pools copies of prefabs, reusing despawned copies before making new ones.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawns copies of prefabs and takes them back. Each prefab has a stack of free (despawned) copies; a spawn
/// takes one from there or instantiates a new one, then places and activates it. As the plug-in's pool object
/// placed in a level, a PoolBoss component in a scene holds the copies, so they are hidden and destroyed with it.
/// </summary>
public class PoolBoss : MonoBehaviour
{
	/// <summary>The pool object of the loaded level, if any; without one, copies are root objects.</summary>
	private static PoolBoss s_pool;

	// Keyed by reference: a destroyed object must not match another one.
	private static Dictionary<Transform, Stack<Transform>> s_freeCopies =
		new Dictionary<Transform, Stack<Transform>>(ReferenceEqualityComparer.Instance);
	private static Dictionary<Transform, Transform> s_prefabOfCopy =
		new Dictionary<Transform, Transform>(ReferenceEqualityComparer.Instance);
	private static HashSet<Transform> s_despawned = new HashSet<Transform>(ReferenceEqualityComparer.Instance);

	static PoolBoss()
	{
		PlayerLoop.Resetting += Clear;
	}

	private void Awake()
	{
		s_pool = this;
	}

	/// <summary>Spawns a copy of <paramref name="transToSpawn"/> at <paramref name="position"/> with no rotation.</summary>
	public static Transform SpawnInPool(Transform transToSpawn, Vector3 position)
	{
		return SpawnInPool(transToSpawn, position, Quaternion.identity);
	}

	/// <summary>
	/// Spawns a copy of <paramref name="transToSpawn"/>: a despawned one if the pool has one, else a new one. The
	/// copy is put in the pool object (or made a root object), placed, then activated (so its OnEnable sees the
	/// new place). Returns null for a null prefab.
	/// </summary>
	public static Transform SpawnInPool(Transform transToSpawn, Vector3 position, Quaternion rotation)
	{
		if (transToSpawn == null)
		{
			Debug.Log("PoolBoss: SpawnInPool was given no prefab.");
			return null;
		}

		// Callers pass new Quaternion() (all zero) meaning no rotation, as Unity reads it.
		if (rotation.x == 0.0f && rotation.y == 0.0f && rotation.z == 0.0f && rotation.w == 0.0f)
		{
			rotation = Quaternion.identity;
		}

		Transform holder = s_pool != null ? s_pool.transform : null;
		Transform copy = TakeFreeCopy(transToSpawn);
		bool isNew = copy == null;
		if (isNew)
		{
			GameObject made = (GameObject)Object.Instantiate(transToSpawn.gameObject, position, rotation);
			copy = made.transform;
			s_prefabOfCopy[copy] = transToSpawn;
		}
		if (copy.parent != holder)
		{
			// A reused copy may have been parented by the game (an effect on an enemy); a spawn starts in the pool.
			copy.SetParent(holder);
		}

		if (!isNew || !copy.gameObject.activeSelf)
		{
			// A new active copy was placed by Instantiate before its OnEnable; placing it again would undo what that did.
			copy.position = position;
			copy.rotation = rotation;
		}
		copy.gameObject.SetActive(true);
		return copy;
	}

	/// <summary>
	/// Deactivates <paramref name="transToDespawn"/>; a copy from the pool goes back to its prefab's free stack
	/// (once, however often it is despawned).
	/// </summary>
	public static void Despawn(Transform transToDespawn)
	{
		if (transToDespawn == null)
		{
			return;
		}

		Transform prefab;
		if (!s_prefabOfCopy.TryGetValue(transToDespawn, out prefab))
		{
			transToDespawn.gameObject.SetActive(false);
			return;
		}
		if (!s_despawned.Add(transToDespawn))
		{
			transToDespawn.gameObject.SetActive(false);
			return;
		}

		Stack<Transform> free;
		if (!s_freeCopies.TryGetValue(prefab, out free))
		{
			free = new Stack<Transform>();
			s_freeCopies[prefab] = free;
		}
		free.Push(transToDespawn);
		transToDespawn.gameObject.SetActive(false);
	}

	/// <summary>Pops a free copy of <paramref name="prefab"/>, skipping (and forgetting) destroyed ones.</summary>
	private static Transform TakeFreeCopy(Transform prefab)
	{
		Stack<Transform> free;
		if (!s_freeCopies.TryGetValue(prefab, out free))
		{
			return null;
		}
		while (free.Count > 0)
		{
			Transform copy = free.Pop();
			s_despawned.Remove(copy);
			if (copy != null && copy.gameObject != null)
			{
				return copy;
			}
			s_prefabOfCopy.Remove(copy);
		}
		return null;
	}

	/// <summary>Forgets every pool (a new run of the player).</summary>
	private static void Clear()
	{
		s_freeCopies.Clear();
		s_prefabOfCopy.Clear();
		s_despawned.Clear();
		s_pool = null;
	}
}
