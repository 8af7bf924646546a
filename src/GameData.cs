/*
 * Holds one save's player, inventory and progress state as public serializable fields. The
 * constructor fills in defaults for a new game. calculateLevel derives a level from xp and
 * difficulty through GameManager.calculateLevel. The constructor does not create the three clip
 * arrays, so the ModifyGunList methods need them assigned first, as invSavable.saveData does.
 */
using UnityEngine;
using Unity.Mathematics;

[System.Serializable]
public class GameData
{
    public bool[] unlockedGuns;
    public int[] gunListLS;
    public int[] gunListMS;
    public int[] gunListHS;
    public float xp;
    public float highscore;
    public int lvl;
    public int count;
    public int hp;
    public int armor;
    public int stage;
    public KeyCode prevKey;
    public GameManager.difficulty diff;
    public Vector3 playerPosition;
    public Vector3 lastRespawnPos;
    /// <summary>
    /// Uses the Unity.Mathematics quaternion type, not UnityEngine.Quaternion.
    /// </summary>
    public quaternion playerRotation;
    public SerializableDictionary<GameManager.ammosort, int> storedAmmo;

    /// <summary>
    /// Sets the length of unlockedGuns in a new save, so indices 0 to 13 exist.
    /// </summary>
    private int gunlistSize = 14;

    //default values for a new save
    public GameData(float hs, GameManager.difficulty difficulty)
    {
        playerPosition = new Vector3(0, 5, 0);
        unlockedGuns = new bool[gunlistSize];
        storedAmmo = new SerializableDictionary<GameManager.ammosort, int>();
        prevKey = KeyCode.Alpha4;
        count = 0;
        xp = 0;
        lvl = 0;
        stage = 1;
        armor = 100;
        hp = 250;
        diff = difficulty;
        highscore = hs;

        //only the first gun starts unlocked
        for (int i = 0; i < gunlistSize; i++)
        {
            if (i == 0)
            {
                unlockedGuns[i] = true;
            }
            else
            {
                unlockedGuns[i] = false;
            }
        }
    }

    /// <summary>
    /// Turns a bool array into a comma separated string
    /// </summary>
    public string extractBool(bool[] array)
    {
        string result = "";
        foreach (bool value in array)
        {
            // Every value gets a trailing comma, so {true, false} gives "True,False,".
            result = result + value.ToString() + ",";
        }
        return result;
    }

    public void printData()
    {
        Debug.Log("\nPlayer Position: " + playerPosition.ToString()
            + "\nPlayer Rotation: " + playerRotation.ToString()
            + "\nUnlocked Guns: " + extractBool(unlockedGuns)
            + "\nPrevious Key: " + prevKey.ToString()
            + "\nCount: " + count.ToString()
            + "\nXP: " + xp.ToString()
            + "\nLevel: " + lvl.ToString()
            + "\nDifficulty: " + diff.ToString()
            + "\nStage: " + stage.ToString());
    }

    public int calculateLevel()
    {
        // Returns the computed level without writing it into lvl.
        return GameManager.calculateLevel(xp, diff);
    }

    public void ModifyGunListLight(int value, int position)
    {
        // position must lie inside the array, or the assignment throws; the same holds for the
        // medium and heavy versions.
        gunListLS[position] = value;
    }

    public void ModifyGunListMedium(int value, int position)
    {
        gunListMS[position] = value;
    }

    public void ModifyGunListHeavy(int value, int position)
    {
        gunListHS[position] = value;
    }
}
