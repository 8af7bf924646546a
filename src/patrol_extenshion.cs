/*
 * Movement behaviour that walks the agent through targets in order and wraps back to the first; an
 * empty or missing targets array is swallowed by the try blocks.
 */
using UnityEngine;

public class patrol_extenshion : extenshion
{
    public Transform[] targets;
	int targetIndex;
    // Start is called before the first frame update
    protected override void Start()
    {
        base.Start();
		master.getXpReward += 5;
        type = GameManager.extenshionType.movment;
        try
        {
            master.getAgent.SetDestination(targets[targetIndex].position);
        }
        catch
        {

        }
    }
    public override void execute(int lvl)
    {
        base.execute(lvl);
        try
        {
            if (master.getAgent.remainingDistance < 0.5f)
            {
                // With three targets the index goes 0, 1, 2, 0 as each is reached within 0.5
                // units.
                targetIndex++;
                if (targetIndex >= targets.Length)
                {
                    targetIndex = 0;
                }
                master.getAgent.SetDestination(targets[targetIndex].position);
            }
        }
        catch 
        {

        }
    }
}
