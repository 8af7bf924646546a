/*
 * Enemy retreat behaviour used below a quarter of its maximum health: it turns the enemy
 * non-hostile and, if any health pickup within 100 units is still available, sends the agent to
 * the nearest one.
 */
using System.Collections.Generic;
using UnityEngine;

public class RetreatOnLowHealth_extenshion : extenshion
{
    // Start is called before the first frame update
    protected override void Start()
    {
        base.Start();
		master.getXpReward += 3;
        type = GameManager.extenshionType.retreat;
    }
    public override void execute(int lvl)
    {
        base.execute(lvl);
        // Searches for health pickups within 100 units of this enemy.
        var cols = Physics.OverlapSphere(transform.position, 100);
		List<Collider> cols_not_picked_up = new List<Collider>();
        foreach (Collider col in cols)
        {
            pickupHealth pickup = col.gameObject.GetComponent<pickupHealth>();
            // Colliders without a pickupHealth, or whose pickup is already taken, are left out.
            if (pickup != null && !pickup.pickedUp)
            {
				cols_not_picked_up.Add(col);
			}
        }
		if(cols_not_picked_up.Count > 0)
        {
			master.getHostile = false;
			master.getNonHostile = true;
			Collider closest = null;
			foreach (Collider col in cols_not_picked_up)
            {
				// The first candidate seeds closest; each later one replaces it only if strictly
				// nearer, so ties keep the earlier collider.
				if(closest == null)
                {
					closest = col;
				}
				else
				{
					if(Vector3.Distance( transform.position, col.transform.position) < Vector3.Distance(transform.position, closest.transform.position))
					{
						closest = col;
					}
				}
            }
            master.getAgent.SetDestination(closest.transform.position);
        }
        else
        {
			// With no pickup in range the enemy still stops being hostile but keeps its current
			// destination.
			master.getHostile = false;
			master.getNonHostile = true;
		}
    }
    public override bool canExecute()
    {
        return master.getHealth.getCurrentHealth < master.getHealth.maxHealth / 4;
    }
    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.magenta;
        Gizmos.DrawWireSphere(transform.position, 100);
    }
}
