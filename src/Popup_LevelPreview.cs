/*
 * Shows a level's name and a three-star progress row built from the saved current wave, and lets
 * the player enter the level or close the popup.
 */
using UnityEngine;

using CalveLor;

/// <summary>
/// Level preview popup logic
/// </summary>
public class Popup_LevelPreview : Popup
{
	#region serialized private members
	[SerializeField]
	private		UILabel					m_title						= null;

	[SerializeField]
	private		UIStar[]				m_stars						= null;
	#endregion

	#region private members
	private		LevelDef				m_levelDef					= null;
	#endregion

	#region SGScene
	public override void OnSet(object data)
	{
		base.OnSet(data);
		
		m_levelDef						= (LevelDef)data;
		
		if (m_levelDef != null)
		{
			GameData myGameData			= GameData.GetInstance();
			GameDataLevel myLevelData	= myGameData.GetLevelData();
			m_title.text				= m_levelDef.GetLevelName();
			
			int currentWaveIndex		= myLevelData.GetCurrentWave(m_levelDef.GetID());
			
			// Display stars
			for (int i = 0; i < m_stars.Length; i++)
			{
				m_stars[i].SetEmptyStar();
			}
			
			// Stars before the current wave are filled and the current one is marked selected; for
			// example, wave 2 fills star 0 and selects star 1. Any other wave value leaves all
			// stars empty.
			switch(currentWaveIndex)
			{
			case 1:
				m_stars[0].SetSelectedStar();
				break;
			case 2:
				m_stars[0].SetStar();
				m_stars[1].SetSelectedStar();
				break;
			case 3:
				m_stars[0].SetStar();
				m_stars[1].SetStar();
				m_stars[2].SetSelectedStar();
				break;
			}
			
			// A completed level fills the third star, replacing its selected state at wave 3.
			if (myLevelData.IsLevelCompleted(m_levelDef.GetID()))
			{
				m_stars[2].SetStar();
			}
		}
	}
	#endregion
	
	#region public methods
	public void EnterLevel()
	{
		GameSceneManager.GetInstance().GoToGameplayScene(m_levelDef, true);
		GameSceneManager.GetInstance().ClosePopUp(null);
	}

	public override void Close() 
	{
		base.Close();
	}
	#endregion
}
