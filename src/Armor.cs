/*
 * Holds an armor value that soaks part of incoming damage before Health subtracts the rest.
 * Health.takeDamage asks cantakeDamage, then calculateDamage, which returns the reduced damage and
 * wears the armor down. Start fills enemy armor to maxArmor, setCreatureLevel scales the maximum,
 * heal refills up to it, and Update mirrors the value into an optional bar and text.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
[RequireComponent(typeof(Health))]
public class Armor : MonoBehaviour
{
    [SerializeField] public int maxArmor = 100;
    private int currentArmor;

    private Health health;

    public int getcurrentArmor
    {
        get { return currentArmor; }
    }

    /// <summary>
    /// The setter stores any value without clamping; ShieldBehaviour subtracts bullet damage
    /// through it.
    /// </summary>
    public int armor
    {
        get { return currentArmor; }
        set { currentArmor = value; }
    }

    [Header("Display Settings")]
    public progressbar pb;
    public textstuff text;
    private bool isPlayer;

    private void Start()
    {
        health = GetComponent<Health>();
        isPlayer = health.isPlayer;
        if (!health.isPlayer)
        {
            currentArmor = maxArmor;
        }
        try
        {
            if (!isPlayer) { pb.gameObject.transform.parent.gameObject.SetActive(false); }
            pb.min = 0;
            pb.max = maxArmor;
        }
        catch { }
    }

    public bool cantakeDamage(int damage)
    {
        // True while any armor is left; the damage amount plays no part.
        if (currentArmor > 0) { return true; } return false;
    }

    void nonNegative()
    {
        if (currentArmor < 0)
        {
            currentArmor = 0;
        }
    }

    public int calculateDamage(int damage)
    {
        int newDamage = damage;

        if (cantakeDamage(damage))
        {
            // Integer division: damage 20 against 100 armor returns 20 - 10 = 10 and wears armor
            // by 20/8 + 1 = 3, to 97; damage 5 returns 0 after the clamp and still costs 1 armor.
            newDamage = damage - currentArmor / 10;
            currentArmor -= (damage/8) + 1;
            nonNegative();
            if(newDamage < 0) { newDamage = 0; }
        } 
        return newDamage;
    }

    public void setCreatureLevel(int lvl)
    {
        // Multiplies only the maximum, so repeated calls compound and currentArmor keeps its
        // value.
        if(!isPlayer) { maxArmor *= lvl; }
    }

    private void Update()
    {
        try { pb.current = currentArmor; } catch { }
        try { text.text = "Armor: " + currentArmor.ToString() + "/" + maxArmor.ToString(); } catch { }
    }

    public void heal(int amount)
    {
        currentArmor += amount;
        if(currentArmor > maxArmor)
        {
            currentArmor = maxArmor;
        }
    }
}
