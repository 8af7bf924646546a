/*
 * Tracks hit points for the player and for enemies. takeDamage routes a hit through the Armor on
 * the same object while it has armor left, and at zero die either calls PlayerMovment.die on the
 * object named Player or tells the parent EnemyBase_extenshion and deactivates the enemy. Enemy
 * health bars stay hidden except while the mouse is over the collider, and Update mirrors the
 * value into the bar and text.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class Health : MonoBehaviour
{
    [Range(1f, 2500f)][SerializeField] public int maxHealth = 100;
    private int currentHealth;

    private Armor armor;

    public int getCurrentHealth
    {
        get { return currentHealth; }
    }

    public int health {
        get { return currentHealth; }
        set { currentHealth = value; }
    }


    [Header("Display Settings")]
    public progressbar pb;
    public textstuff text;
    public bool isPlayer;

    private void Start()
    {
        // Player health is not filled here and starts at 0 until something writes health.
        if (!isPlayer)
        {
            currentHealth = maxHealth;
        }
        try
        {
            armor = GetComponent<Armor>();
        } catch { }
        try
        {
            if (!isPlayer) { pb.gameObject.transform.parent.gameObject.SetActive(false); }
            pb.min = 0;
            pb.max = maxHealth;
        } catch { }
    }

    private void OnMouseEnter()
    {
        try
        {
            if (!isPlayer) { pb.gameObject.transform.parent.gameObject.SetActive(true); }
        }catch { }
    }

    private void OnMouseExit()
    {
        try
        {
            if (!isPlayer) { pb.gameObject.transform.parent.gameObject.SetActive(false); }
        }catch { }
    }

    public void poison(int damage)
    {
        // Five ticks one second apart, the first at once: damage 3 deals 15 over about four
        // seconds, each tick passing through armor.
        StartCoroutine(PoisonDamage(damage, 5));
    }

    IEnumerator PoisonDamage(int damage, int poisonTimer)
    {
        for (int i = 0; i < poisonTimer; i++)
        {
            takeDamage(damage);
            yield return new WaitForSeconds(1f);
        }
    }

    public void takeDamage(int damage)
    {
        try
        {
            if (armor.cantakeDamage(damage))
            {
                // calculateDamage returns the reduced amount and wears the armor itself; any
                // exception from the armor calls falls back to full damage.
                currentHealth -= armor.calculateDamage(damage);
            }
            else
            {
                currentHealth -= damage;
            }
        }
        catch
        {
            currentHealth -= damage;
        }
        // Each hit that leaves health at or below zero calls die again.
        if (currentHealth <= 0)
        {
            nonNegative();
            die();
        }
    }

    void nonNegative()
    {
        if (currentHealth < 0)
        {
            currentHealth = 0;
        }
    }

    private void die()
    {
        if (isPlayer)
        {
            GameObject.Find("Player").GetComponent<PlayerMovment>().die();
        } else
        {
            try { GetComponentInParent<EnemyBase_extenshion>().die(); } catch{}
                // Without a parent, transform.parent is null and the catch deactivates this object
                // instead.
                try { transform.parent.gameObject.SetActive(false); }
                catch { gameObject.SetActive(false); }
        }
    }

    public void setCreatureLevel(int lvl)
    {
        // Only the maximum is scaled; currentHealth keeps its value.
        if (!isPlayer) { maxHealth *= lvl; }
    }

    private void Update()
    {
        try { pb.current = currentHealth; } catch { }
        try { text.text = "Health: " + currentHealth.ToString() + "/" + maxHealth.ToString(); } catch { }
    }

    public void heal(int amount)
    {
        currentHealth += amount;
        if (currentHealth > maxHealth)
        {
            currentHealth = maxHealth;
        }
    }
}
