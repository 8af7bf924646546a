/*
 * Pickup that restores armor and respawns after a delay. A collision or trigger looks for an Armor
 * on the touching object, then its children, then its parents, and heals it by amount only when
 * below maxArmor. While pickedUp, Update hides reference and counts up to timeToRespawn, then
 * clears pickedUp so the next frame shows it and resets the timer.
 */
using UnityEngine;

public class pickupArmor : Pickup
{
    [SerializeField] private int amount;

    [SerializeField] private float timeToRespawn;
    private float _time;

    [SerializeField] private GameObject reference;

    private progressbar Bar;

    private Armor target;

    protected override void Start()
    {
        base.Start();
        Bar = GetComponentInChildren<progressbar>();
        Bar.min = 0;
        // The bar counts whole seconds, so a 7.6-second respawn shows a maximum of 8.
        Bar.max = Mathf.RoundToInt(timeToRespawn);
    }

    protected override void Update()
    {
        // Set before the timer advances, so the bar lags the timer by one frame.
        Bar.current = Mathf.RoundToInt(_time);
        if (pickedUp)
        {
            reference.gameObject.SetActive(false);
            _time += Time.deltaTime;
            if (_time >= timeToRespawn)
            {
                pickedUp = false;
            }
        }
        else { reference.gameObject.SetActive(true); _time = 0; }


    }

    protected override void OnCollisionEnter(Collision collision)
    {
        try
        {
            target = collision.gameObject.GetComponent<Armor>();
            if (target == null) { target = collision.gameObject.GetComponentInChildren<Armor>(); }
            if (target == null) { target = collision.gameObject.GetComponentInParent<Armor>(); }
        }
        catch
        {
            // Each fallback retries one lookup on its own if the chained lookups threw.
            try
            {
                target = collision.gameObject.GetComponentInChildren<Armor>();
            }
            catch
            {
                try
                {
                    target = collision.gameObject.GetComponentInParent<Armor>();
                }
                catch { }
            }
        }

        // A full target leaves the pickup untouched; with 90 of 100 armor and amount 25, heal caps
        // the result at 100.
        if (target != null && target.getcurrentArmor < target.maxArmor)
        {
            target.heal(amount);
            // collected marks the pickup as taken, whoever was healed.
            collected();
        }
    }

    /// <summary>
    /// Trigger colliders take the same lookup and heal path as solid collisions.
    /// </summary>
    protected override void OnTriggerEnter(Collider other)
    {
        try
        {
            target = other.gameObject.GetComponent<Armor>();
            if (target == null) { target = other.gameObject.GetComponentInChildren<Armor>(); }
            if (target == null) { target = other.gameObject.GetComponentInParent<Armor>(); }
        }
        catch
        {
            try
            {
                target = other.gameObject.GetComponentInChildren<Armor>();
            }
            catch
            {
                try
                {
                    target = other.gameObject.GetComponentInParent<Armor>();
                }
                catch { }
            }
        }

        if (target != null && target.getcurrentArmor < target.maxArmor)
        {
            target.heal(amount);
            collected();
        }
    }

    
}
