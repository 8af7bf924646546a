/*
 * Attack behaviour that spawns copies of enemyGO while fewer than limit Enemy-tagged colliders lie
 * within spawnArea. One coroutine runs at a time: execute starts it only when none is pending, and
 * it waits, spawns at the spawner or at a random point in the sphere, clears its handle and marks
 * the new enemy as summoned.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class fabricator_extenshion : extenshion
{
    [Header("Fabricator settings")]
    [SerializeField]
    private GameObject enemyGO;
    [SerializeField]
    private float spawnArea = 10;
    [SerializeField]
    private float timeBetweenSpawns = 5;
	[SerializeField]
	[Range(1, 250)]
	private int limit = 5;
    [SerializeField]
    private bool spawnInSphear = false;
    Coroutine spawnEnemy;
    // Start is called before the first frame update
    protected override void Start() {
		base.Start();
		master.getXpReward += 12;
		type = GameManager.extenshionType.attack;
	}
    public override void execute(int lvl)
    {
        if(spawnEnemy == null)
        {
            spawnEnemy = StartCoroutine(SpawnEnemy(lvl));
        }
    }
    public override bool canExecute()
    {
        Collider[] cols = Physics.OverlapSphere(transform.position, spawnArea);
        int enemies = 0;
        foreach(Collider col in cols)
        {
            // The spawner's own object is left out, but an enemy with several colliders is counted
            // once per collider.
            if(col.gameObject != gameObject)
            {
                if(col.gameObject.tag == "Enemy")
                {
                    enemies++;
                }
            }
        }
        // Spawning stops once the count reaches the limit.
        return enemies < limit;
    }
    IEnumerator SpawnEnemy(int lvl)
    {
        // Higher levels spawn faster: a 5 second gap at level 2 becomes 2.5.
        yield return new WaitForSeconds(timeBetweenSpawns / lvl);
        GameObject obj = null;
        try
        {
            if (spawnInSphear)
            {
                // A point within spawnArea of this spawner, which can be above or below ground.
                obj = Instantiate(enemyGO, transform.position + Random.insideUnitSphere * spawnArea, Quaternion.identity);
            }
            else
            {
                obj = Instantiate(enemyGO, transform.position, Quaternion.identity);
            }
        }
        catch
        { }
        // Clearing the handle lets the next execute start another spawn.
        spawnEnemy = null;
        obj.GetComponent<EnemyBase_extenshion>().Summoned = true;
    }
    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, spawnArea);
    }
}
