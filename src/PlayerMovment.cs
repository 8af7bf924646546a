/*
 * Drives a first-person player body: mouse look, leaning, sprint and crouch, movement in
 * FixedUpdate, an aim-spread raycast used for interaction scanning, an XP bar, and saving and
 * loading its own state through IDataPersistence. Update reads the GameManager input flags, sets
 * speed and field of view, toggles the cursor lock and pause, and eases the head toward lean and
 * crouch targets, while FixedUpdate translates the body and applies jump impulses using that
 * speed. Leaning works through a helper transform, headRotate, whose rotation and position are
 * targets that headRot is lerped toward each frame.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

[RequireComponent(typeof(Rigidbody))]
public class PlayerMovment : MonoBehaviour, IDataPersistence
{
    private bool isGrounded;
    
    public bool surfaceWalk;
    public bool inwater;
    /// <summary>
    /// Walking speed saved in Start; lean release and the end of sprinting restore speed from it.
    /// </summary>
    private float speedTemp;
    private bool lockedMouse = true;

    [SerializeField]
    private LayerMask groundMask;
  private GameObject player;

    [SerializeField]
    private GameObject head;
    private Rigidbody rb;
    public Transform crouchPosition;
    public Transform headposition;
    public Transform headRot;
    private CapsuleCollider character;
    /// <summary>
    /// Helper created in Start whose rotation and world position serve only as lerp targets for
    /// headRot.
    /// </summary>
    Transform headRotate;
    private bool crouching;
    /// <summary>
    /// Lean flags, so each lean applies its rotation once and is undone once on release.
    /// </summary>
    private bool Lt;
    private bool Rt;
    

     

    [Header("Player Settings")]
    [SerializeField] private float speed = 5f;
    [Header("Player Settings")]
    [SerializeField] private float sprintSpeed = 5f;
    [Header("Player Settings")]
    [SerializeField] private float jumpHeight = 1.25f;

    [Header("Camera/Crouch Settings")]
    [Tooltip("Limits vertical camera rotation. Prevents the flipping that happens when rotation goes above 90.")]
    [Range(0.1f, 9f)] public float sensitivity = 5f;
    [Range(0f, 90f)] [SerializeField] private float yRotationLimit = 88f;
    float tiltAmmout = 15f;
    float moveAmmout = 1.25f;

    [Header("Scanner Settings")]
    [SerializeField] private progressbar scanProgressBar;
    [SerializeField] private textstuff text;
    private Vector3 respawnPos;

    //Difficulty
    GameManager.difficulty diff = GameManager.difficulty.medium;

    //camera stuff
    private Vector2 rotation = Vector2.zero;
    const string xAxis = "Mouse X"; //Strings in direct code generate garbage, storing and re-using them creates no garbage
    const string yAxis = "Mouse Y";

    public Transform GetHead
    {
        get{return head.transform;}
    }
    

    //xp stuff setup
    [Header("XP settings")]
    public progressbar xpBar;
    private float playerXP = 0f;
    private int playerL;
    private int stage;



    /// <summary>
    /// controlls tilding of the camera
    /// </summary>
    void roationControl()
    {
        // A lean press rotates the target 15 degrees about its forward axis, shifts it 1.25
        // sideways and cuts speed to a third, e.g. 5 to about 1.67; the press is ignored while
        // that lean is already on.
        if(Input.GetKeyDown(GameManager.TiltR) & !Rt)
        {
            headRotate.Rotate(Vector3.forward * -tiltAmmout, Space.Self);
            headRotate.position = new Vector3(moveAmmout,0,0);
            speed = speedTemp/3;
            Rt = true;
        }
        else if(Input.GetKeyDown(GameManager.TiltL) & !Lt)
        {
            headRotate.Rotate(Vector3.forward * tiltAmmout, Space.Self);
            headRotate.position = new Vector3(-moveAmmout,0,0);
            speed = speedTemp/3;
            Lt = true;
        }
        else
        {
            roationControlNull();
        }
        // headRot is looked up again if lost; otherwise it closes a deltaTime times 10 share of
        // the gap, e.g. about 0.17 of it per frame at 60 fps.
        if(headRot==null)
        {
            headRot = transform.GetChild(0).transform.GetChild(0).gameObject.transform;
        }
        else
        {
            headRot.SetLocalPositionAndRotation(Vector3.Lerp(headRot.localPosition,headRotate.position,Time.deltaTime*10f),Quaternion.Lerp(headRot.localRotation,headRotate.rotation,Time.deltaTime*10f));
        
        }
    }

    /// <summary>
    /// Undoes a lean only once its key is released, rotating back by the same 15 degrees and
    /// re-centering the target at the origin.
    /// </summary>
    void roationControlNull()
    {
        if(Lt & !Input.GetKey(GameManager.TiltL))
        {
            headRotate.Rotate(Vector3.forward * -tiltAmmout, Space.Self);
            headRotate.position = Vector3.zero;
            speed = speedTemp;
            Lt = false;
        }
        if(Rt & !Input.GetKey(GameManager.TiltR))
        {
            headRotate.Rotate(Vector3.forward * tiltAmmout, Space.Self);
            headRotate.position = Vector3.zero;
            speed = speedTemp;
            Rt = false;
        }
        if(headRot!=null)
        {
            //lerp back into normal position
            headRot.SetLocalPositionAndRotation(Vector3.Lerp(headRot.localPosition,headRotate.position,Time.deltaTime*10f),Quaternion.Lerp(headRot.localRotation,headRotate.rotation,Time.deltaTime*10f));
        }
        else
        {
            headRot = transform.GetChild(0).transform.GetChild(0).gameObject.transform;
        }
    }

    /// <summary>
    /// used for difficulty
    /// </summary>
    public int xp
    {
        get{return Mathf.RoundToInt(playerXP);}
    }

    public int stageLevel
    {
        get{return stage;}
        set{stage = value;}
    }

    /// <summary>
    /// Recomputed from playerXP and the difficulty on each read, unlike playerL, which only addXP
    /// and loadData refresh.
    /// </summary>
    public int playerLevel
    {
        get{return GameManager.calculateLevel(playerXP,diff);}
    }


    /// <summary>
    /// used to caulcuate player diffuculty, metric is: 1 higher = 2 higher in hp and damge respectfuly
    /// </summary>
    /// <returns>(int), defaults to 1</returns>
    public int difficulty
    {
        // The difficulty enum's underlying value plus one, so a value of 0 gives 1 and 2 gives 3.
        get{ return 1 + ((int)diff);}
    }

    void Start()
    {

        // The helper is parented to the player's parent, so the player needs a parent object for
        // Start to succeed.
        headRotate = new GameObject().transform;
        headRotate.name = "headRotate";
        headRotate.parent = transform.parent.gameObject.transform;
        character = gameObject.GetComponent<CapsuleCollider>();
        speedTemp = speed;
        // The first child of the first child is the node the lean is applied to.
        headRot = transform.GetChild(0).transform.GetChild(0).gameObject.transform;
        player = gameObject;
        rb = GetComponent<Rigidbody>();
        // Publishes the ground mask that the grounded raycast in Update reads back.
        GameManager.GroundLayer = groundMask;
        text = scanProgressBar.transform.parent.GetComponentInChildren<textstuff>();
        // Loads the scene whose build index is stage, replacing the current scene.
        SceneManager.LoadScene(stage);
    }

    //for difficulties
    public void addXP(int xp)
    {
        playerXP += xp;
        // playerL is refreshed here so the XP bar's maximum follows the new level.
        playerL = GameManager.calculateLevel(playerXP,diff);
    }

    void xpManager()
    {
        xpBar.current = Mathf.RoundToInt(playerXP);
        // Bar range is 0 to level times 100, e.g. level 3 gives 300.
        xpBar.max=playerL*100;
        xpBar.min=0;
    }

    public void SetRespawnPos(Vector3 pos)
    {
        respawnPos = pos;
    }

    public void die()
    {
        // Respawning also refills health and armor to their maximums.
        transform.position = respawnPos;
        GetComponent<Health>().health = GetComponent<Health>().maxHealth;
        GetComponent<Armor>().armor = GetComponent<Armor>().maxArmor;
    }

    public void loadData(GameData data)
    {
        stage = data.stage;
        transform.position = data.playerPosition;
        transform.rotation = data.playerRotation;
        // Seeds the mouse-look yaw from the loaded rotation, so camupdate continues from the saved
        // heading instead of snapping back to 0.
        rotation.x = transform.eulerAngles.y;
        respawnPos = data.lastRespawnPos;
        diff = data.diff;
        playerXP = data.xp;
        playerL = data.calculateLevel();
        GetComponent<Health>().health = data.hp;
        GetComponent<Armor>().armor = data.armor;
        
    }

    public void saveData(ref GameData data)
    {
        data.stage = stage;
        data.playerPosition = transform.position;
        data.playerRotation = transform.rotation;
        data.lastRespawnPos = respawnPos;
        data.diff = diff;
        data.xp = playerXP;
        // The level is recomputed from the fields just written.
        data.lvl = data.calculateLevel();
        data.hp = GetComponent<Health>().health;
        data.armor = GetComponent<Armor>().armor;
    }

    /// <summary>
    /// SmoothDamp velocity kept between frames.
    /// </summary>
    float currentfovV;

    void updateFovs(int fovN,float fov)
    {
        // Eases the child camera's field of view toward fovN with a 0.3 second smoothing time,
        // e.g. from 75 toward 90 when a sprint starts.
        Camera camera = GetComponentInChildren<Camera>();
        // Eased once a frame, so the shared velocity steps once.
        float eased = Mathf.SmoothDamp(fov,fovN,ref currentfovV,0.3f);
        //main
        if (camera.CompareTag("MainCamera"))
        {
            camera.fieldOfView = eased;
        }


        camera.GetComponentInChildren<Camera>().fieldOfView = eased;
    }

    // Update is called once per frame
    void Update()
    {
        //call this on per frame expense
        scan();
        xpManager();
        // Grounded when a 1.1 unit downward ray from the body's pivot hits the ground layer; the
        // water test uses a shorter 0.5 unit ray on the Water layer.
        isGrounded = Physics.Raycast(player.transform.position, Vector3.down,1.1f,GameManager.GroundLayer);
        
        inwater = Physics.Raycast(player.transform.position, Vector3.down,0.5f,LayerMask.GetMask("Water"));

        float currentfov = GetComponentInChildren<Camera>().fieldOfView;

        //sprinting
        if(GameManager.Sprint & GameManager.Forward & !crouching)
        {
            // Sprinting needs forward input and no crouch, and widens the view to 90; otherwise
            // speed returns to walking, or a third of it while leaning, and the view eases back to
            // 75.
            speed = sprintSpeed;
            updateFovs(90,currentfov);
        }
        else
        {
            speed = Lt | Rt ? speedTemp/3 : speedTemp;
            updateFovs(75,currentfov);
        }

        // Home puts the player at (0,10,0); End returns it to the respawn point.
        if(Input.GetKeyDown(KeyCode.Home)) transform.position = new Vector3(0,10,0);
        if(Input.GetKeyDown(KeyCode.End)) {transform.position = respawnPos;}
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            
            // Escape flips between locked-look play and a free, visible cursor that pauses through
            // GameManager.
            if(lockedMouse == true)
            {
                lockedMouse=false;
            }
            else
            {
                lockedMouse=true;
            }
        }

        if(lockedMouse == true)
        {
            camupdate();
            
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;
            GameManager.pause(false);
        }
        else
        {
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
            GameManager.pause(true);
        }

        // Leaning is skipped while sprinting, though a held lean is still released once its key is
        // up.
        if (!GameManager.Sprint)
        {
            roationControl();
        }
        else
        {
            roationControlNull();
        }
        

        // Crouch toggles on each Crouch signal; the collider halves to height 1 and its center
        // drops 0.5, keeping the bottom at -1 as with height 2 and center 0, while the head eases
        // toward crouchPosition.
        if(crouching)
        {
            head.transform.position = Vector3.Lerp(head.transform.position,crouchPosition.position,Time.deltaTime *10);
            if(GameManager.Crouch)
            {
                crouching = false;
                character.height = 2f;
                character.center = Vector3.zero;
            }
        }
        else
        {
            head.transform.position = Vector3.Lerp(head.transform.position,headposition.position,Time.deltaTime *10);
            if(GameManager.Crouch)
            {
                crouching = true;
                character.height = 1f;
                character.center = new Vector3(0,-.5f,0);
            }
        }

    }

    /// <summary>
    /// Moves the body by translating along its own local axes; inside FixedUpdate Time.deltaTime is
    /// the fixed timestep, so speed is in units per second.
    /// </summary>
    private void FixedUpdate() 
    {
        
        //Move player
        if(GameManager.Forward)
        {
            player.transform.Translate(Vector3.forward * speed * Time.deltaTime);
        }

        if(GameManager.Backward)
        {
            player.transform.Translate(Vector3.back * speed * Time.deltaTime);

        }

        if(GameManager.Left)
        {
            player.transform.Translate(Vector3.left * speed * Time.deltaTime);
        }


        if(GameManager.Right)
        {
            player.transform.Translate(Vector3.right * speed * Time.deltaTime);
           
        }

        //jump
        if(GameManager.Jump && isGrounded)
        {
            // An upward impulse scaled by jumpHeight, given while the last grounded test passed;
            // the value is a force, not a height.
            rb.AddForce(Vector3.up * jumpHeight, ForceMode.Impulse);
        }
    }

    

    private void camupdate() //Player and Camera rotation
    {
        

        // Yaw and pitch accumulate in degrees; pitch is clamped to plus or minus yRotationLimit,
        // 88 by default, so the view cannot flip past vertical.
        rotation.x += Input.GetAxis(xAxis) * sensitivity;
        rotation.y += Input.GetAxis(yAxis) * sensitivity;
        rotation.y = Mathf.Clamp(rotation.y, -yRotationLimit, yRotationLimit);
        var xQuat = Quaternion.AngleAxis(rotation.x, Vector3.up);
        var yQuat = Quaternion.AngleAxis(rotation.y, Vector3.left);

        // The body turns only by yaw; the head gets yaw then pitch about the left axis, so
        // positive mouse Y looks up.
        transform.rotation = Quaternion.Euler(0,rotation.x,0);
        head.transform.rotation = xQuat * yQuat;
    }

    public RaycastHit Rhit()
    {
        //dispersion
        RaycastHit hit;
        // Spreads the ray up to 3 degrees toward a random rotation from the body's yaw-only
        // facing, cast from the body's position with no range limit; a miss returns an empty
        // RaycastHit whose transform is null.
        Quaternion q = Quaternion.RotateTowards(transform.rotation, Random.rotation, Random.Range(0f, 3f));
        //return bullet z and x offset by 3 deg
        if(Physics.Raycast(transform.position, q * Vector3.forward, out hit, Mathf.Infinity))
        {
            return hit;
        }
        return new RaycastHit();
    }

    public void useScanProgressBar(bool enabled, int max, int value)
    {
        scanProgressBar.gameObject.SetActive(enabled);
        if(enabled)
        {
            //config scanner
            scanProgressBar.min = 0;
            scanProgressBar.max = max;
            scanProgressBar.current = value;
        }
    }
    private void scan()
    {
        //determainte of any gameobject is intractable
        InteractTarget interactTarget = null;
        RaycastHit hit = Rhit();
        try
        {
            
            // An empty hit from a miss makes this throw, and the catch leaves interactTarget null.
            interactTarget = hit.transform.GetComponent<InteractTarget>();
        }
        catch
        {
            
        }

        if(interactTarget != null)
        {
            //display it
            if(Vector3.Distance(interactTarget.transform.position,transform.position) <= interactTarget.interactionDistance)
            {
                // Reached only within the target's interactionDistance; the target is handed the
                // currently held GunRef.
                interactTarget.weaponaltText(GetComponent<NewInv>().cGun);
                if(interactTarget.isInteractable)
                {
                    // The bar runs from 0 to interactionTime, and each frame Interact is held adds
                    // 1 to progress, so progress counts frames.
                    useScanProgressBar(true, interactTarget.interactionTime, interactTarget.progress);
                    //check for button
                    //increment progress bar
                    if(GameManager.Interact == true)
                    {
                        interactTarget.playerInteraction = true;
                        interactTarget.progress += 1;
                    }
                    else
                    {
                        interactTarget.playerInteraction = true;
                    }
    
                    text.text = interactTarget.InteractionName + " (" + GameManager.Interact_data.ToString() + ")\n\n" + interactTarget.InteractionDescription;
                }
                else
                {
                    // A non-interactable target shows an empty bar and its name and description
                    // without the key hint.
                    useScanProgressBar(true,interactTarget.interactionTime,0);
                    text.text = interactTarget.InteractionName + "\n\n" + interactTarget.InteractionDescription;
                }
            }
        }
        else
        {
            // Nothing aimed at: hide the bar and clear the text.
            scanProgressBar.gameObject.SetActive(false);
            text.text = "";
        }
    }
}
