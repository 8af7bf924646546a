using UnityEngine;

/// <summary>
/// Inventory state that round-trips through GameData via loadData and saveData.
/// </summary>
public class invSavable : MonoBehaviour, IDataPersistence
{
    //////////////////////////////////////////////
    // Standard Inventory Data //
    //////////////////////////////////////////////


    [Header("Unlocked Guns")]
    public GunRef[] gunList = null; //list all guns in the game

    //store gun list in bool array
    [SerializeField] protected bool[] unlockedGuns = null; //list all guns in the game


    //////////////////////////////////////////////
    // Guns in the inventory data //
    //////////////////////////////////////////////

    [Header("Clips")]
    [SerializeField] protected int[] gunListLS;
    [SerializeField] protected int[] gunListMS;
    [SerializeField] protected int[] gunListHS;
    [SerializeField] protected int[] gunListGS;

    //store all guns of a type
    [Header("Gun Lists")]
    [SerializeField] public GunRef[] gunListL = null;
    [SerializeField] protected GunRef[] gunListM = null;
    [SerializeField] protected GunRef[] gunListH = null;
    [SerializeField] protected GunRef[] gunListMelee = null;

    public SerializableDictionary<GameManager.ammosort, int> getStoredAmmo {
        get {
            // Returns the live dictionary, so changes made through it alter this inventory.
            return storedAmmo;
        }
    }



    [Header("Ammo Saves")]
    [SerializeField] protected SerializableDictionary<GameManager.ammosort, int> storedAmmo = null;

    public void addAmmo(GameManager.ammosort type, int ammount)
    {
        try
        {
            // When += fails, e.g. for a type not stored yet, the type is added with ammount as its
            // count.
            storedAmmo[type] += ammount;
        }
        catch (System.Exception)
        {
            storedAmmo.Add(type, ammount);
        }

    }

    [Header("Gun Inv Data")]
    //used to keep track of both iterator and previously pressed key
    [SerializeField] protected int count;
    [SerializeField] protected KeyCode prevKey;

    /// <summary>
    /// Finds gun in gunList returns reference index
    /// </summary>
    /// <param name="gun">GunRef to find</param>
    /// <returns>integer representing GunRef reference in array</returns>
    public int FindGun(GunRef gun)
    {
        // Returns -1 when the gun is absent. Pass only found indices to the unlock methods.
        return System.Array.IndexOf(gunList, gun);
    }

    /// <summary>
    /// Used to check which guns have been unlocked
    /// </summary>
    /// <param name="val">val will be index value</param>
    public bool unlockedList(int val)
    {
        return unlockedGuns[val];
    }

    /// <summary>
    /// used to unlock guns during play
    /// </summary>
    /// <param name="val">val is a index value</param>
    public void unlockGun(int val)
    {
        unlockedGuns[val] = true;
    }

    /// <summary>
    /// used to lock guns during play
    /// </summary>
    /// <param name="val">val is a index value</param>
    public void lockGun(int val)
    {
        unlockedGuns[val] = false;
    }

   ///<summary>
   ///Loads the saved inventory data
   ///</summary>
   public void loadData(GameData data)
    {
        //calls changes if data exists
        try
        {
            // The save's arrays are taken by reference, so this inventory and data share them
            // until either one is reassigned.
            unlockedGuns = data.unlockedGuns;
            count = data.count;
            prevKey = data.prevKey;
            gunListLS = new int[gunListL.Length];
            gunListMS = new int[gunListM.Length];
            gunListHS = new int[gunListH.Length];
            gunListLS = data.gunListLS;
            gunListMS = data.gunListMS;
            gunListHS = data.gunListHS;

            try
            {
                storedAmmo = data.storedAmmo;
            }
            catch (System.Exception)
            {
                storedAmmo = new SerializableDictionary<GameManager.ammosort, int>();
                Debug.LogWarning("No ammo data found, initializing data to defaults");
            }
        }
        //Calls changes if save data does not exist
        catch (System.Exception)
        {
            // Any failure above falls back to defaults. Fields assigned before the failure keep
            // their loaded values.
            Debug.LogWarning("No save data found, initializing data to defaults");
            newSaveData(ref data);
        }


    }

    /// <summary>
    /// Saves guns currently in inventory to save data
    /// </summary>
    /// <param name="data">save file</param>
    public void saveData(ref GameData data)
    {
        //changes data each level transition.
        data.unlockedGuns = unlockedGuns;
        // Like unlockedGuns, these are handed over by reference, so later changes to the arrays
        // show up in data without another save.
        data.gunListLS = gunListLS;
        data.gunListMS = gunListMS;
        data.gunListHS = gunListHS;
        data.storedAmmo = storedAmmo;
        data.count = count;
        data.prevKey = prevKey;
    }

    /// <summary>
    /// Resets only this component. All guns start locked here, unlike the GameData constructor,
    /// which unlocks the first.
    /// </summary>
    public void newSaveData()
    {
        prevKey = KeyCode.Alpha4;
        count = 0;
        unlockedGuns = new bool[gunList.Length];

        // Each list has its own try, so a failure leaves the other lists' clips set.
        try
        {
            gunListLS = new int[gunListL.Length];
            for (int i = 0; i < gunListL.Length; i++)
            {
                // The cast needs each entry's gun to be a gunScript. The first entry that is not
                // ends filling this list and leaves the rest at 0.
                gunScript gs = (gunScript)gunListL[i].gun;
                gunListLS[i] = gs.clip;
            }
        }
        catch (System.Exception)
        {

        }
        try
        {
            gunListMS = new int[gunListM.Length];
            for (int i = 0; i < gunListM.Length; i++)
            {
                gunScript gs = (gunScript)gunListM[i].gun;
                gunListMS[i] = gs.clip;
            }
        }
        catch (System.Exception)
        {

        }
        try
        {
            gunListHS = new int[gunListH.Length];
            for (int i = 0; i < gunListH.Length; i++)
            {
                gunScript gs = (gunScript)gunListH[i].gun;
                gunListHS[i] = gs.clip;
            }
        }
        catch (System.Exception)
        {

        }
    }

    /// <summary>
    /// Writes default clips into data, but resets this component's unlocks, prevKey and count.
    /// Returns the same data object.
    /// </summary>
    public GameData newSaveData(ref GameData data)
    {
        // Logs the incoming values before any of them are overwritten.
        data.printData();
        prevKey = KeyCode.Alpha4;
        count = 0;
        unlockedGuns = new bool[gunList.Length];

        try
        {
            data.gunListLS = new int[gunListL.Length];
            for (int i = 0; i < gunListL.Length; i++)
            {
                gunScript gs = (gunScript)gunListL[i].gun;
                data.gunListLS[i] = gs.clip;
            }
        }
        catch (System.Exception)
        {

        }
        try
        {
            data.gunListMS = new int[gunListM.Length];
            for (int i = 0; i < gunListM.Length; i++)
            {
                gunScript gs = (gunScript)gunListM[i].gun;
                data.gunListMS[i] = gs.clip;
            }
        }
        catch (System.Exception)
        {

        }
        try
        {
            data.gunListHS = new int[gunListH.Length];
            for (int i = 0; i < gunListH.Length; i++)
            {
                gunScript gs = (gunScript)gunListH[i].gun;
                data.gunListHS[i] = gs.clip;
            }
        }
        catch (System.Exception)
        {

        }

        return data;
    }
}
