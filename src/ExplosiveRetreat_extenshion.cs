/*
 * Enemy retreat behaviour that blows up near the player once its own health drops below an eighth
 * of the maximum. Each execute scans a sphere of the given radius, steers toward the player if
 * found, and when the agent is within 0.5 units deactivates the enemy and damages the player by
 * how close they stand.
 */
using UnityEngine;

public class ExplosiveRetreat_extenshion : extenshion
{
    [SerializeField]
	[Range(0.25f,15.75f)]
	private float radius;
    // Start is called before the first frame update
    protected override void Start()
    {
        base.Start();
		master.getXpReward += 2;
        type = GameManager.extenshionType.retreat;
    }
    public override void execute(int lvl)
    {
        base.execute(lvl);
		foreach (Collider col in Physics.OverlapSphere(transform.position, radius))
		{
            // h stays null unless this collider belongs to the player object, so every other
            // collider is skipped below.
            Health h = null;
			if(col.gameObject == master.getplayer)
			{
				try {
                    h = col.gameObject.GetComponent<Health>();
                    if (h == null) { h = col.gameObject.GetComponentInChildren<Health>(); }
                    if (h == null) { h = col.gameObject.GetComponentInParent<Health>(); }
                } catch {
                    try {
                        h = col.gameObject.GetComponentInChildren<Health>();
                    } catch {
                        try {
                            h = col.gameObject.GetComponentInParent<Health>();
                        } catch {

                        }
                    }
                }
			}
            // The explode animation is broadcast once per collider in the sphere, before the
            // player check.
            if(GetComponent<extenshion_animator>() != null)
            {
                BroadcastMessage("explode", SendMessageOptions.DontRequireReceiver);
            }
            if(h == null)
            {
                continue;
            }
			master.getAgent.SetDestination(h.gameObject.transform.position);
			if(master.getAgent.remainingDistance < 0.5f)
			{
				gameObject.SetActive(false);
				// Damage falls with distance across the radius. For example, a distance of 0.4 with
				// radius 3 at level 4 gives 5.
				h.takeDamage(Mathf.RoundToInt((radius - Vector3.Distance(transform.position,col.transform.position)) * lvl / 2));
			}
        }
    }
    public override bool canExecute()
    {
        // For example, with maxHealth 80 it runs only below 10 health.
        return master.getHealth.getCurrentHealth < master.getHealth.maxHealth / 8;
    }
    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.black;
        Gizmos.DrawWireSphere(transform.position, radius);
    }
}
