/*
 * Attack behaviour that keeps the enemy at minRange from the player: farther away it turns to the
 * player and fires ammo.prefab on every execute, and closer in it walks to a random point on a
 * circle of radius minRange around the player. It runs only while the player has at least a
 * fiftieth of their maximum health.
 */
using UnityEngine;

public class ranged_extenshion : extenshion {
	[Header("Bullet Settings")]
	public AmmoRef ammo;

    private Health pHealth;
	private GameObject current_bullet;
	[Header("Gun settings")]
	[SerializeField]
	private Transform firepoint;
	[SerializeField]
	[Range(0.05f,500)]
	private float minRange = 10;
	protected override void Start() {
		base.Start();
		master.getXpReward += 10;
		type = GameManager.extenshionType.attack;
		pHealth = GameObject.FindGameObjectWithTag("Player").GetComponent<Health>();
	}
	public override void execute(int lvl)
    {
		base.execute(lvl);
		if(Vector3.Distance(transform.position, master.getplayer.transform.position) > minRange)
        {
			transform.LookAt(master.getplayer.transform.position);
			if(GetComponent<extenshion_animator>() != null)
			{
				BroadcastMessage("shooting", SendMessageOptions.DontRequireReceiver);
			}
			
			Shoot(ammo.prefab, lvl);
		} else {
            master.getAgent.SetDestination(master.getplayer.transform.position + RandomPointOnCircleEdge());
        }
	}

    private Vector3 RandomPointOnCircleEdge()
    {
        // Normalizing a random point inside the unit circle puts it on the edge, then it is mapped
        // onto the XZ plane.
        var point = Random.insideUnitCircle.normalized * minRange;
        return new Vector3(point.x, 0, point.y);
    }

    protected virtual void Shoot(GameObject bullet, int lvl) {
		RaycastHit hit;
		// The ray starts at the enemy's centre but follows the firepoint's facing; its hit point
		// becomes the bullet's target.
		if (Physics.Raycast(transform.position, firepoint.rotation*Vector3.forward, out hit, Mathf.Infinity))
		{
			current_bullet = Instantiate(bullet, firepoint.position, firepoint.rotation);
			bullet tmpBullet = current_bullet.GetComponent<bullet>();
            // Raises this bullet instance's damage by the level, so a prefab at 1 hits for 3 at
            // level 2.
            tmpBullet.damagePerShot += lvl;
			tmpBullet.hitPoint = hit.point;
		}
		else {
			current_bullet = Instantiate(bullet,firepoint.position,firepoint.rotation);
			bullet tmpBullet = current_bullet.GetComponent<bullet>();
            tmpBullet.damagePerShot += lvl;
			tmpBullet.hitPoint = firepoint.position + transform.forward * 75;
		}
	}
    public override bool canExecute()
    {
        return pHealth.getCurrentHealth >= pHealth.maxHealth / 50;
    }
    private void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, minRange);

        Gizmos.color = Color.blue;
        Gizmos.DrawSphere(firepoint.position, 0.25f);
    }
}
