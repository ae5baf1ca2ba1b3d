using UnityEngine;

/// <summary>
/// Drives an enemy's legacy Animation (on this object or on a child, such as the model) by clip
/// name: PlayX starts a clip and IsX tells whether that clip is still playing.
/// </summary>
public class AIAnimationController : MonoBehaviour
{
	[SerializeField] private string m_idleClip = "Idle";
	[SerializeField] private string m_moveClip = "Move";
	[SerializeField] private string m_attackInClip = "AttackIn";
	[SerializeField] private string m_attackOutClip = "AttackOut";
	[SerializeField] private string m_dieClip = "Die";

	private Animation m_animation;

	void Awake()
	{
		FindAnimation();
	}

	/// <summary>
	/// Looks on this object first, then in its children.
	/// </summary>
	private void FindAnimation()
	{
		m_animation = GetComponent<Animation>();
		if(m_animation == null) {
			m_animation = GetComponentInChildren<Animation>();
		}
	}

	/// <summary>
	/// The legacy Animation driven here; null if the enemy has none.
	/// </summary>
	public Animation GetAnimation()
	{
		if(m_animation == null) {
			FindAnimation();
		}
		return m_animation;
	}

	private void Play(string clip)
	{
		Animation anim = GetAnimation();
		if(anim != null) {
			anim.Play(clip);
		}
	}

	private bool IsPlaying(string clip)
	{
		Animation anim = GetAnimation();
		return anim != null && anim.IsPlaying(clip);
	}

	/// <summary>
	/// Stops every clip, freezing the model where it is.
	/// </summary>
	public void StopAnimation()
	{
		Animation anim = GetAnimation();
		if(anim != null) {
			anim.Stop();
		}
	}

	/// <summary>Plays the idle clip.</summary>
	public void PlayIdle()
	{
		Play(m_idleClip);
	}

	/// <summary>Whether the idle clip is playing.</summary>
	public bool IsIdle()
	{
		return IsPlaying(m_idleClip);
	}

	/// <summary>Plays the move clip.</summary>
	public void PlayMove()
	{
		Play(m_moveClip);
	}

	/// <summary>Whether the move clip is playing.</summary>
	public bool IsMoving()
	{
		return IsPlaying(m_moveClip);
	}

	/// <summary>Plays the attack wind-up clip.</summary>
	public void PlayAttackIn()
	{
		Play(m_attackInClip);
	}

	/// <summary>Whether the attack wind-up clip is playing.</summary>
	public bool IsAttackingIn()
	{
		return IsPlaying(m_attackInClip);
	}

	/// <summary>Plays the attack follow-through clip.</summary>
	public void PlayAttackOut()
	{
		Play(m_attackOutClip);
	}

	/// <summary>Whether the attack follow-through clip is playing.</summary>
	public bool IsAttackingOut()
	{
		return IsPlaying(m_attackOutClip);
	}

	/// <summary>Plays the death clip.</summary>
	public void PlayDie()
	{
		Play(m_dieClip);
	}

	/// <summary>Whether the death clip is playing.</summary>
	public bool IsDying()
	{
		return IsPlaying(m_dieClip);
	}
}
