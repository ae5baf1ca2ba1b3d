using UnityEngine;

/// <summary>
/// Slows enemies while they are inside the trigger by a percentage of their base speed.
/// </summary>
public class Moat : MonoBehaviour {
    [SerializeField]
    private float m_speedReductionPct;
    
	private void OnTriggerEnter( Collider collider ) {
        AIEnemy enemy = collider.GetComponent<AIEnemy>();
        if ( enemy != null ) {
            // Example: 30 percent of speed 10 gives a reduction of 3.
            float reduction = (m_speedReductionPct * enemy.Speed) / 100.0f;
            enemy.ReduceSpeed( reduction );
        }
	}
    
    private void OnTriggerExit( Collider collider ) {
        AIEnemy enemy = collider.GetComponent<AIEnemy>();
        if ( enemy != null ) {
            // Speed is the base speed, which the moat does not change, so this gives back exactly
            // the amount taken on enter.
            float reduction = (m_speedReductionPct * enemy.Speed) / 100.0f;
            enemy.ReduceSpeed( -reduction );
        }
    }
    
    public float SpeedReductionPct {
        get { return m_speedReductionPct; }
        set { m_speedReductionPct = value; }
    }
}
