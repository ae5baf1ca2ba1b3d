/*
 * Describes one level as a ScriptableObject asset: its id, name, scene, waves, boss prefab and
 * spawn time, the levels it unlocks, and its rewards.
 */
using System;
using UnityEngine;

[Serializable]
public class LevelDef : ScriptableObject
{
		[SerializeField] private string m_id = null;
		[SerializeField] private string m_name = null;
		[SerializeField] private string m_sceneId = null;
		[SerializeField] private Wave[] m_waves;
		[SerializeField] private GameObject m_bossPrefab;
		[SerializeField] private float m_bossTimeToSpawn;
		[SerializeField] private string[] m_unlockLevels;
		[SerializeField] private int[] m_reward;

    public GameObject GetBossPrefab()
    {
        return m_bossPrefab;
    }

		/// <summary>
		/// Returns a new array each call, filled element by element, so callers can change the
		/// array without altering the asset's list.
		/// </summary>
		public string[] GetUnlockLevels() {
				string[] unlockLevels = new string[m_unlockLevels.Length];
				for(int i = 0; i < m_unlockLevels.Length; i++) {
						unlockLevels[i] = m_unlockLevels[i];
				}
				return unlockLevels;
		}

		public string GetID() {
				return m_id;
		}

		public string GetLevelName() {
				return m_name;
		}

		public string SceneID {
			get{ return m_sceneId; }
			set{ m_sceneId = value; }
		}

		/// <summary>
		/// Like GetUnlockLevels, copies into a new array. The array is new, but the Wave entries
		/// are the same values the asset holds.
		/// </summary>
		public Wave[] GetWaves() {
				Wave[] waves = new Wave[m_waves.Length];
				for (int i = 0; i < waves.Length; i++) {
						waves [i] = m_waves [i];
				}
				return waves;
		}

		/// <summary>
		/// Indexes directly, so an index outside m_reward throws IndexOutOfRangeException.
		/// </summary>
		public int GetReward(int index) {
				return m_reward[index];
		}

		public float GetBossTimeToSpawn() {
			return m_bossTimeToSpawn;
		}



}
