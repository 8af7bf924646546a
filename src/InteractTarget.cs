/*
 * Base class for objects the player can interact with. Other code raises progress; once it reaches
 * interactionTime, Update resets it and fires Interaction(true), InteractionSingle and an
 * InteractionBroadcast message, and otherwise calls Interaction(false) each frame. Subclasses
 * override these hooks.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class InteractTarget : MonoBehaviour
{
    [Header("Interaction Target")]
    public bool isInteractable = true;

    public string InteractionName;
    [TextArea] public string InteractionDescription;

    /// <summary>
    /// Compared directly with progress, so it counts in whatever steps the caller adds; with the
    /// default 2, the interaction fires the frame progress reaches 2.
    /// </summary>
    public int interactionTime = 2;
    private int interactionProgress = 0;
    public int interactionDistance = 10;
    private bool isInteracting = false;

    public bool playerInteraction
    {
        get { return isInteracting ;}
        set { isInteracting = value; }
    }

    public int progress
    {
        get { return interactionProgress; }
        set { interactionProgress = value; }
    }

    [Header("Weapon Alt Text")]
    public bool changeText;
    public GunRef changeTextWeapon;
    [TextArea] public string InteractionDescriptionWeaponAlt;
    private string InteractionDescriptionTemp;

    public virtual void weaponaltText(GunRef gun)
    {
        // The description is saved while it is not the alt text and restored every call, so it is
        // unchanged unless the weapon matches.
        if (InteractionDescriptionTemp == null || InteractionDescription != InteractionDescriptionWeaponAlt) { InteractionDescriptionTemp = InteractionDescription; }
        if (changeText && changeTextWeapon == gun) { InteractionDescription = InteractionDescriptionWeaponAlt; return; }
        InteractionDescription = InteractionDescriptionTemp;
    }

    protected virtual void Update()
    {
        if(progress >= interactionTime) 
        {
            // isInteracting is cleared every frame on both paths, so it reads true only until the
            // next Update.
            isInteracting = false;
            progress = 0;
            Interaction(true);
            InteractionSingle();
            // BroadcastMessage reaches this object and its children; Level_Change_Script receives
            // it.
            BroadcastMessage("InteractionBroadcast", SendMessageOptions.DontRequireReceiver);
        }
        else 
        { 
            isInteracting = false;
            Interaction(false);
        }
    }

    protected virtual void Interaction(bool value)
    {

    }

    protected virtual void InteractionSingle()
    {

    }
}
