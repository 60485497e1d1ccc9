/*
 * Boots the game from the start scene. Start finds or creates the GameResources, ChunkLoad and
 * AudioHandler objects by name and runs each one's RealAwake in that order; on console builds it
 * also creates and initializes ConsoleFunctions. Update then begins loading the MainGame scene
 * asynchronously, after SetConsoleInitialized on consoles, while animating a row of dots in
 * loadText.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class StartScreen : MonoBehaviour
{
    public ConsoleFunctions consoleFunctionsPrefab;
    public XboxFunctions xboxFunctionsPrefab;
    public SwitchFunctions switchFunctionsPrefab;
    public PS4Functions PS4FunctionsPrefab;
    public GameResources gameResourcesPrefab;
    public ChunkLoad chunkLoadPrefab;
    public AudioHandler audioHandlerPrefab;

    public ConsoleFunctions consoleFunctions;
    public GameResources gameResources;
    public ChunkLoad chunkLoad;
    public AudioHandler audioHandler;

    public Text loadText;
    public float loadTextCount;

    public bool consoleInitialized;    
    public bool consoleVersion;

    private float timeUntilStart;
    private bool startedGame;

    void Start()
    {
        Debug.Log("Instantiate GameResources");
        // Reusing an object already in the scene under this name, and giving a new one the same
        // name, keeps a single GameResources; the other two managers follow the same pattern.
        if(GameObject.Find("GameResources") == null)
        {
            gameResources = Instantiate(gameResourcesPrefab) as GameResources;
            gameResources.name = "GameResources";
        }
        else
        {
            gameResources = GameObject.Find("GameResources").GetComponent<GameResources>();
        }

        gameResources.RealAwake();

        Debug.Log("Instantiate ChunkLoad");
        if(GameObject.Find("ChunkLoad") == null)
        {
            chunkLoad = Instantiate(chunkLoadPrefab) as ChunkLoad;
            chunkLoad.name = "ChunkLoad";
        }
        else
        {
            chunkLoad = GameObject.Find("ChunkLoad").GetComponent<ChunkLoad>();
        }

        chunkLoad.RealAwake();

        Debug.Log("Instantiate AudioHandler");
        if(GameObject.Find("AudioHandler") == null)
        {
            audioHandler = Instantiate(audioHandlerPrefab) as AudioHandler;
            audioHandler.name = "AudioHandler";
        }
        else
        {
            audioHandler = GameObject.Find("AudioHandler").GetComponent<AudioHandler>();
        }

        audioHandler.RealAwake();        

        if(consoleVersion)
        {
            Debug.Log("Instantiate ConsoleFunctions (StartScreen)");
            consoleFunctions = Instantiate(consoleFunctionsPrefab) as ConsoleFunctions;
            consoleFunctions.name = "ConsoleFunctions";

            consoleFunctions.InitializeConsole();
        }

        loadText.text = ". ";
    }
    
    public void CreateXboxFunctionsObject()
    {
    }

    public void InitializeXbox()
    {
    }

    /// <summary>
    /// Expects Start to have created consoleFunctions, which happens only when consoleVersion is
    /// set.
    /// </summary>
    public void SetConsoleInitialized()
    {
        consoleInitialized = true;
        consoleFunctions.consoleInitialized = true;
    }

    void Update()
    {
        if (consoleInitialized || !consoleVersion)
        {
            // Counting starts at zero, so the condition holds on the first frame that gets past
            // the console check, and startedGame stops the scene load from being requested twice.
            timeUntilStart++;

            if (timeUntilStart >= 0 && !startedGame)
            {
                startedGame = true;

                Debug.Log("STARTING GAME");

                SceneManager.LoadSceneAsync("MainGame");
            }
        }

        // The dot animation is frame-based: one dot is added every 30 frames, so the text grows
        // from one dot to twelve by frame 330, then resets to a single dot on the next frame.
        loadTextCount++;

        if(loadTextCount > 330)
        {
            loadTextCount = 1;
            loadText.text = "";
            loadText.text += ". ";
        }

        if(loadTextCount % 30 == 0)
        {
            loadText.text += ". ";
        }
    }
}
