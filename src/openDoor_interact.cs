using UnityEngine;

[RequireComponent(typeof(door))]
public class openDoor_interact : InteractTarget
{

    private door door;

    // Start is called before the first frame update
    void Start()
    {
        //sets starting variables
        InteractionName = "Open Door";
        InteractionDescription = "Open the door";
        door = GetComponent<door>();
    }

    protected override void Update()
    {
        base.Update();

        //Changes Door text based on open/close
        if(interaction.get())
        {
            InteractionName = "Close Door";
            InteractionDescription = "Close the door";
        }
        else{
            InteractionName = "Open Door";
            InteractionDescription = "Open the door";
        }
    }

    /// <summary>
    /// Starts closed. door.mode receives this object itself, not a copy of its value.
    /// </summary>
    protected toggle interaction = new(false);

    ///<summary>
    ///Opens/closes door
    ///</summary>
    protected override void InteractionSingle()
    {
        //toggles open/close and calls door script
        interaction.toggleValue();
        // Flip before the call so the door gets the new state; Update then relabels the prompt
        // from it every frame.
        door.mode(interaction);

    }

}
