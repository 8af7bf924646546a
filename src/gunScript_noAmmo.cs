/*
 * Gun that never fires: fire is empty and gunType is forced to NoAmmo, set again after base.Start
 * because base.Start sets Normal.
 */
using UnityEngine;

public class gunScript_noAmmo : gunScript
{
    protected override void Awake() {
        gunType = ShootType.NoAmmo;
        base.Awake();
    }
    protected override void Start() {
        base.Start();
        gunType = ShootType.NoAmmo;
    }
    public override void fire() {
        
    }
}
