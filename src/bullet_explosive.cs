/*
 * Bullet variant that damages whatever it touches, with no player or enemy check, and then
 * explodes if the struck object is neither Player nor Enemy tagged and is either on layer 7 or hit
 * after the bullet has lived at least timeToExplode seconds.
 */
using UnityEngine;

public class bullet_explosive : bullet
{
    [Header("Explosive")]
    [Range(0, 10)]
    public float explosiveRadius = 5f;
    [Range(0, 100)]
    public float timeToExplode = 1.0f;

    private float internalCounter;

    protected override void Update()
    {
        base.Update();
        // Counts the bullet's age in scaled seconds for the explosion check.
        internalCounter += Time.deltaTime;
    }
    protected override void colliderFunc(GameObject go)
    {
        try {
            go.GetComponent<Health>().takeDamage(damagePerShot);
        } catch {
            try {
                go.GetComponentInChildren<Health>().takeDamage(damagePerShot);
            } catch {
                try {
                    go.GetComponentInParent<Health>().takeDamage(damagePerShot);
                } catch {
                    Debug.Log("no health script found");
                }
            }
        }

        if (go.tag == "Player")
        {
            Debug.Log("Player hit");
        }
        else if (go.tag == "Enemy")
        {
            Debug.Log("Enemy hit");
        }
        else
        if (go.layer == 7 || internalCounter >= timeToExplode)
        {
            Vector3 pos = transform.position;
            foreach (Collider collider in Physics.OverlapSphere(pos, explosiveRadius))
            {
                // Skips disabled colliders and the bullet's own collider.
                if (collider.enabled && !(collider.gameObject.GetComponent<Collider>() == gameObject.GetComponent<Collider>()))
                {
                    float dist = Vector3.Distance(collider.gameObject.transform.position, pos);
                    dist = Mathf.Abs(dist);
                    // Damage drops 5 per rounded unit of distance; with damagePerShot 50, a target
                    // 2.4 units away takes 40.
                    int damage = damagePerShot - (Mathf.RoundToInt(dist) * 5);
                    try
                    {
                        // Only a Health on the collider's own object is hit here, not one on its
                        // children or parents.
                        Health h = collider.GetComponent<Health>();
                        h.takeDamage(damage);
                    }
                    catch
                    {

                    }
                }
            }
        }
        else
        {
            Debug.Log("Bullet collision: " + go.name);
        }

        Destroy(gameObject);
    }
}
