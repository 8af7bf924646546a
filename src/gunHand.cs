/*
 * Moves the hand that holds the current weapon between the side, iron-sight and reload poses. Each
 * frame it takes the current weapon from the inventory and casts it to gunScript or Melee by its
 * type. It then picks a target Transform from GameManager.AltFire, GameManager.Reload and the
 * clip, and eases toward that target.
 */
using UnityEngine;

public class gunHand : MonoBehaviour
{
    NewInv inv;
    private gunScript gun;
    private Melee melee;
    private weapon gunW;

    [SerializeField] private Transform reloadpos, ironSites, side;

    private Transform newPos;
    private float valx, valy, valz;

    private Transform returnVal;

    void Start()
    {
        inv = transform.parent.GetComponentInParent<NewInv>();
    }

    // Update is called once per frame
    void Update()
    {
        try {
            // With no current weapon and the current gun not unlocked, every child of the hand is
            // destroyed; any exception here is ignored.
            if (inv.cGun_w == null && !inv.unlockedList(inv.FindGun(inv.cGun))) {
                for(int i = 0; i < transform.childCount; i++) {
                    Destroy(transform.GetChild(i).gameObject);
                }
            }
        } catch {

        }
        gunW = inv.cGun_w;
        try {
            switch (gunW.getType) {
                case weapon.weaponType.Gun:
                    gun = (gunScript)gunW;
                    break;
                case weapon.weaponType.Melee:
                    melee = (Melee)gunW;
                    break;
            }
        } catch {

        }
        if (gun != null) {
            if (GameManager.AltFire) {
                if (gun.mouse1Use == gunScript.altFunction.IronSighs || gun.mouse1Use == gunScript.altFunction.ScopeIn) { 
                    newPos = ironSites;
                    inv.reloadbool = false;
                }
            }
            // These checks run in order, and a later match overrides newPos, so the reload pose
            // wins over aiming.
            if (!GameManager.AltFire && !GameManager.Reload) { 
                newPos = side;
                inv.reloadbool = false;
            }
            if (GameManager.Reload || gun.clip <= 0) {
                // The reload pose and reloadFunc apply only to guns that use ammo and have stored
                // ammo of their type.
                if (gun.getGunType != gunScript.ShootType.NoAmmo && inv.getStoredAmmo[gun.ammoType.sort] > 0) {
                    newPos = reloadpos;
                    inv.reloadFunc();
                }
            }
        } else {
            newPos = side;
        }
        // Lerping by Time.deltaTime * 10 each frame closes a share of the remaining gap, about a
        // sixth at 60 fps, so the hand eases in; rotation uses twice that rate.
        transform.position = Vector3.Lerp(transform.position, newPos.position, Time.deltaTime * 10);
        transform.rotation = Quaternion.Lerp(transform.rotation, newPos.rotation, Time.deltaTime * 20);
    }

    /// <summary>
    /// Writes the blend into the returnVal Transform and returns that same object, so returnVal
    /// must reference a Transform before this is called.
    /// </summary>
    Transform updateTrans(Transform a, Transform b, float time) {
        returnVal.position = Vector3.Lerp(a.position, b.position, time);
        returnVal.rotation = Quaternion.Lerp(a.rotation, b.rotation, time);
        return returnVal;
    }
    float smoothValues(float a, float b, ref float velocity, float t) {
        return Mathf.SmoothDamp(a, b, ref velocity, t);
    }
}
