/*
 * Base gun logic. weapon.Update calls clickFunction or altClickFunction while GameManager.Fire or
 * AltFire is true. These call fire, which passes the chosen bullet prefab to fullShoot; fullShoot
 * applies the fire-rate cooldown, grows spread and calls Shoot to spawn the bullet, spend clip and
 * set its hit point. Alt-click also turns the scope camera on or off according to mouse1Use, and
 * while attached the gun broadcasts fire and altFire messages to its components and children.
 */
using UnityEngine;

public class gunScript : weapon
{
    public enum ShootType {
        Normal,
        Single,
        NoAmmo,
        Shotgun,
        Burst,
        Auto,
        SemiAuto,
        Charge,
    };
    protected ShootType gunType;
    public ShootType getGunType {
        get {
            return gunType;
        }
    }
    
    [SerializeField] protected string gun_name;
    protected int damagePerShot1, damagePerShot2;

    [Header("Gun settings")]
    public float cooldownSpeed;
    [Range(0, 100)][SerializeField] public float timeUntilNextFire;
    [Range(0, 10)][SerializeField] public float recoilCooldown;
    [Range(0, 25)][SerializeField] public float timer_max = 10;
    [Range(0, 10)][SerializeField] public float maxSpreadAngle;
    protected float accuracy;
    [Range(0, 15)][SerializeField] public float timeTillMaxSpread;
    float timer;

    public GameObject gunself;
    protected Animator ani;

    [Header("Bullet Settings")]
    public AmmoRef ammoType;
    public GameManager.ammosort getammosort {
        get {
            return ammoType.sort;
        }
    }

    protected GameObject bulletGO, bulletGO2;
    GameObject current_bullet;

    protected string damageT;

    [Header("Clip Settings")]
    public int clip;
    [Range(0, 500)]
    public int clip_max = 20;
    public enum altFunction {
        IronSighs,
        AltFire,
        ScopeIn
    }
    /// <summary>
    /// Static, so every gun shares it, and it holds the clip_max of whichever gun ran Awake last.
    /// </summary>
    public static int clip_maxP;
    protected string clipT;

    [Header("Mouse 1 function")]
    public altFunction mouse1Use;
    [Tooltip("Leave this empty if you aren't using the Scope altFunction" +
        "")]
    public Camera Scope;
    public AmmoRef ammoType2;
    protected virtual void Awake() {
        clip_maxP = clip_max;
        clip = clip_max;
    }
    protected virtual void Start() {
        type = weaponType.Gun;
        gunType = ShootType.Normal;
        clip = clip_max;
        if (gunType == ShootType.NoAmmo) {
            damagePerShot1 = 0;
            damagePerShot2 = 0;
        } else {
            // Reads each bullet prefab's damage, reading the second prefab only when mouse1Use is
            // AltFire; failures are swallowed and leave the damage at 0.
            try {
                bulletGO = ammoType.prefab;
                damagePerShot1 = getbullet(bulletGO).damagePerShot;
                
                if(mouse1Use == altFunction.AltFire) {
                    bulletGO2 = ammoType2.prefab;
                    damagePerShot2 = getbullet(bulletGO2).damagePerShot;
                }
            } catch {

            }
        }
        ani = gunself.GetComponent<Animator>();
    }
    /// <summary>
    /// Tries bullet first and, on an exception, bullet_explosive, which is returned as a bullet and
    /// so must derive from it; returns null if both throw.
    /// </summary>
    bullet getbullet(GameObject go) {
        try {
            return go.GetComponent<bullet>();
        } catch {
            try {
                return go.GetComponent<bullet_explosive>();
            } catch {
                return null;
            }
        }
    }
    protected override void Update()
    {
        base.Update();
        // altClickFunction runs only while alt-click is held, so the scope camera goes off here.
        if (!GameManager.AltFire && Scope != null) {
            Scope.enabled = false;
        }
        // Counts up 60 per second, so timeUntilNextFire is measured in 60ths of a second: a value
        // of 30 allows at most one shot every half second.
        cooldownSpeed += Time.deltaTime * 60;
        // timer counts down only while the gun is detached and is held at timer_max while
        // attached.
        if (!attached) {
            if (timer > 0) {
                timer -= Time.deltaTime;
            }
        } else {
            timer = timer_max;
        }
    }
    protected override void clickFunction() {
        fire();
        if (attached) {
            BroadcastMessage("fire", SendMessageOptions.DontRequireReceiver); 
        }
    }
    protected override void altClickFunction() {
        if (mouse1Use == altFunction.ScopeIn) {
            if (Scope != null) {
                Scope.enabled = true;
            }
        } else {
            if (Scope != null) {
                Scope.enabled = false;
            }
        }
        if (mouse1Use == altFunction.AltFire) {
            fire();
            if (attached) {
                BroadcastMessage("altFire", SendMessageOptions.DontRequireReceiver);
            }
        }
    }
    /// <summary>
    /// True when the clip covers one shot's cost; for example, a clip of 3 with a cost of 5 refuses
    /// the shot.
    /// </summary>
    protected bool canshoot(bullet bul) {
        if(clip >= bul.costPerShot) {
            return true;
        }
        return false;
    }
    public virtual void fire() {
        // Alt fire is tried before primary fire. Because fullShoot zeroes cooldownSpeed, a second
        // shot in the same frame goes off only when timeUntilNextFire is 0.
        if (attached && clip > 0) {
            if (mouse1Use == altFunction.AltFire && GameManager.AltFire && canshoot(bulletGO2.GetComponent<bullet>())) {
                try {
                    fullShoot(bulletGO2);
                } catch {
                    Debug.Log("no alt fire");
                }
            }
            if (GameManager.Fire && canshoot(bulletGO.GetComponent<bullet>())) {
                try {
                    fullShoot(bulletGO);
                } catch {
                    Debug.Log("no fire");
                }
            }
        }
    }
    public void invStore() {
        attached = false;
    }
    public void updateClip(int val) {
        clip = val;
    }
    #region Shooting !!
    protected void fullShoot(GameObject bullet) {
        // accuracy grows by 2 per second of calls and feeds the spread in Shoot; only the recoil
        // check below resets it.
        accuracy += Time.deltaTime * 2f;
        if (cooldownSpeed >= timeUntilNextFire) {
            try {
                ani.SetBool("fireing", true);
            } catch {
                Debug.Log("no animation");
            }
            if (getGunType != ShootType.NoAmmo) {
                Shoot(bullet);
            }
            cooldownSpeed = 0;
            // recoilCooldown is set to 1 when a shot fires; a second of held fire without a shot
            // drops it to 0, which resets accuracy to 0.
            recoilCooldown = 1f;
        } else {
            recoilCooldown -= Time.deltaTime;
            if (recoilCooldown <= 0) {
                accuracy = 0f;
            }
        }
    }
    protected virtual void Shoot(GameObject bullet) {
        Quaternion orignalAim = firepoint.rotation;
        current_bullet = Instantiate(bullet, firepoint.position, orignalAim);
        bullet curB = current_bullet.GetComponent<bullet>();

            removeFromClip(bullet);

        // Lerp clamps the ratio to 0..1, so spread tops out at maxSpreadAngle; for example, a max
        // of 10, timeTillMaxSpread of 4 and accuracy of 2 gives up to 5 degrees.
        float spread = Mathf.Lerp(0, maxSpreadAngle, accuracy / timeTillMaxSpread);

        // Turns the aim toward a random rotation by a random angle up to spread; the bullet itself
        // was spawned along the unspread aim, and only hitPoint uses this one.
        orignalAim = Quaternion.RotateTowards(orignalAim, Random.rotation, Random.Range(0, spread));

        RaycastHit hitInfo;
        if (Physics.Raycast(firepoint.position, orignalAim * Vector3.forward, out hitInfo, float.PositiveInfinity)) {
            curB.hitPoint = hitInfo.point;
        } else {
            // A miss aims at a point 75 units ahead along this object's forward, without the
            // spread.
            curB.hitPoint = firepoint.position + transform.forward * 75;
        }
    }
    void removeFromClip(GameObject bullet) {
        Debug.Log("shoot");
        clip -= bullet.GetComponent<bullet>().costPerShot;
    }
    #endregion
}
