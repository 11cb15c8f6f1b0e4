/*
 * Keeps one manager alive across scene loads that holds the player's life, damage and story flags,
 * and saves the scene to a JSON file. The first instance seeds the flags, sets full life, builds
 * the save path, loads the file if there is one, and listens for NextLevel. When a later scene
 * brings its own copy, that copy hands its scene references to the survivor and destroys itself.
 * Save and Load both first collect the tagged children under the three parent transforms. They
 * pair saved entries with those objects by list position. Every life change raises
 * PlayerLivesValue.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Linq;
using System.IO;
using UnityEngine.Splines;

public class MainManager : MonoBehaviour
{
    /// <summary>
    /// Cached by the Instance getter; a later Awake checks it to detect a duplicate.
    /// </summary>
    private static MainManager _instance;
    [Header("Serialize Parent Objects")]
    [SerializeField] public Transform EnemyParent;
    [SerializeField] public Transform BlockParent;
    [SerializeField] public Transform HealthParent;
    [SerializeField] private GameObject Player;
    [SerializeField] private GameObject MainCamera;
    [Header("Persistent Data")]
    public float PlayerLiveMax = 100f;
    public float PlayerLive;
    public float PlayerDamage = 10f;
    public float HammerDamage = 50f;
    private List<GameObject> EnemyesForSave = new List<GameObject>();
    private List<GameObject> BlockForSave = new List<GameObject>();
    private List<GameObject> HealthForSave = new List<GameObject>();
    public Dictionary<string, bool> GameEvents = new Dictionary<string, bool>();
    public Dictionary<string, string> Dialogs = new Dictionary<string, string>();
    public string saveDataPath;
    public static MainManager Instance
    {
        // Looks the manager up lazily. If none is in the scene, it logs a message and returns
        // null, so callers on that path get null.
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<MainManager>();
                if (_instance == null)
                {
                    Debug.Log("Nemas ve scene zadny Main Manager");
                }
            }
            return _instance;
        }
    }

    public void Awake()
    {
        if (_instance != null)
        {
            // The surviving instance takes this scene's objects, so that Save writes them.
            _instance.EnemyParent = EnemyParent;
            _instance.BlockParent = BlockParent;
            _instance.HealthParent = HealthParent;
            _instance.Player = Player;
            _instance.MainCamera = MainCamera;
            Destroy(gameObject);
            return;
        }
        // Only the first instance gets here, so loading and the NextLevel subscription happen once
        // for the whole run.
        DontDestroyOnLoad(gameObject);//nebude se za Loadu ničit
        SetGameEvents();
        PlayerLive = PlayerLiveMax;
        saveDataPath = Application.persistentDataPath + "/SaveData.json";
        // Runs after SetGameEvents and after life is set to maximum, so a save file overwrites
        // those defaults, and without a file they stay.
        Load();
        EventManager.Instance.StartListening("NextLevel", NextLevel);
    }

    private void Start()
    {
        EventManager.Instance.TriggerEvent("PlayerLivesValue",gameObject);
    }

    private void OnDestroy()
    {
        // The event list is static, so the listener is removed with this manager.
        if (EventManager.Instance != null)
        {
            EventManager.Instance.StopListening("NextLevel", NextLevel);
        }
    }

    /// <summary>
    /// Clears first, so calling this again does not throw on duplicate keys from Add.
    /// </summary>
    private void SetGameEvents()
    {
        GameEvents.Clear();
        GameEvents.Add("Plosina1", false);
        GameEvents.Add("Lebka", false);
        GameEvents.Add("GetHammer", false);
        GameEvents.Add("HermelinaPutHammer", false);
    }

    /// <summary>
    /// Wraps to the first scene after the last one. For example, with 3 scenes and active index 2,
    /// 3 is not below 3, so scene 0 loads.
    /// </summary>
    public void NextLevel(GameObject gameObject = null)
    {
        var buildIndex = SceneManager.GetActiveScene().buildIndex;
        buildIndex += 1;
        if (buildIndex >= SceneManager.sceneCountInBuildSettings)
        {
            buildIndex = 0;
        }
        SceneManager.LoadScene(buildIndex);
    }
    /// <summary>
    /// Raises PlayerLivesValue after the change so listeners get the updated life.
    /// </summary>
    public void PlayerLiveDec(float damage)
    {
        PlayerLive -= damage;
        if (PlayerLive <= 0) { 
            Debug.Log("Game Over!");
        }
        EventManager.Instance.TriggerEvent("PlayerLivesValue",gameObject);
    }
    public void PlayerLiveInc(float health)
    {
        PlayerLive += health;
        // Caps life at its maximum: 95 plus 10 gives 100, not 105.
        if (PlayerLive >= PlayerLiveMax) { PlayerLive = PlayerLiveMax; }
        EventManager.Instance.TriggerEvent("PlayerLivesValue",gameObject);
    }

    /// <summary>
    /// Each enemy needs an EnemyData component, and the player needs a PlayerController, or
    /// GetComponent returns null and the read fails.
    /// </summary>
    public void Save()
    {
        NactiObjektyProSerializaci();
        SaveObjects saveObjects = new SaveObjects();
        saveObjects.PlayerSaveData.Position = Player.transform.position;
        saveObjects.PlayerSaveData.CameraPosition = MainCamera.transform.position;
        saveObjects.PlayerSaveData.Look = Player.GetComponent<PlayerController>().look;
        saveObjects.PlayerSaveData.Lives = PlayerLive;
        saveObjects.PlayerSaveData.Damage = this.PlayerDamage;

        foreach (GameObject enemy in EnemyesForSave)
        {
            EnemySaveData enemySaveData = new EnemySaveData();
            enemySaveData.Position = enemy.transform.position;
            
            // Only enemies that follow a spline store timing; the others keep the default zeros.
            if (enemy.TryGetComponent<SplineAnimate>(out SplineAnimate spl))
            {
                enemySaveData.ElapsedTime = spl.ElapsedTime;
                enemySaveData.NormalizedTime = spl.NormalizedTime;
            }
            enemySaveData.Lives = enemy.GetComponent<EnemyData>().EnemyLive;
            enemySaveData.Active = enemy.activeSelf;
            enemySaveData.name = enemy.name;
            saveObjects.EnemyesSaveData.Add(enemySaveData);
        }
        
        foreach (GameObject block in BlockForSave)
        {
            BlockSaveData blockSaveData = new BlockSaveData();
            blockSaveData.Position = block.transform.position;
            saveObjects.BlockSaveData.Add(blockSaveData);
        }
        
        foreach (GameObject health in HealthForSave)
        {
            HealthSaveData healthSaveData = new HealthSaveData();
            healthSaveData.Position = health.transform.position;
            healthSaveData.Active = health.activeSelf;
            saveObjects.HealthSaveData.Add(healthSaveData);
        }
        // The dictionary is written as two parallel arrays because JsonUtility does not serialize
        // dictionaries. Keys and Values enumerate in matching order.
        saveObjects.GameEventKey = GameEvents.Keys.ToArray();
        saveObjects.GameEventValue = GameEvents.Values.ToArray();

        string json = JsonUtility.ToJson(saveObjects);
        File.WriteAllText(saveDataPath, json);
    }
    /// <summary>
    /// Saved entries are applied by index, not by name. The scene must list the same tagged
    /// children, in the same order and at least as many, as when the file was written.
    /// </summary>
    public void Load()
    {
        // Rebuilds the lists from the current scene so indices refer to live objects.
        NactiObjektyProSerializaci();
        if (File.Exists(saveDataPath))
        {
            string json = File.ReadAllText(saveDataPath);
            SaveObjects saveObjects = JsonUtility.FromJson<SaveObjects>(json);
            Player.transform.position = saveObjects.PlayerSaveData.Position;
            MainCamera.transform.position = saveObjects.PlayerSaveData.CameraPosition;
            Player.GetComponent<PlayerController>().look = saveObjects.PlayerSaveData.Look;
            PlayerLive = saveObjects.PlayerSaveData.Lives;
            this.PlayerDamage = saveObjects.PlayerSaveData.Damage;
            int iteration = 0;
            foreach (EnemySaveData esd in saveObjects.EnemyesSaveData)
            {
                EnemyesForSave[iteration].transform.position = esd.Position;
                if (EnemyesForSave[iteration].TryGetComponent<SplineAnimate>(out SplineAnimate spl))
                {
                    // Only NormalizedTime is restored; the saved ElapsedTime is not read back.
                    spl.NormalizedTime = esd.NormalizedTime;
                }
                EnemyesForSave[iteration].GetComponent<EnemyData>().EnemyLive = esd.Lives;
                // Restores whether each enemy is active.
                EnemyesForSave[iteration].SetActive(esd.Active);
                iteration++;
            }
            
            iteration = 0;
            foreach (BlockSaveData bsd in saveObjects.BlockSaveData)
            {
                BlockForSave[iteration].transform.position = bsd.Position;
                iteration++;
            }
            
            iteration = 0;
            foreach (HealthSaveData hsd in saveObjects.HealthSaveData)
            {
                HealthForSave[iteration].transform.position = hsd.Position;
                HealthForSave[iteration].SetActive(hsd.Active);
                iteration++;
            }
            GameEvents.Clear();
            // Zip pairs each key with the value at the same index and stops at the shorter array.
            // ToDictionary then throws if a key repeats.
            GameEvents = saveObjects.GameEventKey.Zip(saveObjects.GameEventValue, (key, value) => new { key, value }).ToDictionary(item => item.key, item => item.value);

            // Called after each load from a file; the flags it clears live in PlayerState.
            PlayerState.SetAllPlayerStateFalse();
        }
    }

    /// <summary>
    /// Keeps only direct children with the matching tag (Enemy, Block or Health). Deeper
    /// descendants and other tags are skipped.
    /// </summary>
    private void NactiObjektyProSerializaci()
    {
        EnemyesForSave.Clear();
        foreach (Transform child in EnemyParent)
        {
            if (child.tag == "Enemy")
            {
                EnemyesForSave.Add(child.gameObject);
            }
        }

        BlockForSave.Clear();
        foreach (Transform child in BlockParent)
        {
            if (child.tag == "Block")
            {
                BlockForSave.Add(child.gameObject);
            }
        }

        HealthForSave.Clear();
        foreach (Transform child in HealthParent)
        {
            if (child.tag == "Health")
            {
                HealthForSave.Add(child.gameObject);
            }
        }
    }
}

/// <summary>
/// Public fields of these classes are what JsonUtility writes and reads; the attribute lets the
/// nested objects serialize.
/// </summary>
[System.Serializable]
public class EnemySaveData
{
    public string name;
    public Vector3 Position;
    public float Lives;

    public float ElapsedTime;
    public float NormalizedTime;
    public bool Active;
}

[System.Serializable]
public class PlayerSaveData
{
    public Vector3 Position;
    public Vector3 CameraPosition;
    public float Lives;
    public float Damage;
    public float Look;
}

[System.Serializable]
public class BlockSaveData
{
    public string name;
    public Vector3 Position;
    public bool Active;
}

[System.Serializable]
public class HealthSaveData
{
    public Vector3 Position;
    public float Health;
    public bool Active;
}

/// <summary>
/// Root of the save file. The lists start empty so Save can Add to them directly.
/// </summary>
[System.Serializable]
public class SaveObjects
{
    public List<EnemySaveData> EnemyesSaveData = new List<EnemySaveData>();
    public PlayerSaveData PlayerSaveData = new PlayerSaveData();
    public List<BlockSaveData> BlockSaveData = new List<BlockSaveData>();
    public List<HealthSaveData> HealthSaveData = new List<HealthSaveData>();
    public string[] GameEventKey;
    public bool[] GameEventValue;
}
