/*
 * Ties a pickup to one gun: the gun's inventory index decides whether it counts as already picked
 * up, and collecting it unlocks that index.
 */
using UnityEngine;

public class GunPickup : Pickup
{
    [SerializeField]
    private GunRef gun;
    private int uniqueID = -1;
    protected override void Start() {
        base.Start();
        uniqueID = playerinv.FindGun(gun);
        pickedUp = playerinv.unlockedList(uniqueID);
    }
    protected override void Update() {
        base.Update();
        // An index of -1 is looked up again every frame until the lookup finds the gun.
        if(uniqueID == -1) {
            uniqueID = playerinv.FindGun(gun);
            pickedUp = playerinv.unlockedList(uniqueID);
        }
    }
    protected override void collected() {
        base.collected();
        playerinv.unlockGun(uniqueID);
    }
}
