/*
 * Holds a spell's serialized damage, effect, particle prefab and sound name; the sound name is
 * read-only, and the other three can be reassigned at runtime, as SpellMarker does with Damage.
 */
using UnityEngine;

public class Spell : MonoBehaviour 
{
	[SerializeField] protected float m_damage;
	[SerializeField] protected Effect m_effect;
	[SerializeField] protected GameObject m_particleEffect;
	[SerializeField] protected string m_soundEffect;

	public float Damage
	{
		get { return m_damage; }
		set { m_damage = value; }
	}
	public Effect SpellEffect
	{
		get { return m_effect; }
		set { m_effect = value; }
	}	
	public GameObject ParticleEffect
	{
		get { return m_particleEffect; }
		set { m_particleEffect = value; }
	}
	public string SoundEffect
	{
		get { return m_soundEffect; }
	}
}
