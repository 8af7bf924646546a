/*
 * Shares a patrol route with every enemy and can turn them all hostile. At Start and then every
 * frame it copies targets into each patrol_extenshion found above any Health in the scene, so
 * enemies spawned later get the route too. When the interaction completes it calls TurnHostile on
 * each one's getMaster and turns interaction off.
 */
using UnityEngine;

public class EnemyPatrolCommand_interactable : InteractTarget
{
    [Header("Patrol Command")]
    public Transform[] targets;

    private void Start()
    {
        Health[] healths = FindObjectsOfType<Health>();
        foreach (Health h in healths)
        {
            patrol_extenshion target = h.GetComponentInParent<patrol_extenshion>();
            if(target != null) 
            {
                asignPatrol(target);
            }
        }
    }

    protected override void Update()
    {
        base.Update();
        Health[] healths = FindObjectsOfType<Health>();
        for (int i = 0; i < healths.Length; i++)
        {
            try
            {
                // A Health with no patrol_extenshion above it gives null, and asignPatrol's own
                // catch absorbs the resulting exception.
                asignPatrol(healths[i].GetComponentInParent<patrol_extenshion>());
            }
            catch { }
        }
    }

    protected override void Interaction(bool value)
    {
        if (value)
        {
            Health[] healths = FindObjectsOfType<Health>();
            for (int i = 0; i < healths.Length; i++)
            {
                try
                {
                    patrol_extenshion target = healths[i].GetComponentInParent<patrol_extenshion>();
                    if (target != null)
                    {
                        target.getMaster.TurnHostile();
                    }
                }
                catch { }
            }
            isInteractable = false;
        }
    }

    private void asignPatrol(patrol_extenshion target)
    {
        try
        {
            // Each enemy gets its own array, though the Transforms inside are shared.
            target.targets = new Transform[targets.Length];
            for (int i = 0; i < targets.Length; i++)
            {
                target.targets[i] = targets[i];
            }
        } catch { }
    }
}
