using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Applies the current melee weapon's damage to whatever this trigger touches, at most once per
/// attackSpeed seconds.
/// </summary>
public class melee_hitbox : MonoBehaviour
{

    //refer to objects
    private NewInv inv;
    private PlayerMovment pm;

    /// <summary>
    /// Non-null while a cooldown runs. Both trigger handlers check it, so only one hit starts per
    /// cooldown.
    /// </summary>
    private Coroutine attackCoroutine;
    private float timeLeft;

    // Start is called before the first frame update
    void Start()
    {
        inv = GameObject.FindGameObjectWithTag("Player").GetComponent<NewInv>();
        pm = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerMovment>();
    }

    // Update is called once per frame
    void Update()
    {
        if (pm.Rhit().collider == null)
        { 
            try{
                // Passes whole seconds only; e.g. attackSpeed 1.6 with 0.4 left passes 2 and 0.
                pm.useScanProgressBar(true, Mathf.RoundToInt(inv.cGun_M.attackSpeed), Mathf.RoundToInt(timeLeft));
            }
            catch
            {

            }
        }
        
            
    }

    //melee movment logic
    void OnTriggerEnter(Collider other)
    {
        try
        {
            //start delay coroutine when ready
            if (inv.cGun_M.attack == true && attackCoroutine == null)
            {
                attackCoroutine = StartCoroutine(attacking(other.gameObject.GetComponent<Health>()));
            }
        }
        catch
        {

        }
    }

    private IEnumerator attacking(Health enemyHp)
    {
        try { 
            enemyHp.takeDamage(inv.cGun_M.damage);
        }
        catch{
            Debug.Log("no health script");
        }

        //count down attack delay time
        timeLeft = inv.cGun_M.attackSpeed;
        while (timeLeft > 0)
        {
            yield return null;
            timeLeft -= Time.deltaTime;
        }


        // Clearing the handle lets the next trigger event start a new hit.
        attackCoroutine = null;


    }

    //make sure melee logic is during attack delay
    void OnTriggerStay(Collider other)
    {
        // Unlike OnTriggerEnter, a staying contact counts only for objects tagged Enemy.
        if (other.gameObject.tag == "Enemy")
        {
            try
            {
                //start delay coroutine when ready
                if (inv.cGun_M.attack == true && attackCoroutine == null)
                {
                    attackCoroutine = StartCoroutine(attacking(other.gameObject.GetComponent<Health>()));
                }
            }
            catch
            {

            }
        }
    }
}
