/*
 * An interactable shield whose strength is the armor value of an assigned Armor. Bullets entering
 * its trigger are destroyed and subtract damagePerShot; the child named barrier spins faster with
 * more armor, the description shows the value, and the shield deactivates once armor falls to a
 * quarter of its Start value.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShieldBehaviour : InteractTarget
{
    [Header("Shield Behaviour")]
    [SerializeField] private Armor armor;
    private Transform shieldT;
    private int armor25;

    private Coroutine shieldRotateCoroutine;
    private void Start()
    {
        foreach (Transform t in GetComponentsInChildren<Transform>())
        {
            if(t.name == "barrier")
            {
                shieldT = t;
            }
        }
        // With 100 armor at Start, the shield drops at 25 or below.
        armor25 = armor.armor / 4;
        InteractionName = "Shield";
    }
    protected override void Update()
    {
        base.Update();

        if (armor.armor <= armor25)
        {
            gameObject.SetActive(false);
        }
        if(shieldRotateCoroutine == null && shieldT.gameObject.activeInHierarchy)
        {
            shieldRotateCoroutine = StartCoroutine(shieldRotate());
        }

        InteractionDescription = "Shield Health: " + armor.armor.ToString();
    }

    IEnumerator shieldRotate()
    {
        while(true)
        {
            yield return new WaitForSeconds(0.05f);
            // armor / 10 is integer division: 100 armor turns the barrier 10.5 degrees every 0.05
            // seconds.
            shieldT.Rotate(new Vector3(0, 0.5f + armor.armor / 10, 0), Space.Self);        
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        bullet b = null;
        try{ b = other.gameObject.GetComponent<bullet>();} catch { }

        if(b != null)
        {
            Destroy(other.gameObject);
            armor.armor -= b.damagePerShot;
        }
    }
}
