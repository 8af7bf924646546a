using UnityEngine;

/// <summary>
/// Spawns enemies at a fixed interval while the number of tagged enemies inside its box is below
/// the limit.
/// </summary>
public class EnemyFactory : MonoBehaviour
{
    [Header("Enemy Settings")]
    [SerializeField] private GameObject enemyGO;
    [SerializeField] private float spawnRate = 2.5f;
    [SerializeField] private int enemyCount = 0;
    [SerializeField] private int limit = 5;
    [Header("Spawn Settings")]
    [SerializeField] private Vector3 range = new Vector3(10f,1,10f);
    [SerializeField] private Vector3 positionOffset = Vector3.zero;
    [SerializeField] private bool spawnWithOffset;
    private Vector3 position;

    [SerializeField] private float time;
    

    private void Update()
    {
        // OverlapBox takes half extents, so half the range covers the box the gizmo draws.
        Collider[] maybeEnemies = Physics.OverlapBox(transform.position + positionOffset, range / 2);

        time += Time.deltaTime;

        enemyCount = 0;
        for (int i = 0; i < maybeEnemies.Length; i++)
        {
            if (maybeEnemies[i].gameObject.tag == "Enemy") { enemyCount++; }
        }

        // Spawning stops once the box holds limit enemies.
        if(enemyCount < limit)
        {
            spawnenemy();
        }
    }

    private void spawnenemy()
    {
        if (spawnRate < time)
        {
            if (spawnWithOffset)
            {
                // A random point inside the box the gizmo draws.
                position = transform.position + positionOffset + new Vector3(Random.Range(-range.x/2, range.x/2),Random.Range(-range.y/2, range.y/2), Random.Range(-range.z/2, range.z/2));
            }
            else { position = transform.position; }
            GameObject enemy = Instantiate(enemyGO, position, Quaternion.identity);
            enemy.GetComponent<EnemyBase_extenshion>().Summoned = true;
            // The timer resets only when a spawn happens, so time keeps growing while the box is
            // full.
            time = 0;
        }
        
    }


    private void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireCube(transform.position + positionOffset, range);
    }
}
