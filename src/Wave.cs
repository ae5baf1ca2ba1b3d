using UnityEngine;

/// <summary>
/// One wave of a level: the enemy prefabs of each tier, how many regular units come, and the
/// seconds between spawn batches. EnemySpawner does the spawning. Unit arrays start empty, as
/// Unity leaves an array that the data omits.
/// </summary>
[System.Serializable]
public class Wave
{
	[SerializeField] private GameObject[] m_easyUnits = new GameObject[0];
	[SerializeField] private GameObject[] m_mediumUnits = new GameObject[0];
	[SerializeField] private GameObject[] m_hardUnits = new GameObject[0];
	[SerializeField] private int m_totalUnits;
	[SerializeField] private float m_spawnTime;

	/// <summary>
	/// Enemy prefabs of the easy tier.
	/// </summary>
	public GameObject[] EasyUnits
	{
		get { return m_easyUnits; }
	}

	/// <summary>
	/// Enemy prefabs of the medium tier; may be empty.
	/// </summary>
	public GameObject[] MediumUnits
	{
		get { return m_mediumUnits; }
	}

	/// <summary>
	/// Enemy prefabs of the hard tier; may be empty.
	/// </summary>
	public GameObject[] HardUnits
	{
		get { return m_hardUnits; }
	}

	/// <summary>
	/// Number of regular units in the wave (the boss not included).
	/// </summary>
	public int TotalUnits
	{
		get { return m_totalUnits; }
	}

	/// <summary>
	/// Seconds between spawn batches.
	/// </summary>
	public float SpawnTime
	{
		get { return m_spawnTime; }
	}
}
