using UnityEngine;

/// <summary>
/// Spawns enemies at a fixed interval while the number of tagged enemies inside its box is at or
/// below the limit.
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
    [SerializeField] private Vector3 positionOffset = new Vector3(0,0,0);
    [SerializeField] private bool spawnWithOffset;
    private Vector3 position;

    [SerializeField] private float time;
    

    private void Update()
    {
        // OverlapBox takes half extents, so range 10 covers a 20 unit box, while the gizmo draws
        // full size 10.
        Collider[] maybeEnemies = Physics.OverlapBox(transform.position + positionOffset, range);

        time += Time.deltaTime;

        enemyCount = 0;
        for (int i = 0; i < maybeEnemies.Length; i++)
        {
            if (maybeEnemies[i].gameObject.tag == "Enemy") { enemyCount++; }
        }

        // Because the test is <=, up to limit + 1 enemies can be counted in the box, e.g. 6 with
        // limit 5.
        if(enemyCount <= limit)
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
                // The offset is used without the factory position here, so the spawn point is in
                // world space.
                position = positionOffset + new Vector3(Random.Range(0f, range.x/2),Random.Range(0f, range.y/2), Random.Range(0f, range.z/2));
            }
            else { position = transform.position + new Vector3(0, 0, 0); }
            GameObject EnemyGO = Instantiate(enemyGO, position, Quaternion.identity);
            EnemyGO.GetComponent<EnemyBase_extenshion>().Summoned = true;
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
