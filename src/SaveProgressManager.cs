/*
 * Keeps the game's progress in PlayerPrefs and copies it to and from a Google Play Games saved
 * game. Start seeds default settings and the cloud key list, and Update runs the current state
 * delegate, which Start sets to End; on the first scene, End creates any missing stage and score
 * keys once. SaveOnCould packs progress into a "key@value;" UTF-8 string and sets saveGame, while
 * loadFromCloud clears it. Both open the same saved game, and OnSavedGameOpened uses that flag to
 * either commit the bytes or read them back into PlayerPrefs through LoadMemory. Each step reports
 * its status in the cloudData_t text.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using System;
using UnityEngine.Purchasing;
using System.Text;

public class SaveProgressManager : MonoBehaviour
{    
    /// <summary>
    /// Shared handle used by End and SaveOnCould; here it is filled only by the Instance getter,
    /// not by Awake or Start.
    /// </summary>
    public static SaveProgressManager _instance = null;

    delegate void StateDelegate();
    /// <summary>
    /// Called by Update every frame; Start assigns End before the first Update runs.
    /// </summary>
    StateDelegate executeState;

    //UI dialog options of user answer;
    [HideInInspector]
    public int userResponse;
    /// <summary>
    /// Set after End writes its default keys, so the two key loops run once per lifetime of this
    /// object.
    /// </summary>
    bool checkedEnd;

    /// <summary>
    /// Payload built by SaveOnCould and held until OnSavedGameOpened commits it.
    /// </summary>
    byte[] bytes;
    /// <summary>
    /// Picks the branch in OnSavedGameOpened: true writes bytes, false reads them from the cloud.
    /// </summary>
    bool saveGame;
    string[] icloudDataKeys;
    int i;
    bool loadSavedData;
    void Awake()
    {
        // Keeps this object and its state alive across scene loads.
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {       
        // Any stored string that contains "unlocked" anywhere counts as unlocked.
        if (ExistKey("InappChapters") && LoadStr("InappChapters").Contains("unlocked"))
        {
            GameManager._instance.inapChapters = true;
        }

        //Check language, if not exist, game assign system language
        if (!ExistKey("Language"))
        {
            // Written only when the key is absent, so a stored language choice is not replaced
            // here.
            SaveString("Language", Application.systemLanguage.ToString(),false);
        }

        executeState = End;
        //Game keys to save on cloud

        icloudDataKeys = new string[]{"COINS",
                                    "Chapter:1Stage:3","Chapter:1Stage:2","Chapter:1Stage:4","Chapter:1Stage:5",
                                    "Chapter:1Stage:6","Chapter:1Stage:7","Chapter:1Stage:8","Chapter:1Stage:9","Chapter:1Stage:10",
                                    "Chapter:1Stage:11","Chapter:1Stage:12","Chapter:1Stage:13","Chapter:1Stage:14","Chapter:1Stage:15",
                                    "Chapter:2Stage:1","Chapter:2Stage:2","Chapter:2Stage:3","Chapter:2Stage:4","Chapter:2Stage:5",
                                    "Chapter:2Stage:6","Chapter:2Stage:7","Chapter:2Stage:8","Chapter:2Stage:9","Chapter:2Stage:10",
                                    "Chapter:2Stage:11","Chapter:2Stage:12","Chapter:2Stage:13","Chapter:2Stage:14","Chapter:2Stage:15",
                                    "Chapter:3Stage:1","Chapter:3Stage:2","Chapter:3Stage:3","Chapter:3Stage:4","Chapter:3Stage:5",
                                    "Chapter:3Stage:6","Chapter:3Stage:7","Chapter:3Stage:8","Chapter:3Stage:9","Chapter:3Stage:10",
                                    "Chapter:3Stage:11","Chapter:3Stage:12","Chapter:3Stage:13","Chapter:3Stage:14","Chapter:3Stage:15",
                                    "Chapter:4Stage:1","Chapter:4Stage:2","Chapter:4Stage:3","Chapter:4Stage:4","Chapter:4Stage:5",
                                    "Chapter:4Stage:6","Chapter:4Stage:7","Chapter:4Stage:8","Chapter:4Stage:9","Chapter:4Stage:10",
                                    "Chapter:4Stage:11","Chapter:4Stage:12","Chapter:4Stage:13","Chapter:4Stage:14","Chapter:4Stage:15",
                                    "CharacterPrice:Roxy","CharacterPrice:Ingrid","CharacterPrice:Alvin",
                                    "Price:RockoSpots","Price:RockoDetective","Price:RockoRocko-Bongo","Price:RockoDr.Love","Price:RockoBlue Special",
                                    "Price:RockoSpots","Price:CindyPettit","Price:CindyPink Splash","Price:CindyCindy-Li","Price:CindyCountry",
                                    "Price:CindyGothic","Price:ButchTought","Price:ButchFancy","Price:Butch#054154","Price:ButchEl Butcho",
                                    "Price:ButchBallet","Price:IngridSecurity Girl","Price:IngridOfficer","Price:IngridNilo Queen",
                                    "Price:IngridBabydoll","Price:IngridCrystal Blue","Price:AlvinSavage","Price:AlvinLove Beast",
                                    "Price:AlvinGenie","Price:AlvinMatador","Price:AlvinBlinky","Price:RoxyArlequin",
                                    "Price:Roxyroxy pie","Price:RoxyWaves","Price:RoxyKung Roxy"};

        //Check cloud option, if not exist, game assign on
        if (!ExistKey("iCloudSave"))
        {
            SaveInt("iCloudSave",1,false);
        }
        // The setting defaults to 1 (on) above, and any stored value other than 1 turns cloud
        // saving off.
        if (LoadInt("iCloudSave") == 1)
        {
            GameManager._instance.saveOnCloud = true;
        }
        else
        {
            GameManager._instance.saveOnCloud = false;
        }
    }


    private void End()
    {
        //Check if is not pooling for intern ads
        if (GameObject.Find("LogoCanvas") == null)
        {
            // Only the scene at build index 0 fills defaults and starts the menu animation.
            if (SceneManager.GetActiveScene().buildIndex == 0)
            {
                //Check if game is just starting to check all missed variables
                if (!checkedEnd)
                {
                    //Check if are their keyspass or score, if not assign 0;
                    for (int j = 1; j <= ScenesManager.mySM.ChapterScenes.Length; j++)
                    {
                        // For a chapter with 3 scenes, j = 1 writes Chapter:1Stage:1 = 0,
                        // Chapter:1Stage:2 = -1 and Chapter:1Stage:3 = -1; keys that already exist
                        // are left untouched.
                        for (int i = 1; i <= ScenesManager.mySM.ChapterScenes[j - 1].sceneList.Length; i++)
                        {
                            //Check if stage is pass
                            if (!_instance.ExistKey("Chapter:" + j + "Stage:" + i))
                            {
                                //If stage is the first of chapter, this is unlocked else -1.
                                if (i == 1)
                                {
                                    _instance.SaveInt("Chapter:" + j + "Stage:" + i, 0, false);
                                }
                                else
                                {
                                    _instance.SaveInt("Chapter:" + j + "Stage:" + i , -1, false);
                                }
                            }
                        }
                    }

                    for (int j = 1; j <= ScenesManager.mySM.ChapterScenes.Length; j++)
                    {
                        for (int i = 1; i <= ScenesManager.mySM.ChapterScenes[j - 1].sceneList.Length; i++)
                        {
                            //Check if stage has score
                            if (!_instance.ExistKey("Score:" + j + ":" + i))
                            {
                                // Score keys use the "Score:j:i" form, which differs from the
                                // stage key format.
                                _instance.SaveInt("Score:" + j + ":" + i, 0, false);
                            }
                        }
                    }

                    checkedEnd = true;
                }

                // This runs on every frame that meets the conditions, not only on the first pass,
                // and it needs a CanvasStartMenu object with an Animator.
                GameObject.Find("CanvasStartMenu").GetComponent<Animator>().enabled = true;
            }
        }
    }

    //Check instance
    public static SaveProgressManager Instance
    {
        get
        {
            if (_instance == null)
            {
                // Reuses a manager already in the scene before creating a new persistent one.
                _instance = FindObjectOfType(typeof(SaveProgressManager)) as SaveProgressManager;

                if (_instance == null)
                {
                    GameObject go = new GameObject(typeof(SaveProgressManager).ToString());
                    DontDestroyOnLoad(go);
                    _instance = go.AddComponent<SaveProgressManager>();
                }
            }

            return _instance;
        }
    }

    //Execute arround each logic, before render scene.
    void Update()
    {
        executeState();
    }

    //Return int player pref from key
    public int LoadInt(string playerPref)
    {
        // PlayerPrefs returns 0 for a missing key, so a zero here can mean either a stored 0 or no
        // key; ExistKey tells them apart.
        return PlayerPrefs.GetInt(playerPref);
    }

    //Return float from key
    public float LoadFlo(string playerPref)
    {
        return PlayerPrefs.GetFloat(playerPref);
    }

    //Return string from key
    public string LoadStr(string playerPref)
    {
        return PlayerPrefs.GetString(playerPref);
    }

    //Save int on player pref to use on play
    public void SaveInt(string playerPref, int value, bool saveInCould = false)
    {
        PlayerPrefs.SetInt(playerPref, value);
        // Each setter flushes PlayerPrefs to storage immediately rather than waiting for the
        // application to quit.
        PlayerPrefs.Save();
    }

    //Save float on player pref to use on play
    public void SaveFlo(string playerPref, float value, bool saveInCould)
    {
        PlayerPrefs.SetFloat(playerPref, value);
        PlayerPrefs.Save();
    }

    //Save string on player pref to use on play
    public void SaveString(string playerPref, string value, bool saveInCould)
    {
        PlayerPrefs.SetString(playerPref, value);
        PlayerPrefs.Save();
    }

    //Clear memory from game
    public void ClearMemory()
    {
        // Deleting everything also removes Language and iCloudSave, which Start only re-creates
        // the next time it runs.
        PlayerPrefs.DeleteAll();
    }

    //Delete an specific key from player pref
    public void DeleteKey(string playerpref)
    {
        PlayerPrefs.DeleteKey(playerpref);
    }

    //Check if specific key exist in player pref
    public bool ExistKey(string playerpref)
    {
        return PlayerPrefs.HasKey(playerpref);
    }

    //Save data on cloud
    public void SaveOnCould()
    {
            // Needs an object named cloudData_t with a Text component in the current scene.
            GameObject.Find("cloudData_t").GetComponent<Text>().text = "Saving";
            saveGame = true;
            string valuesToSave = string.Empty;
            string playerPref = string.Empty;
            // Chapters 1–4 and stages 1–15 are fixed here, independent of ScenesManager's counts;
            // a missing key is sent as 0 because LoadInt returns 0.
            for (int i = 1; i <= 4; i++)
            {
                for (int j = 1; j <= 15; j++)
                {
                    playerPref = "Chapter:" + i + "Stage:" + j;
                    // For example, a locked stage adds "Chapter:2Stage:5@-1;".
                    valuesToSave += playerPref + "@" + LoadInt(playerPref) + ";";
                }
            }
            string scorePref = string.Empty;
            for (int i = 1; i <= 4; i++)
            {
                for (int j = 1; j <= 15; j++)
                {
                    scorePref = "Score:" + i + ":" + j;
                    valuesToSave += scorePref + "@" + LoadInt(scorePref) + ";";
                }
            }
            
            // Indices 60 to 92 are the CharacterPrice and Price entries, ending at the array's
            // last element; only keys already present are sent.
            for (int i = 60; i <= 92; i++)
            { 
                if (ExistKey(icloudDataKeys[i]))
                {
                    valuesToSave += icloudDataKeys[i] + "@" + LoadInt(icloudDataKeys[i]) + ";";
                }
            }
            // These flags matter only by being present, so a fixed value is sent, and loading it
            // re-creates the key so ExistKey is true again.
            if (SaveProgressManager._instance.ExistKey("FailedCharA"))
            {
                valuesToSave += "FailedCharA@0" + ";";
            }
            if (SaveProgressManager._instance.ExistKey("FailedAllCharA"))
            {
                valuesToSave += "FailedAllCharA@0" + ";";
            }
            if (SaveProgressManager._instance.ExistKey("FailedSkinA"))
            {
                valuesToSave += "FailedSkinA@0" + ";";
            }
            if (SaveProgressManager._instance.ExistKey("FailedAllSkinA"))
            {
                valuesToSave += "FailedAllSkinA@0" + ";";
            }
            if (SaveProgressManager._instance.ExistKey("Gifted"))
            {
                valuesToSave += "Gifted@1" + ";";
            }
            // COINS comes last with no trailing ';', so the split in LoadMemory leaves no empty
            // final fragment for it.
            valuesToSave += "COINS@" + LoadInt("COINS");

            bytes = Encoding.UTF8.GetBytes(valuesToSave);
        loadSavedData = false;
        // saveGame is already true, so the open callback commits the bytes rather than reading.
        OpenSavedGame("com.eldedor.discoPartySaveGame");
    }

    private void ShowSelectUI()
    {
        uint maxNumToDisplay = 5;
        bool allowCreateNew = true;
        bool allowDelete = false;

        ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
        Debug.Log(savedGameClient.ToString());
        // Shows up to 5 saves, allows creating one, forbids deleting, and reports the result to
        // OnSavedGameSelected.
        savedGameClient.ShowSelectSavedGameUI("Select saved game",maxNumToDisplay,allowCreateNew,allowDelete,OnSavedGameSelected);
    }

    public void OnSavedGameSelected (SelectUIStatus status, ISavedGameMetadata game) {
        // On selection it reopens the save by its fixed name rather than using the chosen
        // metadata.
        if (status == SelectUIStatus.SavedGameSelected)
        {
            // handle selected game save
            OpenSavedGame ("com.eldedor.discoPartySaveGame");
        }
        else
        {
            // handle cancel or error
            GameObject.Find("cloudData_t").GetComponent<Text>().text = "Data not found";
        }
    }


    private void OpenSavedGame (string filename) {
        ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
        // Reads from the cache or the network; if versions conflict, the one with the longest
        // played time is kept.
        savedGameClient.OpenWithAutomaticConflictResolution(filename,DataSource.ReadCacheOrNetwork,ConflictResolutionStrategy.UseLongestPlaytime,OnSavedGameOpened);
    }

    //Load after open
    public void OnSavedGameOpened (SavedGameRequestStatus status, ISavedGameMetadata game) {
        if (status == SavedGameRequestStatus.Success)
        {
            // The flag must be set before opening, since this callback reads it only after the
            // open finishes.
            if (saveGame) 
            {
                // new TimeSpan(1000) is 1000 ticks, which is 0.1 milliseconds of played time on
                // every save.
                SaveGame (game, bytes, new TimeSpan(1000));
            }
            else
            {
                LoadGameData (game);
            }
        }
        else
        {
            // handle error
            GameObject.Find("cloudData_t").GetComponent<Text>().text = "Data not found";
        }
    }

    void SaveGame (ISavedGameMetadata game, byte[] savedData, TimeSpan totalPlaytime) {
        ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;

        SavedGameMetadataUpdate.Builder builder = new SavedGameMetadataUpdate.Builder();
        builder = builder
        .WithUpdatedPlayedTime(totalPlaytime)
        .WithUpdatedDescription("Saved game at " + DateTime.Now);
        SavedGameMetadataUpdate updatedMetadata = builder.Build();
        // Writes the bytes and metadata; OnSavedGameWritten reports the outcome.
        savedGameClient.CommitUpdate(game, updatedMetadata, savedData, OnSavedGameWritten);
    }

    //Call close, when save
    public void OnSavedGameWritten (SavedGameRequestStatus status, ISavedGameMetadata game) {
        if (status == SavedGameRequestStatus.Success)
        {
            GameObject.Find("cloudData_t").GetComponent<Text>().text = "Game saved";
        }
        else
        {
            // handle error
            GameObject.Find("cloudData_t").GetComponent<Text>().text = "Problem saving game";
        }
    }

    void LoadGameData (ISavedGameMetadata game) {
        ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
        // The bytes are delivered to OnSavedGameDataRead.
        savedGameClient.ReadBinaryData(game,OnSavedGameDataRead);
    }

    //Load data from cloud on memoty field
    public void OnSavedGameDataRead (SavedGameRequestStatus status, byte[] data) {
        if (status == SavedGameRequestStatus.Success)
        {
            // handle processing the byte array data
            LoadMemory(data);
        }
        else
        {
            GameObject.Find("cloudData_t").GetComponent<Text>().text = "Data not found";
        }
    }


    //Add it to playerpref
    void LoadMemory(byte[] gameData)
    {
        string condensed = Encoding.UTF8.GetString(gameData);
        // Entries are separated by ';' and each key from its value by '@'; the keys here contain
        // neither character.
        string[] parsedData = condensed.Split(';');

        for (int i = 0;i < parsedData.Length; i++) 
        {
            string[] keyValue = parsedData[i].Split('@');
            // Skips empty fragments, such as one left by a trailing ';'.
            if (keyValue.Length < 2)
            {
                continue;
            }
            // Every value is stored as an int; a value that is not an integer makes int.Parse
            // throw, leaving the keys before it already saved.
            SaveInt(keyValue [0], int.Parse(keyValue [1]),false);
        }
        Debug.Log("loaded");
        GameObject.Find("cloudData_t").GetComponent<Text>().text = "Data loaded";
    }

    public void loadFromCloud()
    {
        saveGame = false;
        GameObject.Find("cloudData_t").GetComponent<Text>().text = "Loading";
        // Opens the same named save as SaveOnCould, so a load reads back the last committed
        // payload.
        OpenSavedGame("com.eldedor.discoPartySaveGame");
    }
}
