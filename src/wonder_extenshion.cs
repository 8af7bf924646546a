/*
 * Movement behaviour that, each time the agent comes within 0.5 units of its destination, picks a
 * new random point around its current position whose range grows with the level.
 */
using UnityEngine;

public class wonder_extenshion : extenshion
{
    private Vector3 offset;

    // Start is called before the first frame update
    protected override void Start()
    {
        base.Start();
		master.getXpReward += 3;
        type = GameManager.extenshionType.movment;
    }

    public override void execute(int lvl)
    {
        base.execute(lvl);
        try
        {
            if (master.getAgent.remainingDistance < 0.5f)
            {
                genNewCords(lvl);
            }
        }
        catch
        {

        }
    }

    void genNewCords(int lvl)
    {
        // Integer Random.Range excludes the top, so at level 2 each axis offset runs from -20 to
        // 19.
        offset = new Vector3(Random.Range(-10 * lvl, 10 * lvl), 0, Random.Range(-10 * lvl, 10 * lvl));
        master.getAgent.SetDestination(gameObject.transform.position + offset);
    }

    void OnDrawGizmosSelected() 
	{
		Gizmos.color = Color.white;
		Gizmos.DrawWireCube(gameObject.transform.position, new Vector3(20,0,20));
	}
}
