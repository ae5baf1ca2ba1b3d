/*
 * Loads skill, level and weapon definitions once from the Resources folders Skills, Levels and
 * Weapons, and finds them by ID or index. Lookups are linear scans that return the first match, or
 * null when none matches.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameDataAssets {
	private List<SkillDef> m_skillAssets = new List<SkillDef>();
	private List<LevelDef> m_levelAssets = new List<LevelDef>();
	private List<WeaponDef> m_weaponAssets = new List<WeaponDef>();
	
	private bool m_isAllAssetsLoaded;
	
	public GameDataAssets() {
	}
	
	public void LoadAllAssets() {
		// The flag makes later calls do nothing, so assets are never added twice.
		if (!m_isAllAssetsLoaded) {
			LoadSkillAssets();
			LoadLevelAssets();
			LoadWeaponAssets();
		}
		
		m_isAllAssetsLoaded = true;
	}
	
	public SkillDef GetSkillAssetByID(int id) {
		for (int i = 0; i < m_skillAssets.Count; i++) {
			if (m_skillAssets[i].ID == id) {
				return m_skillAssets[i];
			}
		}
		
		return null;
	}
	
	public SkillDef GetSkillAssetByIndex(int index) {
		// Index order follows what Resources.LoadAll returned; out-of-range indices throw.
		return m_skillAssets[index];
	}
	
	public LevelDef GetLevelAsset(string levelId) {
		for (int i = 0; i < m_levelAssets.Count; i++) {
			if (m_levelAssets[i].GetID() == levelId) {
				return m_levelAssets[i];
			}
		}

		return null;
	}
	
	public WeaponDef GetWeaponAsset(int id) {
		for (int i = 0; i < m_weaponAssets.Count; i++) {
			if (m_weaponAssets[i].ID == id) {
				return m_weaponAssets[i];
			}
		}
		
		return null;
	}
	
	private void LoadSkillAssets() {
		// LoadAll returns only assets of the given type, so each cast matches.
		UnityEngine.Object[] objs = Resources.LoadAll("Skills", typeof(SkillDef));
		for (int i = 0; i < objs.Length; i++) { 
			m_skillAssets.Add((SkillDef) objs[i]);
		}
	}
	
	private void LoadLevelAssets() {
		UnityEngine.Object[] objs = Resources.LoadAll("Levels", typeof(LevelDef));
		for (int i = 0; i < objs.Length; i++) { 
			m_levelAssets.Add((LevelDef) objs[i]);
		}
	}
	
	private void LoadWeaponAssets() {
		UnityEngine.Object[] objs = Resources.LoadAll("Weapons", typeof(WeaponDef));
		for (int i = 0; i < objs.Length; i++) { 
			m_weaponAssets.Add((WeaponDef) objs[i]);
		}
	}
	
	public int GetSkillAssetsCount() {
		return m_skillAssets.Count;
	}
}
