/*
 * Base for popup scenes: while a popup is enabled, world-map input is switched off, and disabling
 * it switches that input back on; Close asks the scene manager to close the popup.
 */
using UnityEngine;

using CalveLor;

/// <summary>
/// Base class for popup logic
/// </summary>
public class Popup : SGScene
{
	public override void OnEnable()
	{
		base.OnEnable();

		GameScene_WorldMap.SetMapInputEnabled(false);
	}

	public override void OnDisable()
	{
		base.OnDisable();

		GameScene_WorldMap.SetMapInputEnabled(true);
	}

	public override void OnSet(object data)
	{
		base.OnSet(data);
	}

	public override void OnShow()
	{
		base.OnShow ();   
	}

	public override void OnHide()
	{
		base.OnHide();
	}

	public override void Close()
	{
		GameSceneManager.GetInstance().ClosePopUp(null);
	}
}
