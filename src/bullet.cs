/*
 * Projectile body: on Start it is pushed once toward hitPoint, and it destroys itself when it
 * leaves the Ymin to Ymax height band or touches anything. On contact it damages the Health of a
 * Player-tagged object only if it is an enemy bullet, and of an Enemy-tagged object only if it is
 * a player bullet.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class bullet : MonoBehaviour
{
    [SerializeField]
    private bool playerBullet = false;

    [Range(1, 10)]
    [SerializeField]
    public int costPerShot = 1;

    [Range(0.01f, 2999.99f)]
    [SerializeField]
    public float speed = 0.5f;
    [Range(0f, 5.5f)]
    [SerializeField]
    public float weight = 0.01f;
    [Range(0, 500)]
    [SerializeField]
    public int Ymax = 200;
    [Range(0, -500)]
    [SerializeField]
    public int Ymin = -50;
    [Range(1, 100)]
	[SerializeField]
    public int damagePerShot = 1;

    protected Rigidbody RB;
    /// <summary>
    /// Must be set before Start runs, as ranged_extenshion does right after Instantiate; it fixes
    /// the launch direction.
    /// </summary>
    public Vector3 hitPoint;

    public Rigidbody Rigidbody {get{return RB;}set{RB = value;}}

    // Start is called before the first frame update
    protected virtual void Start()
    {
        RB = GetComponent<Rigidbody>();
        RB.mass = weight;
        Debug.Log("bullet hitpoint: " + hitPoint);
        // AddForce in the default Force mode, called once, changes velocity by speed times the
        // fixed timestep over mass; with speed 100, weight 0.01 and a 0.02 step the bullet leaves
        // at 200 units per second.
        RB.AddForce((hitPoint - transform.position).normalized * speed);
    }

    // Update is called once per frame
    protected virtual void Update()
    {
        if (minmax()) {
            // drop
            Destroy(gameObject);
        }
    }

    private bool minmax() {
        // Both bounds are inclusive: a bullet at exactly Ymin or Ymax is destroyed.
        if (transform.position.y <= Ymin) {
            return true;
        }
        if (transform.position.y >= Ymax) {
            return true;
        }
        return false;
    }

    private void OnCollisionEnter(Collision collision)
    {
        colliderFunc(collision.gameObject);
    }
    private void OnTriggerEnter(Collider other)
    {
        colliderFunc(other.gameObject);
    }

    /// <summary>
    /// Virtual so bullet_explosive can replace the whole hit handling.
    /// </summary>
    protected virtual void colliderFunc(GameObject go) {
        Health h = null;
        if (go.tag == "Player" && !playerBullet) {
            // GetComponent returns null rather than throwing, so a null result goes on to the
            // children and then the parents.
            try {
                h = go.GetComponent<Health>();
                if (h == null) { h = go.GetComponentInChildren<Health>(); }
                if (h == null) { h = go.GetComponentInParent<Health>(); }
            } catch {
                try {
                    h = go.GetComponentInChildren<Health>();
                } catch {
                    try {
                        h = go.GetComponentInParent<Health>();
                    } catch {

                    }
                }
            }
            h.takeDamage(damagePerShot);
            Debug.Log("Player hit");
        }
        else if (go.tag == "Enemy" && playerBullet) {
            try {
                h = go.GetComponent<Health>();
                if (h == null) { h = go.GetComponentInChildren<Health>(); }
                if (h == null) { h = go.GetComponentInParent<Health>(); }
            } catch {
                try {
                    h = go.GetComponentInChildren<Health>();
                } catch {
                    try {
                        h = go.GetComponentInParent<Health>();
                    } catch {

                    }
                }
            }
            h.takeDamage(damagePerShot);
            Debug.Log("Enemy hit");
        }
        else
        if (go.layer == 7) {
            Debug.Log("floor hit");
        }else {
            Debug.Log("Bullet collision: " + go.name);
        }

        // Every contact, trigger or solid, ends the bullet, including ones it does not damage.
        Destroy(gameObject);
    }
}
