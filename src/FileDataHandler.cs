/*
 * Reads and writes one GameData object as JSON at dataDirPath/dataFileName, optionally passing the
 * text through a character XOR both ways. New and Save write it the same way, and New also hands
 * its argument back. Load reads the file back or returns null. All errors are caught and logged
 * rather than thrown, so callers have to check Load's result for null.
 */
using System;
using System.IO;
using UnityEngine;

public class FileDataHandler {
    private bool useEncryption = false;
    private string dataDirPath = "";
    private string dataFileName = "";

    readonly string encryptionPassword = "REPLACE_WITH_ENCRYPTION_KEY";

    public FileDataHandler(string dataDirPath, string dataFileName, bool useEncryption) {
        this.dataDirPath = dataDirPath;
        this.dataFileName = dataFileName;
        this.useEncryption = useEncryption;
    }
    public GameData New(GameData gameData) {
        string fullPath = Path.Combine(dataDirPath, dataFileName);
        try {
            // Creates any missing folders in the path first; FileMode.Create then overwrites an
            // existing file from its start.
            Directory.CreateDirectory(Path.GetDirectoryName(fullPath));
            string dataToStore = JsonUtility.ToJson(gameData, true);
            if (useEncryption) {
                dataToStore = EncryptDecrypt(dataToStore);
            }
            using (FileStream stream = new FileStream(fullPath, FileMode.Create)) {
                using (StreamWriter writer = new StreamWriter(stream)) {
                    writer.Write(dataToStore);
                }
            }
        } catch (Exception e) {
            Debug.LogError("Error saving game data to " + fullPath + "\n" + e);
        }
        return gameData;
    }
    public GameData Load() {
        GameData loadedData = null;
        string fullPath = Path.Combine(dataDirPath, dataFileName);
        if (File.Exists(fullPath)) {
            try {
                string fileContent = "";
                using (FileStream stream = new FileStream(fullPath, FileMode.Open)) {
                    using (StreamReader reader = new StreamReader(stream)) {
                        fileContent = reader.ReadToEnd();
                    }
                }
                if (useEncryption) {
                    fileContent = EncryptDecrypt(fileContent);
                }
                // A file that is missing, unreadable or not valid JSON leaves loadedData null.
                loadedData = JsonUtility.FromJson<GameData>(fileContent);
            } catch (Exception e) {
                Debug.LogError("Error occured when trying to load data from file: " + fullPath + "\n" + e);
            }
        } else {
            Debug.Log("No game data found, initializing data to defaults");
        }
        return loadedData;
    }
    public void Save(GameData gameData) {
        string fullPath = Path.Combine(dataDirPath, dataFileName);
        try {
            Directory.CreateDirectory(Path.GetDirectoryName(fullPath));
            string dataToStore = JsonUtility.ToJson(gameData, true);
            if (useEncryption) {
                dataToStore = EncryptDecrypt(dataToStore);
            }
            using (FileStream stream = new FileStream(fullPath, FileMode.Create)) {
                using (StreamWriter writer = new StreamWriter(stream)) {
                    writer.Write(dataToStore);
                }
            }
        } catch (Exception e) {
            Debug.LogError("Error saving game data to " + fullPath + "\n" + e);
        }
    }

    /// <summary>
    /// XORs each character with the key character at the same index modulo the key length; for
    /// example, character 7 with a key of length 5 uses key character 2. Applying it twice restores
    /// the text, so this one method encodes on save and decodes on load.
    /// </summary>
    private string EncryptDecrypt(string data) {
        string modifiedData = "";
        for (int i = 0; i < data.Length; i++) {
            modifiedData += (char)(data[i] ^ encryptionPassword[i % encryptionPassword.Length]);
        }
        return modifiedData;
    }
}
