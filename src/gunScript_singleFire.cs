/*
 * Semi-automatic gun: fire shoots only in the frame a fire key goes down, giving one shot per
 * press, and primary fire takes precedence over alt fire in the same frame.
 */
using UnityEngine;

public class gunScript_singleFire : gunScript
{
    protected override void Start() {
        base.Start();
        gunType = ShootType.Single;
    }
    public override void fire() {
        try {
            if (attached && clip > 0) {
                if (Input.GetKeyDown(GameManager.Fire_data) && canshoot(bulletGO.GetComponent<bullet>())) {
                        fullShoot(bulletGO);
                    
                } else if (mouse1Use == altFunction.AltFire && Input.GetKeyDown(GameManager.AltFire_data) && canshoot(bulletGO2.GetComponent<bullet>())) {
                    
                        fullShoot(bulletGO2);
                    
                }
            }
        } catch (System.Exception e) {
            Debug.Log("it's the weird error again ;( " + e.Message);
        }

    }
}
