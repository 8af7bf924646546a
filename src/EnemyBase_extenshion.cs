/*
 * Runs an enemy by handing each frame to pluggable extenshion components, chosen by the player's
 * distance. Start gathers Health, Armor, the agent and the Player-tagged object, scales health and
 * armor by player level times difficulty, and fills the attack, movment and retreat slots by each
 * component's getType. Update sets hostile or nonHostile from detectionRadius, then runs retreat
 * with movment when calm or retreat with attack when hostile, passing the current level;
 * TurnHostile skips detection and keeps attacking until TurnNonHostile. It also broadcasts walking
 * or idle for animation, and die pays the player xpReward.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using UnityEngine.Rendering;
using UnityEngine.Assertions;

[RequireComponent(typeof(NavMeshAgent))]
public class EnemyBase_extenshion : MonoBehaviour
{
    [Header("Detection settings")]
    public float detectionRadius = 10f;
    /// <summary>
    /// Paid to the player's PlayerMovment in die; getXpReward can change it.
    /// </summary>
    private int xpReward = 2;
    private bool nonHostile = true;
    /// <summary>
    /// While this reads true, Update calls waiting instead of any extension; both Turn methods
    /// clear it.
    /// </summary>
    private toggle wait = new toggle(false);
    private extenshion[] extenshions;
    /// <summary>
    /// Inspector-set slots are kept only if all three are set; if any is empty, Start assigns every
    /// component of a matching type, so the last one of each type found wins.
    /// </summary>
    public extenshion attack;
    public extenshion movment;
    public extenshion retreat;

    private Health sHealth;
    private Armor sArmor;

    private int creatureLevel;
    private bool hostile;



    private bool campShutDown;

    private NavMeshAgent agent;
    private GameObject player;

public int getXpReward
    {
        get { return xpReward; }
        set { xpReward = value; }
    }
public Health getHealth
    {
        get { return sHealth; }
    }
public Armor getArmor
    {
        get { return sArmor; }
    }
public int getCreatureLevel
    {
        get { return creatureLevel; }
    }
public bool getHostile
    {
        get { return hostile; }
        set { hostile = value; }
    }
public bool getNonHostile
    {
        get { return nonHostile; }
        set { nonHostile = value; }
    }
public NavMeshAgent getAgent
    {
        get { return agent; }
    }
public GameObject getplayer
    {
        get { return player; }
    }


    [Header("Summon settings")]
    public bool Summoned;
    [SerializeField] private GameObject spawnParticles;

    private PlayerMovment pm;

    private void Start()
    {
        sHealth = GetComponentInChildren<Health>();
        try { sArmor = GetComponentInChildren<Armor>(); } catch { }

        // EnemyFactory sets Summoned right after Instantiate, before this Start runs, so factory
        // spawns show their particles.
        if (Summoned)
        {
            spawnParticles.SetActive(Summoned);
        }
        player = GameObject.FindGameObjectWithTag("Player");
        // pm is read every frame in Update, so a Player-tagged object with PlayerMovment has to
        // exist.
        pm = player.GetComponent<PlayerMovment>();
        agent = GetComponent<NavMeshAgent>();
        // The level scales health and armor once, here; the extensions still get it every frame.
        creatureLevel = pm.playerLevel * pm.difficulty;
        // With playerLevel 2 and difficulty 3 the level is 6, so a maxHealth of 100 becomes 600.
        sHealth.setCreatureLevel(creatureLevel);
        if (sArmor != null) { sArmor.setCreatureLevel(creatureLevel); }

        try { //extenshions
            extenshions = this.GetComponents<extenshion>();
            if (extenshions.Length >= 0)
            {
                if (attack == null || movment == null || retreat == null)
                {
                    for (int i = 0; i < extenshions.Length; i++)
                    {
                        switch (extenshions[i].getType)
                        {
                            case GameManager.extenshionType.attack: attack = extenshions[i]; break;
                            case GameManager.extenshionType.movment: movment = extenshions[i]; break;
                            case GameManager.extenshionType.retreat: retreat = extenshions[i]; break;
                        }
                    }
                }
            }
        }
        catch { }
    }

    private void Update()
    {
        //level related code
        creatureLevel = pm.playerLevel * pm.difficulty;


        if(!campShutDown)
        {
            // Detection runs before the branch, so a player crossing detectionRadius switches the
            // extensions in the same frame.
            playerDetection();
            if (wait.get())
            {
                waiting();
            }
            else
            {
                if (nonHostile) 
                {
                    try {
                        // Retreat runs before movment; if anything in the try throws, the catch
                        // runs movment alone.
                        if(retreat.canExecute()) { retreat.execute(creatureLevel); }
                        if (movment.canExecute()) { movment.execute(creatureLevel); }
                    }
                    catch { if (movment.canExecute()) { movment.execute(creatureLevel); } } 
                }
                else if (hostile) 
                {
                    try {
                        // Same pattern as the calm branch, with attack in place of movment.
                        if (retreat.canExecute()) { retreat.execute(creatureLevel); }
                        if (attack.canExecute()) { attack.execute(creatureLevel); }
                    } catch { if (attack.canExecute()) { attack.execute(creatureLevel); } } 
                }
                
            }
        } else
        {
            // Camp mode skips detection and the wait flag and tries to attack every frame at any
            // distance; each extension's canExecute still gates its execute.
            try { 
                if (retreat.canExecute()) { retreat.execute(creatureLevel); }
                if (attack.canExecute()) { attack.execute(creatureLevel); }
            } catch { if (attack.canExecute()) { attack.execute(creatureLevel); } }
        }

        // The messages go out only when an extenshion_animator is on this object, and any agent
        // speed above 0.001 counts as walking.
        if (GetComponent<extenshion_animator>() != null)
        {
            if(agent.velocity.magnitude > 0.001f)
            {
                BroadcastMessage("walking", SendMessageOptions.DontRequireReceiver);
            } else
            {
                BroadcastMessage("idle", SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    public void die()
    {
        // Health.die calls this before deactivating the enemy, so the XP and the death message go
        // out while the object is still active.
        player.GetComponent<PlayerMovment>().addXP(xpReward);
        BroadcastMessage("death",SendMessageOptions.DontRequireReceiver);
    }

    private void waiting()
    {
        // When wait is true, the agent is stopped, wait flips to false and the agent is released
        // within this one call, so the next frame runs the extensions again.
        agent.isStopped = wait.get();
        StartCoroutine(waitTime(2));
        wait.toggleValue();
        agent.isStopped = wait.get();
    }

    IEnumerator waitTime(float time)
    {
        yield return new WaitForSeconds(time);
    }

    private void playerDetection()
    {
        try
        {
            // Strictly inside the radius counts as hostile; if the distance check throws, the
            // enemy falls back to non-hostile.
            if (Vector3.Distance(transform.position, player.transform.position) < detectionRadius)
            {
                hostile = true;
                nonHostile = false;
            }
            else { hostile = false; nonHostile = true; }
        } catch { hostile = false; nonHostile = true;}
    }

    public void TurnHostile()
    {
        // campShutDown makes Update skip detection and run retreat and attack every frame until
        // TurnNonHostile clears it.
        campShutDown = true;
        hostile = true;
        nonHostile = false;
        wait.set(false);
    }

    public void TurnNonHostile()
    {
        campShutDown = false;
        hostile = false;
        nonHostile = true;
        wait.set(false);
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.blue;
        Gizmos.DrawWireSphere(transform.position, detectionRadius);
    }
}
