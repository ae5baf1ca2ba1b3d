/*
 * Returns this object to the PoolBoss pool after more than Delay seconds enabled; OnEnable resets
 * the timer so each reuse starts fresh.
 */
using UnityEngine;

public class SGDespawnWithTime : MonoBehaviour
{
    [SerializeField]
    private float m_delay = 1.0f;

    public float Delay { get { return m_delay; } set { m_delay = value; } }

    private float m_delayTime;

    void OnEnable()
    {
        m_delayTime = 0.0f;
    }

	void Update()
	{
        m_delayTime += Time.deltaTime;
        if ( m_delayTime > m_delay )
        {
            PoolBoss.Despawn( transform );
            m_delayTime = 0.0f;
        }
	}
}
