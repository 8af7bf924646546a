/*
 * Teleports the Player-tagged object to location when the interaction completes, and marks the
 * destination with a green sphere when selected.
 */
using UnityEngine;

public class Interactable_location : InteractTarget
{
    [SerializeField] private Transform location;

    private GameObject player;
    private void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
    }

    protected override void InteractionSingle()
    {
        player.transform.position = location.position;
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.green;
        Gizmos.DrawSphere(location.position, 0.25f);
    }
}
