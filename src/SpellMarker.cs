/*
 * Places a ground marker for a spell and casts the spell when the player lets go. On enable it
 * subscribes to the IT_Gesture drag and touch-up events and snaps to the ground point under the
 * mouse. Dragging moves it along ground hits and flags it as dragged. Ending a drag, or lifting
 * after a drag, runs ReleaseSpell, which spawns the slot's spell, charges mana, starts the
 * cooldown and despawns the marker. Lifting without a drag despawns it and re-enables shooting.
 * SpellSlot must be assigned before any release.
 */
using UnityEngine;

public class SpellMarker : MonoBehaviour 
{
	[SerializeField] private ParticleSystem m_particleSystem;
	private UISpellSlot m_spellSlot = null;
	private bool m_isReleasedSpell = false;
	private bool m_isDraggedMarker = false;
	/// <summary>
	/// Bit mask with only bit 8 set, so the marker's raycasts hit colliders on layer 8 only and
	/// ignore every other layer.
	/// </summary>
	private int m_layerMaskGround = 1 << 8;

	//------------------------------------------------------------------------------------------------------------
	private void OnEnable()
	{
		// These subscriptions are removed in OnDisable, so a pooled marker that is despawned stops
		// reacting to gestures until it is spawned again.
		IT_Gesture.onDraggingE += OnDragging;
		IT_Gesture.onDraggingEndE += OnDragginEnd;
		IT_Gesture.onTouchUpE += OnTouchUp;

		// Initial placement comes from the mouse position; if the ray misses layer 8 within 1000
		// units, the marker is neither shown nor moved.
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		if(Physics.Raycast(ray, out hit, 1000, m_layerMaskGround))
		{
			DisplayMarker(true);
			
			Vector3 pos = new Vector3(hit.point.x, hit.point.y, hit.point.z);
			transform.position = pos;
		}	

		// Reset on every enable, because pooled markers are reused and would otherwise keep the
		// released or dragged state from their last use.
		m_isReleasedSpell = false;
		m_isDraggedMarker = false;
	}

	//------------------------------------------------------------------------------------------------------------
	private void OnDisable()
	{
		IT_Gesture.onDraggingE -= OnDragging;
		IT_Gesture.onDraggingEndE -= OnDragginEnd;
		IT_Gesture.onTouchUpE -= OnTouchUp;
	}

	//------------------------------------------------------------------------------------------------------------
	private void OnTouchUp(Touch touch)
	{
		// A lift after any drag casts the spell; a plain tap cancels by despawning the marker and
		// handing shooting back to the player.
		if (m_isDraggedMarker == true)
		{
			ReleaseSpell ();
		}
		else
		{
			PoolBoss.Despawn(transform);

			Player player = Game.GetInstance().GetPlayer();
			player.SetShootingEnabled(true);
		}
	}

	//------------------------------------------------------------------------------------------------------------
	private void OnMouseUp(Vector2 pos) 
	{
		// Same branching as OnTouchUp, keyed on whether the marker was dragged.
		if (m_isDraggedMarker == true)
		{
			ReleaseSpell ();
		}
		else
		{
			PoolBoss.Despawn(transform);
			
			Player player = Game.GetInstance().GetPlayer();
			player.SetShootingEnabled(true);
		}
	}

	//------------------------------------------------------------------------------------------------------------------------------------------------
	private void OnDragging(DragInfo dragInfo)
	{
		// The drag position is projected onto layer 8; on a miss the marker keeps its last
		// position but is still flagged as dragged.
		Ray ray = Camera.main.ScreenPointToRay((Vector3)dragInfo.pos);
		RaycastHit hit;
		if(Physics.Raycast(ray, out hit, 1000, m_layerMaskGround))
		{
			Vector3 pos = new Vector3(hit.point.x, hit.point.y, hit.point.z);
			transform.position = pos;
		}

		m_isDraggedMarker = true;
	}

	//------------------------------------------------------------------------------------------------------------------------------------------------
	private void OnDragginEnd(DragInfo dragInfo)
	{
		ReleaseSpell ();
	}

	//------------------------------------------------------------------------------------------------------------
	private void ReleaseSpell()
	{
		// Both the drag-end and touch-up paths can call this for the same gesture, so the flag
		// makes sure only the first call casts.
		if (m_isReleasedSpell == true)
			return;

		// Trigger Spell
		SkillSpellDef spellDef = m_spellSlot.SpellDef;
		Player player = Game.GetInstance().GetPlayer();
		GameDataPlayer playerData = GameData.GetInstance().GetPlayerData();

		GameObject spellInstance = PoolBoss.SpawnInPool(spellDef.ParticlePrefab.transform, transform.position, new Quaternion()).gameObject;
		Spell spell = spellInstance.GetComponent<Spell>();

		// Damage comes from the spell definition's value at the player's current skill level,
		// passed through the player's own spell-damage calculation.
		float spellDamage =  player.GetSpellDamage(spellDef.GetValue(playerData.GetSkillLevel(spellDef.ID)));
		spell.Damage = spellDamage;
		player.SpendMana(spellDef.ManaCost);
		m_spellSlot.SetCooldown();
		player.SetShootingEnabled(true);
		
		// Hiding the marker also despawns it, so the spell prefab must be spawned and configured
		// before this call.
		DisplayMarker(false);
		MasterAudio.PlaySound (spell.SoundEffect);

		m_isReleasedSpell = true;
		m_isDraggedMarker = false;
	}

	//------------------------------------------------------------------------------------------------------------
	public void DisplayMarker(bool display)
	{
		// Plays or stops the root particle system and each direct child's, but only when the
		// root's playing state needs to change; hiding also returns the marker to the pool.
		if (display == true) {
			if (m_particleSystem.isPlaying == false) {
				m_particleSystem.Play ();
				foreach (Transform trans in m_particleSystem.gameObject.transform) {
					trans.particleSystem.Play ();
				}
			}
		} 
		else {
			if (m_particleSystem.isPlaying == true) {
				m_particleSystem.Stop ();
				foreach (Transform trans in m_particleSystem.gameObject.transform) {
					trans.particleSystem.Stop ();
				}
			}

			PoolBoss.Despawn(transform);
		}
	}

	//------------------------------------------------------------------------------------------------------------
	public UISpellSlot SpellSlot
	{
		get { return m_spellSlot; }
		set { m_spellSlot = value; }
	}
}
