/*
 * Spawns pooled mines at random points inside this object's box collider on a timer, capped by how
 * many TrapMine components exist in the scene. Update adds frame time until it reaches SpawnTime,
 * then spawns up to MinesPerSpawn mines while the count stays below MaxMines. StartSpawning arms
 * the timer so a batch is tried on the next Update, and StopSpawning halts it.
 */
using UnityEngine;

public class MineSpawner : MonoBehaviour {
    [SerializeField]
    private GameObject m_minePrefab;
    private float m_spawnTime;
    private int m_minesPerSpawn;
    private int m_maxMines;
    private float m_currentTime;
    [SerializeField]
    private bool m_enabled = true;
    
    void Update() {
        if ( !m_enabled ) {
            return;
        }
        
        // Time only accumulates while below SpawnTime; once there, every frame retries until the
        // mine count drops below MaxMines.
        if ( m_currentTime >= m_spawnTime ) {
            // Check if we can spawn a new mine
            int mineCount = FindObjectsOfType<TrapMine>().Length;
            if ( mineCount < m_maxMines ) {
                for ( int i = 0; i < m_minesPerSpawn; ++i ) {
                    // The count is taken again before each mine so the batch stops as soon as the
                    // cap is reached.
                    mineCount = FindObjectsOfType<TrapMine>().Length;
                    if ( mineCount >= m_maxMines ) {
                        break;
                    }
                    
                    SpawnMine();
                }
                
                // Subtracting keeps any overshoot, so the next interval starts with that extra
                // time already counted.
                m_currentTime -= m_spawnTime;
            }
        }
        else {
            m_currentTime += Time.deltaTime;
        }
    }
    
    public void StartSpawning() {
        m_currentTime = m_spawnTime;
        m_enabled = true;
    }
    
    public void StopSpawning() {
        m_enabled = false;
    }
    
    public int MinesPerSpawn {
        get { return m_minesPerSpawn; }
        set { m_minesPerSpawn = value; }
    }
    
    public int MaxMines {
        get { return m_maxMines; }
        set { m_maxMines = value; }
    }
    
    public float SpawnTime {
        get { return m_spawnTime; }
        set { m_spawnTime = value; }
    }
    
    public TrapMine GetMinePrefab() {
        return m_minePrefab.GetComponent<TrapMine>();
    }
    
    private void SpawnMine() {
        // Compute a random position in square area
        BoxCollider area = collider as BoxCollider;
        Vector3 pos = GetPointInCollider(area, Random.Range(1.0f, 1.25f));
        
        Transform spawnedMine = PoolBoss.SpawnInPool(m_minePrefab.transform, pos, new Quaternion());
    }
    
    public static Vector3 GetPointInCollider(BoxCollider area, float offset) {
        Bounds bounds = area.bounds;
        Vector3 center = bounds.center;
        float left = center.x - bounds.extents.x;
        float top = center.z - bounds.extents.z;
        float right = center.x + bounds.extents.x;
        float bottom = center.z + bounds.extents.z;

        float x = Random.Range(left,right);
        float z = Random.Range(top,bottom);

        // The offset from SpawnMine pushes the point away from the world origin and the clamps
        // pull it back inside the box, so x from 2 to 6 rolling 5 with offset 1.2 gives 6.
        Vector3 pos = new Vector3(x * offset,0f,z * offset);
        pos.x = Mathf.Clamp(pos.x,left,right);
        pos.z = Mathf.Clamp(pos.z,top,bottom);
        return pos;
    }
}
