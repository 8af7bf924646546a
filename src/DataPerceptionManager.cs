/*
 * Keeps one GameData in memory and moves it between disk, through FileDataHandler, and every scene
 * object implementing IDataPersistence. Start builds the object list and the handler, then
 * LoadGame reads the file, or starts an easy game if nothing comes back, and pushes the data into
 * each object. SaveGame runs the other way: each object writes into the shared GameData by
 * reference, then the whole record is written out, and quitting the application calls it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DataPerceptionManager : MonoBehaviour
{
    [Header("File Storage Config")]
    [SerializeField] private string fileName = "";
    [SerializeField]private bool useEncryption;
    private GameData gameData;
    private List<IDataPersistence> dataPersistenceObjects;
    private FileDataHandler dataHandler;
    public static DataPerceptionManager instance { get; private set; } 
    public float highscore;

    #region Basic Setup



    private void Awake() 
    {
        if(instance != null)
        {
            Debug.LogWarning("More than one Data Perception Manager in scene!");
        }
        // The latest manager to run Awake replaces any earlier one after the warning, so the
        // static accessor points at the last one created.
        instance = this;
    }

    void Start()
    {
        dataPersistenceObjects = findAllIDataPersistenceObjects();
        // Built in Start rather than Awake, so LoadGame and the read helpers need Start to have
        // run first; the file lives under Application.persistentDataPath.
        dataHandler = new FileDataHandler(Application.persistentDataPath,fileName,useEncryption);
        LoadGame();
    }


    public void NewGame(GameManager.difficulty diff)
    {
        // An existing GameData carries the highscore field into the new game; without one the new
        // game starts from a highscore of 0.
        if(gameData!=null)
        {
            gameData = dataHandler.New(new GameData(highscore,diff));
        }
        else
        {
            gameData = dataHandler.New(new GameData(0f,diff));
        }
    }

    public void LoadGame()
    {
        gameData = dataHandler.Load();

        if(gameData == null)
        {
            Debug.Log("No game data found, initializing data to defaults");
            // gameData is still null here, so this default game gets a highscore of 0.
            NewGame(GameManager.difficulty.easy);
        }
        gameData.printData();

        // The list is rebuilt on every load, so objects created since Start also receive the data.
        if(dataPersistenceObjects==null)
        {
            dataPersistenceObjects = findAllIDataPersistenceObjects();
        }
        else
        {
            //clear the object and refined them.
            dataPersistenceObjects.Clear();
            dataPersistenceObjects = findAllIDataPersistenceObjects();
        }
        
        foreach(IDataPersistence d in dataPersistenceObjects)
        {
            d.loadData(gameData);
        }
    }

    /// <summary>
    /// These three helpers read the file again on each call instead of using the cached gameData,
    /// so they reflect the last save, not unsaved changes.
    /// </summary>
    public int level()
    {
        return dataHandler.Load().stage;
    }

    public float score_load()
    {
        return dataHandler.Load().xp;
    }

    public float highscore_load()
    {
        return dataHandler.Load().highscore;
    }

    /// <summary>
    /// Writes the cached data straight to disk without asking the objects to saveData first.
    /// </summary>
    public void highscore_save(float value)
    {
        gameData.highscore = value;
        dataHandler.Save(gameData);
    }


    public void SaveGame()
    {
        // Every object gets the same GameData by reference, so a later entry in the list
        // overwrites any shared field an earlier one set.
        for(int i = 0; i < dataPersistenceObjects.Count; i++)
        {
            dataPersistenceObjects[i].saveData(ref gameData);
        }

        dataHandler.Save(gameData);
    }

    #endregion
    #region quitsave and danger zone
    
    private void OnApplicationQuit() 
    {
        SaveGame();
    }
    #endregion

    /// <summary>
    /// FindObjectsOfType returns only active objects, so inactive ones are neither loaded nor
    /// saved.
    /// </summary>
    private List<IDataPersistence> findAllIDataPersistenceObjects()
    {
        List<IDataPersistence> found = new List<IDataPersistence>();
        var pickups = FindObjectsOfType<Pickup>().OfType<IDataPersistence>();

        foreach(IDataPersistence monobehavier in FindObjectsOfType<MonoBehaviour>().OfType<IDataPersistence>())
        {
            found.Add(monobehavier);
        }
        foreach (IDataPersistence dataPersistenceObject in pickups)
        {
            // Pickups are MonoBehaviours too, so each is added once.
            if (!found.Contains(dataPersistenceObject)) { found.Add(dataPersistenceObject); }
        }
        return found;
    }
}
