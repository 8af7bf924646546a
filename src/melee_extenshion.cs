/*
 * Attack behaviour that chases the player on every execute and, once within damageRadius, starts a
 * delayed strike if none is running; the strike hits for damageAmmount times the level, then plays
 * the attacking animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class melee_extenshion : extenshion {
	[Header("Attack settings")]
	public float damageRadius = 2;
	protected float attackSpeed = 2;
	public int damageAmmount = 1;
	protected override void Start() {
		base.Start();
		master.getXpReward += 5;
		type = GameManager.extenshionType.attack;
		// The player's Health is cached once here, while the distance checks use master.getplayer.
		pHealth = GameObject.FindGameObjectWithTag("Player").GetComponent<Health>();
	}
	private Health pHealth;
	public override void execute(int lvl) {
		base.execute(lvl);
		master.getAgent.SetDestination(master.getplayer.transform.position);
		if (Vector3.Distance(transform.position,master.getplayer.transform.position) < damageRadius)
		{
			if (attackCoroutine == null)
			{
				// attackSpeed is the delay in seconds before the hit, 2 by default.
				attackCoroutine = StartCoroutine(attacking(attackSpeed,lvl));
			}
		}
	}
	Coroutine attackCoroutine;
	IEnumerator attacking(float time,int lvl)
	{
		// Scaled time, so the delay stops while the game is paused.
		yield return new WaitForSeconds(time);
		// Damage lands after the delay only if the player is still in range.
		if (Vector3.Distance(transform.position,master.getplayer.transform.position) < damageRadius)
		{
			// For example, damageAmmount 1 at level 3 deals 3.
			pHealth.takeDamage(damageAmmount*lvl);
		}
		try
        {
			if(GetComponent<extenshion_animator>() != null)
			{
				BroadcastMessage("attacking", SendMessageOptions.DontRequireReceiver);
			}
        }
        catch
        {

        }
		attackCoroutine = null;
	}

	void OnDrawGizmosSelected() {
		Gizmos.color = Color.red;
		Gizmos.DrawWireSphere(transform.position, damageRadius);
	}
}
