/*
 * Pickup that restores health and reappears after timeToRespawn seconds. On collision or trigger
 * it finds a Health on the touching object, then its children, then its parents, and heals by
 * amount only if that Health is below maxHealth. Update hides reference while pickedUp and counts
 * time; reaching timeToRespawn clears pickedUp, and the next frame shows reference again and
 * zeroes the timer.
 */
using UnityEngine;

public class pickupHealth : Pickup
{
    /// <summary>
    /// Capped at 2500, the same upper bound as the maxHealth slider on Health.
    /// </summary>
    [SerializeField] [Range(0,2500)]private int amount;

    [SerializeField] private float timeToRespawn;
    private float _time;

    [SerializeField] private GameObject reference;

    private progressbar Bar;

    private Health target;

    protected override void Start()
    {
        base.Start();
        Bar = GetComponentInChildren<progressbar>();
        Bar.min = 0;
        // Rounded to whole seconds: a 3.4-second respawn gives a bar maximum of 3.
        Bar.max = Mathf.RoundToInt(timeToRespawn);
    }
    protected override void Update()
    {
        // The bar shows the previous frame's timer, as it is set before _time advances.
        Bar.current = Mathf.RoundToInt(_time);
        if (pickedUp)
        {
            reference.gameObject.SetActive(false);
            _time += Time.deltaTime;
            if(_time >= timeToRespawn)
            {
                pickedUp = false;
            }
        } else { reference.gameObject.SetActive(true); _time = 0; }
        
        
    }

    protected override void OnCollisionEnter(Collision collision)
    {
        try
        {
            target = collision.gameObject.GetComponent<Health>();
            if (target == null) { target = collision.gameObject.GetComponentInChildren<Health>(); }
            if (target == null) { target = collision.gameObject.GetComponentInParent<Health>(); }
        }
        catch
        {
            try
            {
                target = collision.gameObject.GetComponentInChildren<Health>();
            }
            catch
            {
                try
                {
                    target = collision.gameObject.GetComponentInParent<Health>();
                } catch { }
            }
        }

        // Nothing happens at full health; with 80 of 100 and amount 50, heal stops at 100.
        if(target != null && target.getCurrentHealth < target.maxHealth)
        {
            target.heal(amount);
            // collected marks the pickup as taken, whoever was healed.
            collected();
        }
    }

    /// <summary>
    /// Trigger colliders take the same path as solid collisions.
    /// </summary>
    protected override void OnTriggerEnter(Collider other)
    {
        try
        {
            target = other.gameObject.GetComponent<Health>();
            if (target == null) { target = other.gameObject.GetComponentInChildren<Health>(); }
            if (target == null) { target = other.gameObject.GetComponentInParent<Health>(); }
        }
        catch
        {
            try
            {
                target = other.gameObject.GetComponentInChildren<Health>();
            }
            catch
            {
                try
                {
                    target = other.gameObject.GetComponentInParent<Health>();
                }
                catch { }
            }
        }

        if (target != null && target.getCurrentHealth < target.maxHealth)
        {
            target.heal(amount);
            collected();
        }
    }
}
