/*
 * Drives a simpler enemy as a state machine on a NavMeshAgent: it walks a loop of targets, chases
 * the player inside detectionRadius and attacks inside damageRadius. playerDetection sets one of
 * Patrolling, Chasing or Attacking each frame, statusManager runs the matching action, and
 * arriving at a patrol point sets wait so the agent pauses two seconds in pause. An attack is one
 * coroutine that hits after attackSpeed seconds, guarded by attackCoroutine; TurnHostile switches
 * to camp mode, and bullets striking a patrolling enemy raise the stun flag.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.AI;

[RequireComponent(typeof(NavMeshAgent))]
public class Enemy_Base : MonoBehaviour
{
    /// <summary>
    /// Exactly one of these is true after playerDetection: with radii 10 and 2, a player 12 away
    /// means Patrolling, 5 away Chasing, 1.5 away Attacking.
    /// </summary>
    private bool Patrolling = true;
    private bool Chasing = false;
    private bool Attacking = false;

    private bool CampShutDown = false;

    public bool Summoned = false;

    public float detectionRadius = 10f;
    public float damageRadius = 2f;
    private toggle wait = new toggle(false);
    private toggle stun = new toggle(false);

    private NavMeshAgent agent;
    private GameObject player;
    private Health pHealth;

    protected float attackSpeed = 2f;
    public int damageAmmount = 1;

    /// <summary>
    /// Non-null from attack until the hit resolves; statusManager checks it so only one attack is
    /// pending at a time.
    /// </summary>
    private Coroutine attackCoroutine;
    private Coroutine waitCoroutine;

    public Transform[] targets;
    private int targetIndex = 0;

    [SerializeField] private GameObject spawnParticles;
    [SerializeField] private GameObject stunParticles;

    private void Start()
    {
        // Both start hidden; summon and the stun branch switch them on.
        spawnParticles.SetActive(false);
        stunParticles.SetActive(false);
        player = GameObject.FindGameObjectWithTag("Player");
        agent = GetComponent<NavMeshAgent>();
        pHealth = player.GetComponent<Health>();

        // With no usable targets the first destination is skipped; patrol's own catch handles the
        // same case every frame.
        try {agent.SetDestination(targets[targetIndex].position); } catch { return; }
        
    }

    private void Update()
    {
        statusManager();
    }

    private void statusManager()
    {
        if(CampShutDown)
        {
            // In camp mode only chase and attack run; the damage range picks between them.
            Attacking = Vector3.Distance(transform.position, player.transform.position) < damageRadius;
            Chasing = !Attacking;
            if (Chasing) { chase(); } else if (Attacking && attackCoroutine == null) { attack(); }
            return;
        }

        playerDetection();
        if (!wait.get())
        {
            // One of patrol, chase and attack runs per frame, in this priority; summon and stun
            // run beside it.
            if(Patrolling) { patrol(); }
            else if (Chasing) { chase(); }
            else if (Attacking && attackCoroutine == null) { attack(); }
            if (Summoned) { summon(); }
            // stunned clears the flag in the same frame, so each bullet hit while patrolling
            // switches the stun particles on and logs once.
            if (stun.get()) { stunParticles.SetActive(stun.get());  stunned(); }
        } else { waiting(); }
    }

    private void stunned()
    {
        Debug.Log("Stunned");
        StartCoroutine(waitTime(2));
        stun.set(false);
    }

    private void waiting()
    {
        // Called only while wait is true, so this stops the agent until pause releases it.
        agent.isStopped = wait.get();
        // The pause ends two seconds on, in pause; one pause runs at a time.
        if (waitCoroutine == null) { waitCoroutine = StartCoroutine(pause(2)); }
    }

    IEnumerator pause(float time)
    {
        yield return new WaitForSeconds(time);
        wait.set(false);
        agent.isStopped = wait.get();
        waitCoroutine = null;
    }

    private void patrol()
    {
        try
        {
            // Arrival means under 0.5 units of path left; with three targets, leaving index 2
            // wraps to 0, so the route loops.
            if (agent.remainingDistance < 0.5f)
            {
                targetIndex++;
                if (targetIndex >= targets.Length) { targetIndex = 0; }
                agent.SetDestination(targets[targetIndex].position);
                // Toggling wait makes the next frames call waiting before patrolling resumes.
                wait.toggleValue();
            }
        }catch { return; }
        
    }
    
    private void chase()
    {
        agent.SetDestination(player.transform.position);
    }

    private void attack()
    {
        // attackSpeed is the delay before the hit, 2 seconds by default.
        attackCoroutine = StartCoroutine(attacking(attackSpeed));
    }

    IEnumerator attacking(float time)
    {
        // Scaled time, so the attack interval stops while the game is paused.
        yield return new WaitForSeconds(time);
        // The hit lands only if the player is still in damage range.
        if (Vector3.Distance(transform.position, player.transform.position) < damageRadius) { pHealth.takeDamage(damageAmmount); }
        // Clearing the handle lets statusManager start the next attack, so a player who stays in
        // range is hit about once every attackSpeed seconds.
        attackCoroutine = null;
    }

    private void summon()
    {
        Debug.Log("Summoning");
        spawnParticles.SetActive(Summoned);
    }


    IEnumerator waitTime(float time)
    {
        yield return new WaitForSeconds(time);
    }

    private void playerDetection()
    {
        if(Vector3.Distance(transform.position, player.transform.position) < detectionRadius)
        {
            Chasing = true;
            Patrolling = false;
            Attacking = false;
        } else { Patrolling = true; Chasing = false; Attacking = false; }

        // This check runs second, so inside damageRadius Attacking overrides the Chasing set just
        // above.
        if (Vector3.Distance(transform.position, player.transform.position) < damageRadius)
        {
            Attacking = true;
            Chasing = false;
            Patrolling = false;
        }
    }

    public void TurnHostile()
    {
        // No method in this class clears CampShutDown, so camp mode lasts for the enemy's
        // lifetime.
        CampShutDown = true;
        Chasing = true;
        Patrolling = false;
        Summoned = false;
        stun.set(false);
        wait.set(false);
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.transform.CompareTag("Bullet"))
        {
            // Only a patrolling enemy gets stunned; a chasing or attacking one ignores bullet hits
            // here.
            if (Patrolling) {
                stun.set(true);
            }
        }
    }
}
