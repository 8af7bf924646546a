/*
 * Changes this interactable once a target object goes inactive: after the base Update it swaps in
 * the new description and, with ChangeName, the new name. With lockInteraction, interaction stays
 * off while the target is active and turns on once it is not.
 */
using UnityEngine;

public class Interactable_ChangeOnGameobjectUnactive : InteractTarget
{
    [Header("OnGameobjectDeactive Target")]
    [SerializeField] private GameObject target;

    [Header("OnGameobjectDeactive Interaction")]
    public string InteractionNameNew;
    public bool ChangeName;
    [TextArea]
    public string InteractionDescriptionNew;
    [Header("OnGameobjectDeactive Interaction")]
    public bool lockInteraction;

    private void Start()
    {
        
    }

    protected override void Update()
    {
        base.Update();

        // A missing target throws and is caught, leaving the text unchanged.
        try
        {
            if (!target.activeSelf)
            {
                if(ChangeName) { InteractionName = InteractionNameNew; }
                InteractionDescription = InteractionDescriptionNew;
                if (lockInteraction) { isInteractable = true; }
            } else if (lockInteraction) { isInteractable = false; }
        } catch { }
    }
}
