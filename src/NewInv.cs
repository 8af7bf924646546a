/*
 * Runs the player's weapon inventory: four key-bound slots, each a GunRef array, from which one
 * weapon at a time is instantiated in the hand. Every frame manageGuns attaches and IK-rigs the
 * held item, shows its ammo text and applies scope or iron-sight changes, then invManage handles
 * slot keys and cycling, and ammoInvManager keeps a per-slot record of each gun's clip so it
 * survives switching. count and prevKey, shared by these methods, pick the current slot and the
 * index within it. reloadFunc moves rounds from the storedAmmo pool, keyed by ammo sort, into the
 * held gun's clip.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Unity.Mathematics;

public class NewInv : invSavable
{
    [Header("Gun Lists")]
    public GameObject cGun_go;
    public gunScript cGun_s;
    public weapon cGun_w;
    public Melee cGun_M;

    public GunRef cGun;

    [Header("IK Controlls")]
    [SerializeField] GameObject LarmIK;
    [SerializeField] GameObject RarmIK;
    [SerializeField] GameObject LarmIKGuide;    
    [SerializeField] GameObject RarmIKGuide;

    [Header("UI and player settings")]
    [SerializeField] TextMeshProUGUI textGO;
    [SerializeField] Image crosshair; 
    [SerializeField] GameObject hand;
    [SerializeField] Transform FirePoint;
    /// <summary>
    /// Crosshair size captured in Start and restored whenever alt fire is released.
    /// </summary>
    Vector2 defaultSize;
    /// <summary>
    /// Copied from the held gun each frame in manageGuns; reloadFunc uses this cached value in its
    /// arithmetic.
    /// </summary>
    int clip_max;
    private PlayerMovment pm;
    bool reload = false;

    /// <summary>
    /// Mirror of the storedAmmo entry for the held gun's ammo sort, refreshed each frame.
    /// </summary>
    public int stored_ammo = 100;
    float defaultSensitivity = 5f;

    // Start is called before the first frame update
    void Start()
    {
        pm = GetComponent<PlayerMovment>();
        // Read before any scope-in can lower it to 0.5, so it holds the value to restore.
        defaultSensitivity = pm.sensitivity;
        defaultSize = crosshair.rectTransform.sizeDelta;
        // The same slot pass that ends manageGuns, run once so a starting slot can be equipped
        // before the first Update.
        invManage(ref gunListL, GameManager.Slot1_data);
        invManage(ref gunListM, GameManager.Slot2_data);
        invManage(ref gunListH, GameManager.Slot3_data);
        invManage(ref gunListMelee, GameManager.Slot4_data);
        
        ammoInvManager(GameManager.Slot1_data,ref gunListLS,gunListL);
        ammoInvManager(GameManager.Slot2_data,ref gunListMS,gunListM);
        ammoInvManager(GameManager.Slot3_data,ref gunListHS,gunListH);
    }

    // Update is called once per frame
    void Update()
    {
        manageGuns();
    }

    private void manageGuns()
    {
        if (cGun_go!=null)
        {
            cGun_w = cGun_go.GetComponent<weapon>();
            //check if this item can be held
            if(unlockedList(FindGun(cGun)))
            {
                // Only an item that FindGun reports as unlocked is attached to the hand and IK
                // rig; a locked one is destroyed by the else branch.
                cGun_w.attach(hand,FirePoint);
                cGun_w.attachIK(LarmIK,RarmIK,LarmIKGuide,RarmIKGuide);
                cGun_w.armMovment();
                switch(cGun_w.getType)
                {
                    case weapon.weaponType.Gun:
                        cGun_s = (gunScript)cGun_w;
                        if (cGun_s.getGunType != gunScript.ShootType.NoAmmo)
                        {
                            try
                            {
                                // A missing ammo sort throws KeyNotFoundException; the catch then
                                // seeds that sort with 1 round, and the inner catch ignores a
                                // failing Add.
                                stored_ammo = storedAmmo[cGun_s.getammosort];
                            }
                            catch
                            {
                                try
                                {
                                    stored_ammo = 1;
                                    storedAmmo.Add(cGun_s.getammosort,stored_ammo);
                                }
                                catch{}
                            }
                        }
                        clip_max = cGun_s.clip_max;
                        //show ammo
                        try
                        {
                            // First choice shows clip and pool; if that throws, the pool alone; if
                            // even the pool lookup fails, a placeholder.
                            textGO.text = cGun_s.clip.ToString() + " / " + clip_max.ToString() + "\n" + storedAmmo[cGun_s.getammosort].ToString() + " / " + cGun_s.ammoType.ammoName;
                        }
                        catch
                        {
                            try
                            {
                                textGO.text = storedAmmo[cGun_s.getammosort].ToString() + " / " + cGun_s.ammoType.ammoName;
                            }
                            catch
                            {
                                textGO.text ="No Ammo / No Ammo";
                            }
                        }

                        if (GameManager.AltFire)
                        {
                            switch(cGun_s.mouse1Use)
                            {
                                // Scoping hides the crosshair, disables the child camera and drops
                                // look sensitivity to 0.5; the else branch below undoes all three
                                // once alt fire is released.
                                case gunScript.altFunction.ScopeIn:
                                    crosshair.rectTransform.sizeDelta = Vector2.zero;
                                    GetComponentInChildren<Camera>().enabled = false;
                                    GetComponentInChildren<PlayerMovment>().sensitivity = 0.5f;
                                    
                                    
                                    break;
                                case gunScript.altFunction.IronSighs:
                                    crosshair.rectTransform.sizeDelta = Vector2.zero;
                                    break;

                                default:
                                    break;
                            }

                            
                        }
                        else
                        {
                            // Each restore writes only when the value differs, so the steady state
                            // changes nothing.
                            if (crosshair.rectTransform.sizeDelta != defaultSize)
                            {
                                crosshair.rectTransform.sizeDelta = defaultSize;
                            }

                            if (!GetComponentInChildren<Camera>().enabled)
                            {
                                GetComponentInChildren<Camera>().enabled = true;
                            }

                            if(GetComponentInChildren<PlayerMovment>().sensitivity!=defaultSensitivity)
                            {
                                GetComponentInChildren<PlayerMovment>().sensitivity = defaultSensitivity;
                            }
                        }
                        
                        break;
                    case weapon.weaponType.Melee:
                        cGun_M = (Melee)cGun_w;
                        textGO.text = "Melee";
                        break;
                    default:
                        textGO.text = "No Data / No Data";
                        break;
                }
            }
            else
            {
                //else, clear the gun
                clearWaapon();
            }
        }
        else{
            textGO.text = "No Data / No Data";
        }   

        // Slot keys are polled after the display is drawn, so a switch shows up on the next
        // frame's text.
        invManage(ref gunListL, GameManager.Slot1_data);
        invManage(ref gunListM, GameManager.Slot2_data);
        invManage(ref gunListH, GameManager.Slot3_data);
        invManage(ref gunListMelee, GameManager.Slot4_data);
        
        ammoInvManager(GameManager.Slot1_data,ref gunListLS,gunListL);
        ammoInvManager(GameManager.Slot2_data,ref gunListMS,gunListM);
        ammoInvManager(GameManager.Slot3_data,ref gunListHS,gunListH);

    }

    
    public bool reloadbool{
        get{return reload;}
        set{reload = value;}
    }

    //do relaod
    public void reloadFunc()
    {
        // update stored ammo
        if(storedAmmo[cGun_s.getammosort]>0)
        {
            // Runs only with rounds in the pool, and sets reload so ammoInvManager keeps writing
            // the clip back until reloadbool clears it.
            reload = true;
            
            // Pool at least a full clip: top up to clip_max and take the difference, e.g. clip 3,
            // max 10, pool 50 gives clip 10 and pool 43.
            if(storedAmmo[cGun_s.getammosort]>=cGun_s.clip_max)
            {
                storedAmmo[cGun_s.getammosort] += cGun_s.clip - clip_max;
                cGun_s.clip = clip_max;
            }
            else if (cGun_s.clip == 0)
            {
                // Empty clip with a pool below clip_max: the whole pool moves in, e.g. pool 6
                // gives clip 6 and pool 0.
                int refill = storedAmmo[cGun_s.getammosort];
                storedAmmo[cGun_s.getammosort] += cGun_s.clip - refill;
                cGun_s.clip = refill;
            }
            else
            {
                // Partial clip and a small pool: move only what fits or what is left, e.g. clip 3,
                // max 10, pool 4 gives refill 4, clip 7, pool 0.
                int refill = math.min(storedAmmo[cGun_s.getammosort], clip_max - cGun_s.clip);
                storedAmmo[cGun_s.getammosort] -= refill;
                cGun_s.clip += refill;
            }
            
        }
    }
    
    /// <summary>
    /// Acts only for the slot last selected; ints holds one remembered clip per gun in that slot,
    /// indexed by count.
    /// </summary>
    void ammoInvManager(KeyCode slotKey,ref int[] ints,GunRef[] guns)
    {
        if(prevKey == slotKey)
        {
            #region failsafe
            // Keeps ints the same length as the slot's gun list so count indexes both.
            if(ints.Length != guns.Length)
            {
                try
                {
                    System.Array.Resize(ref ints, guns.Length);
                    Debug.Log("fixing array");
                }
                catch
                {

                }
            }
            #endregion
            
            // Any exception, such as no gun script being held, is swallowed and the record is left
            // as it was.
            try
            {
                if (cGun_s.getGunType != gunScript.ShootType.NoAmmo)
                {
                    // A newly instantiated gun carries its prefab's clip, so a smaller nonzero
                    // remembered value is pushed into it; skipped during reload so the refill is
                    // not undone.
                    if (ints[count]<cGun_s.clip & !reload & ints[count]!=0)
                    {
                        cGun_s.updateClip(ints[count]);
                    }
                    // The remembered clip is written back only on frames where the clip can
                    // change: fire, alt-fire used as fire, or reload, pressed or still in progress.
                    if (GameManager.Fire | (GameManager.AltFire & cGun_s.mouse1Use == gunScript.altFunction.AltFire) | GameManager.Reload | reload)
                    {
                        ints[count] = cGun_s.clip;
                    }
                }
                else
                {
                    ints[count] = -69420;
                }
                
            }
            catch
            {
                
            }
        
        }
        
    }

    /// <summary>
    /// Spawns Gref[count] at the origin, turns its renderers and lights on and parents it to the
    /// hand; manageGuns places it with attach on the next frame.
    /// </summary>
    void invpart(ref GunRef[] Gref)
    {
        cGun = Gref[count];
        //instantiate the item
        cGun_go = Instantiate(Gref[count].prefab,Vector3.zero,new Quaternion(0f,0f,0f,0f));
        invisObjects(true);
        cGun_go.transform.SetParent(hand.transform);
        try{
            cGun_w = cGun_go.gameObject.GetComponent<Melee>();
        }
        catch{
            cGun_w = cGun_go.gameObject.GetComponent<gunScript>();   
        }
    }

    /// <summary>
    /// Destroys the held object and nulls every cached reference to it.
    /// </summary>
    void clearWaapon()
    {
        Destroy(cGun_go);
        cGun_w = null;
        cGun_M = null;
        cGun_s = null;
        cGun_go = null;
        cGun = null;
    }
    
    /// <summary>
    /// Pressing the key of the slot already selected steps count to the next gun if one exists and
    /// is unlocked; any other press, including the first press of a different slot, resets count to
    /// 0. Example: a slot of three, count 1, same key, gun 2 unlocked gives count 2; the next press
    /// resets it to 0. Any exception, including an index past the end of Gref, is swallowed.
    /// </summary>
    void invManage(ref GunRef[] Gref,KeyCode key)
    {
        try
        {
            if(Input.GetKeyDown(key))

            {
                
                if(count<Gref.Length-1 && prevKey == key && unlockedList(FindGun(Gref[count+1])))
                {
                    count +=1;
                }
                else
                {
                    count = 0;
                }


                // Recorded before spawning so the checks below and ammoInvManager treat this slot
                // as current.
                prevKey = key;
                if (cGun_w!=null)
                {

                    clearWaapon();
                    invpart(ref Gref);

                }
                else
                {
                    invpart(ref Gref);
                }
                
            }

            // While the current entry is locked, count moves up one per frame; once past the end
            // the index throws and the catch ends the pass.
            if(prevKey == key && unlockedList(FindGun(Gref[count])) == false)
            {
                count++;
            }

            // Respawns the current entry whenever the selected slot has nothing in hand, such as
            // after clearWaapon.
            if(prevKey == key && cGun_go==null)
            {
                invpart(ref Gref);
            }
        }
        catch
        {
        }

    }

    /// <summary>
    /// Switches every child renderer and light of the held object on or off together.
    /// </summary>
    void invisObjects(bool mode)
    {
        foreach(Renderer rend in cGun_go.GetComponentsInChildren<Renderer>())
        {
            rend.enabled = mode;
        }
        
        try
        {
            foreach(Light light in cGun_go.GetComponentsInChildren<Light>())
            {
                light.enabled = mode;
            }
        }
        catch
        {

        }
    }

}
