/*
 * Manages the player's held gun and the guns spread over number-key slots. Start first spawns
 * objects for any gun lists already filled in the inspector, then appends every gunList entry to
 * the list matching its sort, each with its own spawned object. Each frame, Update shows clip and
 * stored ammo, moves the hand between iron-sight and side positions, refills the clip from
 * stored_ammo, and checks slot keys 1 to 7. count and prevKey are shared by all slots: pressing
 * the same key again cycles its list, while a different key restarts at index 0. Touching a gun
 * picks it up only when the hand is empty.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Unity.Mathematics;

public class InvManager : MonoBehaviour
{
    [Header("Gun Stuff")]
    [SerializeField] public GunRef[] gunList;

    //store all guns of a type and their spawned objects
    [SerializeField] private GunRef[] gunListL;
    /// <summary>
    /// Each GO array runs parallel to its GunRef list, so entry i is the spawned object for GunRef
    /// i; sortBrain and intializeguns keep this.
    /// </summary>
    private GameObject[] gunListLGO;
    [SerializeField] private GunRef[] gunListM;
    private GameObject[] gunListMGO;
    private GunRef[] gunListH;
    private GameObject[] gunListHGO;
    /// <summary>
    /// No gunsort routes to gunListS or gunListU, so they stay null.
    /// </summary>
    private GunRef[] gunListS;
    private GameObject[] gunListSGO;
    private GunRef[] gunListG;
    private GameObject[] gunListGGO;
    private GunRef[] gunListU;
    private GameObject[] gunListUGO;
    private GunRef[] gunListMelee;
    private GameObject[] gunListMeleeGO;

    public gunScript gun_go;

    [SerializeField] private GameObject hand;
    [SerializeField] private Transform FirePoint;
    [SerializeField] private Transform ironSites;
    [SerializeField] private Transform side;
    [SerializeField] private TextMeshProUGUI textGO;
    [SerializeField] private Image crosshair;

    private Vector2 defaultSize;
    /// <summary>
    /// Copied from the held gun every frame before the display and refill use it.
    /// </summary>
    private int clip_max;

    //used to keep track of both iterator and previously pressed key
    private int count;
    /// <summary>
    /// Starts as KeyCode.None, so the first slot press always counts as a new key.
    /// </summary>
    private KeyCode prevKey;

    /// <summary>
    /// A single ammo pool for every gun, whatever its ammo type.
    /// </summary>
    public int stored_ammo = 100;

    // Start is called before the first frame update
    void Start()
    {
        // Captured before any aiming shrinks the crosshair, so it is the size restored when aiming
        // stops.
        defaultSize = crosshair.rectTransform.sizeDelta;
        // Must run before sortGuns: it recreates the GO arrays at the inspector lists' lengths, so
        // running it afterwards would drop the references to objects sortGuns had appended.
        intializeguns();
        sortGuns();
    }

    // Update is called once per frame
    void Update()
    {
        manageGuns();
    }

    //pick up a gun when touching it with an empty hand
    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "gun" && gun_go == null)
        {
            gun_go = collision.gameObject.GetComponent<gunScript>();
            // Disabling the gun's collider stops it colliding with the player once held.
            gun_go.gameObject.GetComponent<Collider>().enabled = false;
            gun_go.attach(hand, FirePoint);
            gun_go.transform.SetParent(hand.transform);
        }
    }

    //spawn the objects for every gun list
    private void intializeguns()
    {
        // Each list has its own try, so a null list (the unserialized H, S, G, U and melee lists
        // start null) throws on Length and skips only that list.
        try
        {
            gunListLGO = new GameObject[gunListL.Length];
            for (int i = 0; i < gunListL.Length; i++)
            {
                gunListLGO[i] = Instantiate(gunListL[i].prefab, Vector3.zero, new Quaternion(0, 0, 0, 0));
            }
        }
        catch
        {

        }
        try
        {
            gunListMGO = new GameObject[gunListM.Length];
            for (int i = 0; i < gunListM.Length; i++)
            {
                gunListMGO[i] = Instantiate(gunListM[i].prefab, Vector3.zero, new Quaternion(0, 0, 0, 0));
            }
        }
        catch
        {

        }
        try
        {
            gunListHGO = new GameObject[gunListH.Length];
            for (int i = 0; i < gunListH.Length; i++)
            {
                gunListHGO[i] = Instantiate(gunListH[i].prefab, Vector3.zero, new Quaternion(0, 0, 0, 0));
            }
        }
        catch
        {

        }
        try
        {
            gunListSGO = new GameObject[gunListS.Length];
            for (int i = 0; i < gunListS.Length; i++)
            {
                gunListSGO[i] = Instantiate(gunListS[i].prefab, Vector3.zero, new Quaternion(0, 0, 0, 0));
            }
        }
        catch
        {

        }
        try
        {
            gunListGGO = new GameObject[gunListG.Length];
            for (int i = 0; i < gunListG.Length; i++)
            {
                gunListGGO[i] = Instantiate(gunListG[i].prefab, Vector3.zero, new Quaternion(0, 0, 0, 0));
            }
        }
        catch
        {

        }
        try
        {
            gunListUGO = new GameObject[gunListU.Length];
            for (int i = 0; i < gunListU.Length; i++)
            {
                gunListUGO[i] = Instantiate(gunListU[i].prefab, Vector3.zero, new Quaternion(0, 0, 0, 0));
            }
        }
        catch
        {

        }
        try
        {
            gunListMeleeGO = new GameObject[gunListMelee.Length];
            for (int i = 0; i < gunListMelee.Length; i++)
            {
                gunListMeleeGO[i] = Instantiate(gunListMelee[i].prefab, Vector3.zero, new Quaternion(0, 0, 0, 0));
            }
        }
        catch
        {

        }
    }

    private void sortBrain(ref GunRef[] gunRefs, int index, ref GameObject[] gunRefsGO)
    {
        // Grows both arrays by one, treating a null list as length 0; Array.Resize on a null array
        // creates a new one. For example, a gunListL of length 2 becomes 3, and the new GunRef and
        // its spawned object both go in at index 2.
        System.Array.Resize(ref gunRefs, (gunRefs == null ? 0 : gunRefs.Length) + 1);
        System.Array.Resize(ref gunRefsGO, gunRefs.Length);
        gunRefs[gunRefs.Length - 1] = gunList[index];
        // Spawns a new instance even when an inspector list already held this gun.
        GameObject spawned = Instantiate(gunList[index].prefab, Vector3.zero, new Quaternion(0, 0, 0, 0));
        gunRefsGO[gunRefsGO.Length - 1] = spawned;
    }

    //sort guns into lists by type
    private void sortGuns()
    {
        // A sort without a matching branch is skipped.
        for (int i = 0; i < gunList.Length; i++)
        {
            if (gunList[i].sort == GameManager.gunsort.light)
            {
                sortBrain(ref gunListL, i, ref gunListLGO);
            }
            else if (gunList[i].sort == GameManager.gunsort.medium)
            {
                sortBrain(ref gunListM, i, ref gunListMGO);
            }
            else if (gunList[i].sort == GameManager.gunsort.heavy)
            {
                sortBrain(ref gunListH, i, ref gunListHGO);
            }
            else if (gunList[i].sort == GameManager.gunsort.grenade)
            {
                sortBrain(ref gunListG, i, ref gunListGGO);
            }
            else if (gunList[i].sort == GameManager.gunsort.melee)
            {
                sortBrain(ref gunListMelee, i, ref gunListMeleeGO);
            }
        }
    }

    private void manageGuns()
    {
        if (gun_go != null)
        {
            //ammo display
            clip_max = gun_go.clip_max;
            // Shows, for example, "12 / 30" and the stored count on a second line.
            textGO.text = gun_go.clip.ToString() + " / " + clip_max.ToString() + "\n" + stored_ammo.ToString();

            //aim down sights
            if (GameManager.AltFire && gun_go.mouse1Use == default)
            {
                hand.transform.position = ironSites.position;
                crosshair.rectTransform.sizeDelta = Vector2.zero;
            }
            else
            {
                hand.transform.position = side.position;
                crosshair.rectTransform.sizeDelta = defaultSize;
            }

            //reload
            if ((GameManager.Reload || gun_go.clip == 0) && stored_ammo != 0)
            {
                // Takes the missing rounds from storage, as many as it holds; e.g. clip 5 of 30 with
                // 100 stored leaves 75 stored and 30 in the clip, and with 10 stored, 0 and 15.
                int refill = math.min(stored_ammo, clip_max - gun_go.clip);
                stored_ammo -= refill;
                gun_go.clip += refill;
            }
        }
        else
        {
            textGO.text = "No Data / No Data \n" + stored_ammo.ToString();
        }

        // Slots are checked in order 1 to 7, so if two slot keys go down on the same frame, the
        // later slot's equip replaces the earlier one.
        invManage(gunListL, GameManager.Slot1_data, gunListLGO);
        invManage(gunListM, GameManager.Slot2_data, gunListMGO);
        invManage(gunListH, GameManager.Slot3_data, gunListHGO);
        // Pressing slot 4 or 6 stores and hides any held gun; invpart then throws on the null
        // array inside invManage's try, which leaves the hand empty and prevKey unchanged.
        invManage(gunListS, GameManager.Slot4_data, gunListSGO);
        invManage(gunListG, GameManager.Slot5_data, gunListGGO);
        invManage(gunListU, GameManager.Slot6_data, gunListUGO);
        invManage(gunListMelee, GameManager.Slot7_data, gunListMeleeGO);
    }

    //equip the current gun of a slot
    private void invpart(GameObject[] GrefGO)
    {
        // Uses count as the previous press of this slot left it; count is advanced or reset after
        // equipping.
        gun_go = GrefGO[count].GetComponent<gunScript>();
        // attach runs before reparenting, and invisObjects(true) shows the renderers and lights
        // that were hidden when the gun was put away.
        gun_go.attach(hand, FirePoint);
        invisObjects(true);
        gun_go.transform.SetParent(hand.transform);
    }

    //switch guns when a slot key is pressed
    private void invManage(GunRef[] Gref, KeyCode key, GameObject[] GrefGO)
    {
        try
        {
            // GetKeyDown fires once per press, so holding a slot key does not cycle guns every
            // frame.
            if (Input.GetKeyDown(key))
            {
                // Another slot starts from its first gun, so count fits its list.
                if (prevKey != key) { count = 0; }
                if (gun_go != null)
                {
                    // The held gun is stored and hidden rather than destroyed, and gun_go is
                    // cleared before the new gun is equipped.
                    gun_go.invStore();
                    invisObjects(false);
                    gun_go = null;
                    invpart(GrefGO);
                }
                else
                {
                    invpart(GrefGO);
                }

                //cycle through guns of the same slot
                if (count < Gref.Length - 1 && prevKey == key)
                {
                    count++;
                }
                else
                {
                    count = 0;
                }
                // Set only after the cycle check, which must compare against the previous key.
                prevKey = key;
            }
        }
        catch
        {

        }
    }

    //show or hide the held gun
    private void invisObjects(bool mode)
    {
        // Needs gun_go to be non-null; every child Renderer and Light gets the same state.
        foreach (Renderer rend in gun_go.gameObject.GetComponentsInChildren<Renderer>())
        {
            rend.enabled = mode;
        }
        try
        {
            foreach (Light light in gun_go.gameObject.GetComponentsInChildren<Light>())
            {
                light.enabled = mode;
            }
        }
        catch
        {

        }
    }

    public void addAmmo(int ammo)
    {
        // Adds to the single shared pool with no upper limit; the next refill draws from it
        // through the min in manageGuns.
        stored_ammo += ammo;
    }
}
