/*
 * Melee weapon that reads the fire and alt-fire inputs itself each frame and mirrors them into the
 * attack and block flags and the Swinging and Blocking animator bools. Its Update does not call
 * weapon.Update, so clickFunction and altClickFunction are not dispatched for it.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class Melee : weapon
{
    [Header("Melee Settings")]
    public GameObject self;
    public int damage = 10;
    [Range(0.01f, 50f)] public float attackSpeed = 1;
    protected Animator ani;
    bool attacking, blocking;
    public bool attack {
        get {
            return attacking;
        }
        set {
            attacking = value;
        }
    }
    public bool block {
        get {
            return blocking;
        }
        set {
            blocking = value;
        }
    }
    void Start()
    {
        type = weaponType.Melee;
        ani = self.GetComponentInChildren<Animator>();
    }

    // Update is called once per frame
    protected override void Update()
    {
        // Animation speed grows with the square root of attackSpeed, scaled so that 5 plays at
        // normal speed: 20 gives 2 and 1.25 gives 0.5.
        ani.speed = Mathf.Sqrt(attackSpeed / 5);
        if (Input.GetKeyDown(GameManager.Fire_data)) {
            attacking = true;
            
            try {
                ani.SetBool("Swinging", true);
            } catch {

            }
        } else {
            attacking = false;
            
            try {
                ani.SetBool("Swinging", false);
            } catch {

            }
        }
        if (GameManager.AltFire) {
            blocking = true;
            
            try {
                ani.SetBool("Blocking", true);
            } catch {

            }
        } else {
            blocking = false;
            
            try {
                ani.SetBool("Blocking", false);
            } catch {

            }
        }
    }
}
