/*
 * Holds state and helpers shared through static members: the ground layer mask, key bindings
 * exposed as input properties, the level formula, pausing, and the enums other classes key on. The
 * mask is filled only when an instance's Start runs, and the two isGround overloads without a mask
 * parameter read it. pause switches every found canvas and the global time scale together. Bool
 * input properties read the bound key each call, while the _data properties hand out the KeyCode
 * itself.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Static, so every GameManager shares it; it holds the default empty mask until some
    /// instance's Start runs, and until then the mask-reading ground checks hit nothing.
    /// </summary>
    private static LayerMask groundMask;

    // Start is called before the first frame update
    void Start()
    {
        // Turns layer 7 into its name and back into a mask, so when layer 7 is named the result is
        // bit 7, value 128.
        groundMask = LayerMask.GetMask(LayerMask.LayerToName(7));
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// With 0 xp the square root is 0, so the result is 1 on every difficulty.
    /// </summary>
    public static int calculateLevel(float xp, difficulty diff)
    {
        // Difficulty, offset by one as in PlayerMovment.difficulty, multiplies the root; e.g. 4200
        // xp on hard (3): sqrt(4) is 2, times 3 is 6, plus 1 gives level 7. Reordering the enum
        // changes levels.
        return Mathf.RoundToInt(Mathf.Sqrt(xp / 1050f) * ((int)diff + 1) + 1f);
    }

    public static LayerMask GroundLayer
    {
        get { return groundMask; }
        // Replacing the mask changes what the first two isGround overloads test against.
        set { groundMask = value; }
    }

    //ground checks
    public bool isGround(GameObject player)
    {
        // Casts 1.1 units straight down from the transform's pivot, so a pivot more than 1.1 above
        // the surface reports false.
        return Physics.Raycast(player.transform.position, Vector3.down, 1.1f, groundMask);
    }

    public bool isGround(Vector3 player)
    {
        return Physics.Raycast(player, Vector3.down, 1.1f, groundMask);
    }

    public bool isGround(Vector3 player, LayerMask ground)
    {
        // Takes the mask as a parameter instead of reading the shared one, so it works before any
        // Start has run.
        return Physics.Raycast(player, Vector3.down, 1.1f, ground);
    }

    ///<summary>
    ///Shows the pause menu, hides other canvases and stops time
    ///</summary>
    public static void pause(bool value)
    {
        // Matches on the exact GameObject name, and every other canvas found gets the opposite
        // state, so unpausing enables them all whatever their state was before the pause.
        foreach (Canvas canvas in FindObjectsOfType<Canvas>())
        {
            if (canvas.name == "PauseMenu")
            {
                canvas.enabled = value;
            }
            else
            {
                canvas.enabled = !value;
            }
        }

        if (value)
        {
            // A time scale of 0 stops scaled time and physics steps, but Update still runs, so
            // input can still unpause.
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
    }

    private static bool isPressed(KeyCode key)
    {
        // Reports true on every frame the key is held.
        return Input.GetKey(key);
    }

    private static bool wasPressed(KeyCode key)
    {
        // Reports true only on the frame the key goes down.
        return Input.GetKeyDown(key);
    }

    //input checks
    public static bool Forward { get { return isPressed(forward); } }
    public static bool Backward { get { return isPressed(backward); } }
    public static bool Sprint { get { return isPressed(sprint); } }
    /// <summary>
    /// The only bool input that reads the press frame, so crouch fires once per press, not on each
    /// frame it is held.
    /// </summary>
    public static bool Crouch { get { return wasPressed(crouch); } }
    public static bool Left { get { return isPressed(left); } }
    public static bool Right { get { return isPressed(right); } }
    public static bool Jump { get { return isPressed(jump); } }
    /// <summary>
    /// The _data properties return the bound KeyCode so that callers can poll it themselves, as
    /// InvManager does with the slot keys.
    /// </summary>
    public static KeyCode Jump_data { get { return jump; } }
    public static bool Slot1 { get { return isPressed(slot1); } }
    public static bool Slot2 { get { return isPressed(slot2); } }
    public static bool Slot3 { get { return isPressed(slot3); } }
    public static bool Slot4 { get { return isPressed(slot4); } }
    public static bool Slot5 { get { return isPressed(slot5); } }
    public static bool Slot6 { get { return isPressed(slot6); } }
    public static bool Slot7 { get { return isPressed(slot7); } }
    public static bool Slot8 { get { return isPressed(slot8); } }
    public static bool Slot9 { get { return isPressed(slot9); } }
    public static bool Fire { get { return isPressed(fire); } }
    public static KeyCode Fire_data { get { return fire; } }
    public static bool AltFire { get { return isPressed(altFire); } }
    public static KeyCode AltFire_data { get { return altFire; } }
    public static bool Reload { get { return isPressed(reload); } }
    public static bool Drop { get { return isPressed(drop); } }
    public static bool FlashlightToggle { get { return isPressed(flashlighttoggle); } }
    /// <summary>
    /// Tilt has no bool form; callers get only the KeyCode.
    /// </summary>
    public static KeyCode TiltR { get { return tiltR; } }
    public static KeyCode TiltL { get { return tiltL; } }
    public static bool Interact { get { return isPressed(interact); } }
    public static KeyCode Interact_data { get { return interact; } }
    public static KeyCode Slot1_data { get { return slot1; } }
    public static KeyCode Slot2_data { get { return slot2; } }
    public static KeyCode Slot3_data { get { return slot3; } }
    public static KeyCode Slot4_data { get { return slot4; } }
    public static KeyCode Slot5_data { get { return slot5; } }
    public static KeyCode Slot6_data { get { return slot6; } }
    public static KeyCode Slot7_data { get { return slot7; } }
    public static KeyCode Slot8_data { get { return slot8; } }
    public static KeyCode Slot9_data { get { return slot9; } }

    //key bindings
    private static KeyCode forward = KeyCode.W;
    /// <summary>
    /// The bindings have no setters here, so rebinding means changing these initializers; slots 1
    /// to 9 sit on the number row.
    /// </summary>
    private static KeyCode backward = KeyCode.S;
    private static KeyCode left = KeyCode.A;
    private static KeyCode right = KeyCode.D;
    private static KeyCode jump = KeyCode.Space;
    private static KeyCode sprint = KeyCode.LeftShift;
    private static KeyCode crouch = KeyCode.LeftControl;
    private static KeyCode slot1 = KeyCode.Alpha1;
    private static KeyCode slot2 = KeyCode.Alpha2;
    private static KeyCode slot3 = KeyCode.Alpha3;
    private static KeyCode slot4 = KeyCode.Alpha4;
    private static KeyCode slot5 = KeyCode.Alpha5;
    private static KeyCode slot6 = KeyCode.Alpha6;
    private static KeyCode slot7 = KeyCode.Alpha7;
    private static KeyCode slot8 = KeyCode.Alpha8;
    private static KeyCode slot9 = KeyCode.Alpha9;
    private static KeyCode fire = KeyCode.Mouse0;
    private static KeyCode altFire = KeyCode.Mouse1;
    private static KeyCode reload = KeyCode.R;
    private static KeyCode drop = KeyCode.X;
    private static KeyCode interact = KeyCode.F;
    private static KeyCode tiltR = KeyCode.E;
    private static KeyCode tiltL = KeyCode.Q;
    private static KeyCode flashlighttoggle = KeyCode.C;

    /// <summary>
    /// Used as keys of the stored ammo dictionaries in GameData and invSavable.
    /// </summary>
    public enum ammosort
    {
        Ammo10mm,
        AmmoSlug,
        Ammo45acp,
        Ammo556,
        Ammo762,
        AmmoRocket,
        AmmoRevolvingCharge,
        AmmoLongShot,
        AmmoHeavyEnergy
    }

    /// <summary>
    /// The underlying values 0, 1 and 2 give calculateLevel multipliers of 1, 2 and 3.
    /// </summary>
    public enum difficulty
    {
        easy,
        medium,
        hard
    }

    public enum extenshionType
    {
        movment,
        attack,
        retreat
    }

    /// <summary>
    /// InvManager.sortGuns routes guns to lists by these values, and only these five exist.
    /// </summary>
    public enum gunsort
    {
        light,
        medium,
        heavy,
        grenade,
        melee
    }
}
