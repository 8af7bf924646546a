/*
 * Base class for held weapons. Update calls clickFunction and altClickFunction each frame
 * GameManager.Fire or AltFire is true, for subclasses to override. attach places the weapon at a
 * holder's pose, records the fire point and marks it attached; dettach unparents it and clears
 * that flag. armMovment copies the arm target poses onto the IK objects given to attachIK.
 */
using UnityEngine;

public class weapon : MonoBehaviour
{
    public enum weaponType {
        Gun,
        Melee
    }
    public weaponType getType {
        get {
            return type;
        }
    }
    protected bool attached, dead;
    protected Transform firepoint;
    protected weaponType type;

    public Transform Larm, LarmGuide;
    public Transform Rarm, RarmGuide;
    GameObject LarmIK, RarmIK;
    GameObject LarmIKGuide, RarmIKGuide;
    public void attachIK(GameObject LarmIKa, GameObject RarmIKa, GameObject LarmIKGuidea, GameObject RarmIKGuidea) {
        LarmIK = LarmIKa;
        RarmIK = RarmIKa;

        LarmIKGuide = LarmIKGuidea;
        RarmIKGuide = RarmIKGuidea;
    }
    /// <summary>
    /// Each side sits in its own try, so a missing arm or IK object on one side still lets the
    /// other side update.
    /// </summary>
    public void armMovment() {
        try {
            LarmIK.transform.position = Larm.position;
            LarmIK.transform.rotation = Larm.rotation;
            LarmIKGuide.transform.position = LarmGuide.position;
            LarmIKGuide.transform.rotation = LarmGuide.rotation;
        } catch {

        }
        try {

            RarmIK.transform.position = Rarm.position;
            RarmIK.transform.rotation = Rarm.rotation;
            RarmIKGuide.transform.position = RarmGuide.position;
            RarmIKGuide.transform.rotation = RarmGuide.rotation;
        } catch {

        }
    }
    /// <summary>
    /// Copies the pose only and does not parent the weapon; firepoint is the Transform that Shoot
    /// later spawns bullets from.
    /// </summary>
    public void attach(GameObject pos, Transform fire) {
        firepoint = fire;
        gameObject.transform.position = pos.transform.position;
        gameObject.transform.rotation = pos.transform.rotation;

        dead = true;
        attached = true;
    }

    public void dettach() {
        dead = false;
        gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, gameObject.transform.position.z);
        transform.SetParent(null);
        attached = false;

    }

    protected virtual void Update() {
        if (GameManager.Fire) {
            clickFunction();
        }
        if (GameManager.AltFire) {
            altClickFunction();
        }
    }
    protected virtual void clickFunction() {

    }
    protected virtual void altClickFunction() {

    }
}
