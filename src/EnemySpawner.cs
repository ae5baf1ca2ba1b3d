/*
 * Spawns a wave's regular enemies in small random groups at tagged spawn points, splitting the
 * total among easy, medium and hard tiers, with an optional timed boss. StartSpawning computes
 * per-tier quotas and starts the DoSpawning coroutine, while Update counts down to the boss. Once
 * the regular units are out and a boss lives, groups of easy escorts keep coming until it dies.
 * Pausing stops the coroutine and resuming restarts it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ThreeDefenders;

public class EnemySpawner : MonoBehaviour {
    public enum EState { Idle, Paused, Running, Finished };

	public delegate void EnemySpawnedCallback(GameObject spawnedEnemy);

	[SerializeField] private Wave m_wave;
	[SerializeField] private bool m_spawnOnStart;

	private GameObject[] m_spawnPoints;
	/// <summary>
	/// Shared buffer reused by GetRandomLocations, sized to the spawn point count; each call
	/// overwrites the previous result.
	/// </summary>
	private Vector3[] m_pickedLocations;

	private EState m_state = EState.Idle;
	private bool m_isInitialised;
	/// <summary>
	/// Makes the first group spawn right after the start delay instead of after SpawnTime.
	/// </summary>
	private bool m_firstSpawn = true;
	
	/// <summary>
	/// Per-tier counts indexed 0 easy, 1 medium, 2 hard; only GetRandomPrefab increments them, so
	/// the boss and its escorts are not counted.
	/// </summary>
	private int[] m_numberSpawnedUnits = new int[3];
	private int[] m_numberUnitsToSpawn = new int[3];
	private List<int> m_prefabsToChoose = new List<int>();
	private List<Vector3> m_availableLocations = new List<Vector3>();
	
	private bool m_bossSpawned = false;
	private GameObject m_bossPrefab;
	private float m_bossTimeToSpawn = 0;
	private float m_bossTime = 0;
	private AIEnemy m_bossEnemy = null;
	
	private EnemySpawnedCallback m_enemySpawnedCallback;

	public Wave Wave {
		get { return m_wave; }
		set { m_wave = value; }
	}
	
	public bool SpawnOnStart {
		get { return m_spawnOnStart; }
		set { m_spawnOnStart = value; }
	}

	private void Start() {
		m_spawnPoints = GameObject.FindGameObjectsWithTag(TAG.SPAWN_POINT);
		if (m_spawnPoints == null) {
			return;
		}
		
		m_pickedLocations = new Vector3[m_spawnPoints.Length];
		
		if (!m_spawnOnStart) {
			return;
		}
		
		Reset();
		StartSpawning();
	}

	private void Update() {
		if (m_state == EState.Paused) {
			return;
		}
		
		// The boss timer runs only while Running, so pauses and the start delay do not advance it;
		// Reset zeroes the timer but keeps the boss prefab, so SetBoss may come before
		// StartSpawning.
		if (m_state == EState.Running && m_bossPrefab != null && !m_bossSpawned) {
			if (m_bossTime >= m_bossTimeToSpawn) {
				m_bossEnemy = CreateEnemyInstance(m_bossPrefab, GetRandomLocation());
				m_bossSpawned = true;
				m_bossPrefab = null;
				m_bossTimeToSpawn = 0;
			} else {
				m_bossTime += Time.deltaTime;
			}
		}
	}

	public void StartSpawning(float delay = 0f) {
		if (m_spawnPoints == null) {
			m_spawnPoints = GameObject.FindGameObjectsWithTag(TAG.SPAWN_POINT);
			m_pickedLocations = new Vector3[m_spawnPoints.Length];
		}
		 
		// Clears counters and the tier list; the quotas are rewritten below whenever there are
		// easy units.
		Reset();
		
		// A wave with no easy units spawns nothing and leaves the state Idle.
		if (m_wave.EasyUnits.Length == 0) {
			return;
		}
		
		m_prefabsToChoose.Add(0); //Add Easy units
		
		//Calculate enemies distribution
		if (m_wave.MediumUnits.Length == 0 && m_wave.HardUnits.Length == 0) {
			m_numberUnitsToSpawn[0] = m_wave.TotalUnits;
		} else if (m_wave.HardUnits.Length == 0) { //70-30
			m_numberUnitsToSpawn[0] = m_wave.TotalUnits * 70 / 100;
		} else if (m_wave.MediumUnits.Length == 0) { //90-10
			m_numberUnitsToSpawn[0] = m_wave.TotalUnits * 90 / 100;
		} else { //60-30-10
			// Integer division floors each share: with 25 units easy gets 15, medium 7 and hard 2,
			// and the leftover 1 is added back to easy below, making 16.
			m_numberUnitsToSpawn[0] = m_wave.TotalUnits * 60 / 100;
		}
		
		if (m_wave.MediumUnits.Length != 0) {
			m_prefabsToChoose.Add(1); //Add MediumUnits
			m_numberUnitsToSpawn[1] = m_wave.TotalUnits * 30 / 100;
		} else {
			m_numberUnitsToSpawn[1] = 0;
		}
		
		if (m_wave.HardUnits.Length != 0) {
			m_prefabsToChoose.Add(2); //Add HardUnits
			m_numberUnitsToSpawn[2] = m_wave.TotalUnits * 10 / 100;
		} else {
			m_numberUnitsToSpawn[2] = 0;
		}
		
		//Calculate Easy units
		m_numberUnitsToSpawn[0] += m_wave.TotalUnits - (m_numberUnitsToSpawn[0] + m_numberUnitsToSpawn[1] + m_numberUnitsToSpawn[2]);
		
		StartCoroutine(DoSpawning(delay));
		m_isInitialised = true;
	}
	
	private void Reset() {
		m_firstSpawn = true;
		m_isInitialised = false;
		m_prefabsToChoose.Clear();		
		m_numberSpawnedUnits = new int[3];
		
		m_bossTime = 0;
		m_bossSpawned = false;
		
		m_state = EState.Idle;
	}

	public void StopSpawning() {
		StopAllCoroutines();
		Reset();
	}
	
	public bool IsFinished() {
		return m_state == EState.Finished;
	}
	
	public void PauseSpawning() {
		m_state = EState.Paused;
		StopAllCoroutines();
	}
	
	public void ResumeSpawning() {
		if (m_isInitialised) {
			m_state = EState.Running;
			StopAllCoroutines();
			// Unless paused before the first group, m_firstSpawn is already false, so the next
			// group waits SpawnTime.
			StartCoroutine(DoSpawning());
		}
	}

	private IEnumerator DoSpawning(float delay = 0) {
		yield return new WaitForSeconds(delay);
		
		if (m_state != EState.Paused) {
			m_state = EState.Running;
		}
		
		// && binds tighter than ||. The loop keeps going while regular units remain, while a boss
		// is still to come, or while a spawned boss is alive.
		while (GetAmountSpawnedUnits() < m_wave.TotalUnits || m_bossPrefab != null || m_bossEnemy != null && !m_bossEnemy.IsDead) {
			if (m_state == EState.Paused) {
				break;
			}
			
			if (m_firstSpawn) {
				SpawnWave();
				m_firstSpawn = false;
			}
			
			// Regular units are all out: finish, keep sending escorts while a spawned boss lives,
			// or wait a frame for Update to spawn the pending boss.
			if (GetAmountSpawnedUnits() >= m_wave.TotalUnits) {
				if (m_bossEnemy != null) {
					if (m_bossEnemy.IsDead) {
						m_state = EState.Finished;
						break;
					} else {
						yield return new WaitForSeconds(m_wave.SpawnTime);
						SpawnBossWave();
					}
				} else if (m_bossPrefab != null) {
					// The boss is still to come; Update spawns it while the state is Running.
					yield return null;
				} else {
					m_state = EState.Finished;
					break;
				}
			} else {
				yield return new WaitForSeconds(m_wave.SpawnTime);
				SpawnWave();
			}
		}
		
		if (GetAmountSpawnedUnits() >= m_wave.TotalUnits) {
			m_state = EState.Finished;
		}
		
		yield return new WaitForEndOfFrame();
	}
	
	public void SetEnemySpawnedCallback(EnemySpawnedCallback callback) {
		m_enemySpawnedCallback = callback;
	}
	
	private void SpawnWave() {
		int amount = GetRandomMaxUnits();
		Vector3[] locations = GetRandomLocations(amount);
		// locations holds every spawn point in random order, and amount never exceeds the spawn
		// point count, so each locations[i] is a distinct point.
		for (int i = 0; i < amount; i++) {
			if (GetAmountSpawnedUnits() >= m_wave.TotalUnits) {
				break;
			}
			
			GameObject prefab = GetRandomPrefab();
			if (prefab == null) {
				continue;
			}
			
			CreateEnemyInstance(prefab, locations[i]);
		}
	}
	
	public void SetBoss(GameObject prefab, float timeToSpawn) {
		m_bossPrefab = prefab;
		m_bossTimeToSpawn = timeToSpawn;
	}
	
	private void SpawnBossWave() {
		int amount = GetRandomMaxUnits();
		Vector3[] locations = GetRandomLocations(amount);
		for (int i = 0; i < amount; i++) {
			if (m_bossEnemy != null && m_bossEnemy.IsDead) {
				break;
			}
			
			// Escorts use easy prefabs only and bypass GetRandomPrefab, so they do not count
			// toward the wave total.
			GameObject prefab = GetRandomEasyPrefab();			
			if (prefab == null) {
				continue;
			}
			
			CreateEnemyInstance(prefab, locations[i]);
		}
	}

	private AIEnemy CreateEnemyInstance(GameObject prefab, Vector3 location) {
		// Enemies come from the pool and are turned to face world -X.
		Transform t = PoolBoss.SpawnInPool(prefab.transform, location, new Quaternion());
		t.transform.LookAt(t.position + Vector3.left);
		
		// Requires SetEnemySpawnedCallback to have been called before any spawn.
		m_enemySpawnedCallback(t.gameObject);
		
		return t.GetComponent<AIEnemy>();
	}

	private Vector3[] GetRandomLocations(int numberLocations) {
		// Rebuilds the candidates from current spawn point positions, then draws without
		// replacement, so the result is a random ordering of all points.
		m_availableLocations.Clear();
		for (int i = 0; i < m_spawnPoints.Length; i++) {
			m_availableLocations.Add(m_spawnPoints[i].transform.position);
		}
		
		for (int i = 0; i < m_pickedLocations.Length; i++) {
			int randomIndex = Random.Range(0, m_availableLocations.Count);
			m_pickedLocations[i] = m_availableLocations[randomIndex];
			
			m_availableLocations.RemoveAt(randomIndex);
		}
		
		return m_pickedLocations;
	}
	
	private Vector3 GetRandomLocation() {
		return m_spawnPoints[Random.Range(0, m_spawnPoints.Length)].transform.position;
	}

	private GameObject GetRandomPrefab() {
		// A tier is drawn uniformly from those still open; medium or hard is then demoted to easy
		// when its progress, in truncated percent of quota, is ahead of easy's: easy 4 of 16 is
		// 25, medium 2 of 7 is 28, so easy is used.
		int index = m_prefabsToChoose[Random.Range(0, m_prefabsToChoose.Count)];
		
		//Avoid Medium/Hard units at the begining of wave
		if (index == 1) {
			float p1 = (float) m_numberSpawnedUnits[1] / (float) m_numberUnitsToSpawn[1] * 100f;
			float p0 = (float) m_numberSpawnedUnits[0] / (float) m_numberUnitsToSpawn[0] * 100f;
			if ((int) p1 > (int) p0) {
				index = 0;
			}
		} else if (index == 2) {
			float p2 = (float) m_numberSpawnedUnits[2] / (float) m_numberUnitsToSpawn[2] * 100f;
			float p0 = (float) m_numberSpawnedUnits[0] / (float) m_numberUnitsToSpawn[0] * 100f;
			if ((int) p2 > (int) p0) {
				index = 0;
			}
		}
		
		// The chosen tier is counted before its prefab is picked; reaching its quota closes it.
		m_numberSpawnedUnits[index]++;
		if (m_numberSpawnedUnits[index] >= m_numberUnitsToSpawn[index]) {
			m_prefabsToChoose.Remove(index);
		}
		
		switch (index) {
			case 0:
				return m_wave.EasyUnits[Random.Range(0, m_wave.EasyUnits.Length)];
			case 1:
				return m_wave.MediumUnits[Random.Range(0, m_wave.MediumUnits.Length)];
			case 2:
				return m_wave.HardUnits[Random.Range(0, m_wave.HardUnits.Length)];
			default:
				return null;
		}
	}
	
	private GameObject GetRandomEasyPrefab() {
		return m_wave.EasyUnits[Random.Range(0, m_wave.EasyUnits.Length)]; 
	}

	private int GetRandomMaxUnits() {
		int maxAmount = 1;
		// One unit per ten in the wave caps a group: 25 units allow up to 2, and under 20 always
		// gives 1.
		if (m_wave.TotalUnits >= 10) {
			maxAmount = m_wave.TotalUnits / 10;
		}
		
		//Minimum of 1 enemy
		if (maxAmount == 1) {
			return 1;
		}
		
		if (maxAmount > m_spawnPoints.Length) {
			maxAmount = m_spawnPoints.Length;
		}
		
		int amountRemaining = GetAmountUnitsRemainingToSpawn();
		// When what is left fits in one group, all of it is sent, so the last group finishes the
		// wave.
		if (amountRemaining > 0 && amountRemaining <= maxAmount) {
			return amountRemaining;
		}
		
		return Random.Range(1, maxAmount + 1);
	}

	public int GetAmountSpawnedUnits() {
		return m_numberSpawnedUnits[0] + m_numberSpawnedUnits[1] + m_numberSpawnedUnits[2];
	}
	
	public int GetAmountUnitsToSpawn() {
		return m_numberUnitsToSpawn[0] + m_numberUnitsToSpawn[1] + m_numberUnitsToSpawn[2];
	}

	public int GetAmountUnitsRemainingToSpawn() {
		return GetAmountUnitsToSpawn() - GetAmountSpawnedUnits();
	}
}
