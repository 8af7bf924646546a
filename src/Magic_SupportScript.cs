/*
 * Handles fire and altFire messages, such as gunScript's broadcasts, by adding 10 to the Health or
 * Armor of the player, taken as this object's fourth ancestor.
 */
using UnityEngine;

public class Magic_SupportScript : MonoBehaviour
{
    GameObject player;
    RaycastHit hit;
    void Start()
    {
        try {
            // With fewer than four parents the exception is discarded and player stays null, so
            // the later calls do nothing.
            player = transform.parent.transform.parent.transform.parent.transform.parent.gameObject;
        } catch  {

        }
    }

    // Update is called once per frame
    void Update()
    {
        try {
            hit = player.GetComponent<PlayerMovment>().Rhit();
        } catch {

        }
    }

    void fire() {
        try {
            player.GetComponent<Health>().heal(10);
        } catch {

        }
    }
    void altFire () {
        try {
            player.GetComponent<Armor>().heal(10);
        } catch {

        }
    }
}
