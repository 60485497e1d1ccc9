/*
 * Runs a multiplayer session on top of the NAT-traversal network manager: it hosts or joins
 * matches, adds host and client player agents as they connect, holds a player slot through a short
 * grace window when its connection drops, and publishes lobby details to Steam or to the console
 * platform. The four player slots live in parallel lists that share one index, where slot i is the
 * player with color i+1 and slot 0 is the host. RealAwake must run first, because it sets gc,
 * sizes those lists and creates the Steam callbacks. Most long-running work is done in coroutines
 * whose handles go into myCoroutineList so that StartNewLevel can stop them between levels.
 * Teardown goes from StopHostingExtra or StopClientingExtra into DestroyNetworkManager, which
 * clears the static instance.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Networking.Types;
using UnityEngine.Networking.Match;
using System.Collections;
using System.Collections.Generic;
using System.Net.NetworkInformation;

public class NetworkManagerExtra : NATTraversal.NetworkManager
{
    /// <summary>
    /// Static instance, set by the first RealAwake and cleared in DestroyNetworkManager; RealAwake
    /// destroys any later object that finds it already taken.
    /// </summary>
    public static NetworkManagerExtra networkManagerExtra;
    /// <summary>
    /// Set in RealAwake and fetched again from GameController.gameController in several methods, so
    /// those methods still work after a scene change replaces the controller.
    /// </summary>
    GameController gc;
    /// <summary>
    /// Shared player number for the add-player coroutines: 0 takes the host path, and a connection
    /// found in slot i&gt;0 gets i+2 (slot 1 gives 3, slot 3 gives 5). The host path adds 3, so it
    /// is 3 after the host is added.
    /// </summary>
    public int playerNum;
    /// <summary>
    /// Counts players added in the current level, capped at 4 in WaitUntilLoadComplete;
    /// StartNewLevel resets it to 0, and 0 tells OnServerAddPlayer3 that the host hasn't been added
    /// yet.
    /// </summary>
    public int currentNum;
    /// <summary>
    /// Handles of tracked coroutines, kept in step with myCoroutineNames for logging; StartNewLevel
    /// stops every entry and clears both lists.
    /// </summary>
    public List<Coroutine> myCoroutineList = new List<Coroutine>();
    public List<string> myCoroutineNames = new List<string>();

    //These are going to be on all versions on the NetworkManagerExtra gameobject
    public List<NetworkConnection> networkConnectionList = new List<NetworkConnection>();
    /// <summary>
    /// Player controller id for each slot, -1 while the slot is empty.
    /// </summary>
    public List<short> playerControllerIDList = new List<short>();
    public List<Agent> agentList = new List<Agent>();
    /// <summary>
    /// True while a slot is free; slot i belongs to player color i+1, so index 0 is the host's
    /// color 1.
    /// </summary>
    public List<bool> colorsAvailable = new List<bool>();
    /// <summary>
    /// Character name to spawn for each slot; an empty entry lets the spawner use its default.
    /// </summary>
    public List<string> nextCharacter = new List<string>();

    /// <summary>
    /// -1 marks a slot that is empty or has just been claimed; StartNewLevel sets every entry to 0.
    /// </summary>
    public List<float> timeSinceLastPing = new List<float>();

    /// <summary>
    /// playerUniqueIDs of agents whose connection dropped and whose DisconnectWait grace window is
    /// still open.
    /// </summary>
    public List<string> disconnectingIDs = new List<string>();
    /// <summary>
    /// An ID found here during DisconnectWait ends the wait early and is treated as a reconnect, so
    /// the slot is not freed.
    /// </summary>
    public List<string> dontDisconnectIDs = new List<string>();

    /// <summary>
    /// Steam callbacks are created in RealAwake only when Steam is in use and unregistered in
    /// DestroyNetworkManager.
    /// </summary>
    protected Steamworks.Callback<Steamworks.LobbyCreated_t> Callback_lobbyCreated;
    protected Steamworks.Callback<Steamworks.LobbyMatchList_t> Callback_lobbyList;
    protected Steamworks.Callback<Steamworks.LobbyEnter_t> Callback_lobbyEnter;
    protected Steamworks.Callback<Steamworks.LobbyDataUpdate_t> Callback_lobbyInfo;

    ulong current_lobbyID;
    /// <summary>
    /// Lobbies returned by the last Steam list request, in the order Steam reported them;
    /// OnGetLobbyInfo matches incoming data updates against it.
    /// </summary>
    List<Steamworks.CSteamID> lobbyIDS;

    List<MatchInfoSnapshot> matchList = new List<MatchInfoSnapshot>();
    /// <summary>
    /// Steam lobbies already passed to the menu; the position of a lobby here is the index the menu
    /// receives.
    /// </summary>
    List<Steamworks.CSteamID> matchesSteam = new List<Steamworks.CSteamID>();

    public bool checkedFacilitator;
    /// <summary>
    /// One-shot gate for OnServerAddPlayer2: setting it true lets exactly one waiting coroutine
    /// continue, and that coroutine sets it back to false.
    /// </summary>
    public bool canAddPlayer;
    public bool isServerTest;
    public float timeInLevel;
    public bool awoken;
    bool addingPlayersNewLevel;
    public bool waitingForClientsToExitLevel;

    /// <summary>
    /// Set when this instance creates a match; OnMatchJoined checks it and stops instead of
    /// joining.
    /// </summary>
    public bool matchCreated;
    public MatchInfo currentCreatedMatchInfo;

    /// <summary>
    /// RealAwake forces this to true, so the SimpleRelay branches guarded by its negation run only
    /// if it is set false after RealAwake.
    /// </summary>
    public bool usingNATTraversal;
    /// <summary>
    /// The saved* values are kept from CreateMatchSteam or CreateMatchConsole so that CreatedLobby
    /// can publish them after the asynchronous lobby creation finishes.
    /// </summary>
    public string savedMatchName;
    public string savedHostPlayerName;
    public string savedMatchPassword;
    public int savedMatchSize;
    /// <summary>
    /// Current Steam lobby, set on creation or entry and reset to Nil after leaving; SetLobbyData
    /// writes to it.
    /// </summary>
    public Steamworks.CSteamID myLobby;

    public override void OnServerConnect(NetworkConnection conn)
    {
        base.OnServerConnect(conn);
        Debug.Log("*** SERVER CONNECTED ***");
        // Runs on every new server connection, so the handler is registered again each time a
        // client connects.
        NetworkServer.RegisterHandler(MsgType.OtherTestMessage, OnTestMessage);
    }

    public override void OnClientConnect(NetworkConnection conn)
    {
        base.OnClientConnect(conn);
        Debug.Log("CLIENTCONNECT");
        // Set once the client connection has come through, which the facilitator exchange has to
        // reach first.
        checkedFacilitator = true;

        //Client register-handler Must be in an OnConnect method
        RegisterHandlerClient(MsgType.OtherTestMessage, OnTestMessage);

        // A watchdog starts on each client connect; OnClientSceneChanged starts another one after
        // every scene change.
        Coroutine checkIfConnected2 = StartCoroutine(CheckIfClientConnected());
        myCoroutineList.Add(checkIfConnected2);
        myCoroutineNames.Add("CheckIfClientConnected1");
    }

    /// <summary>
    /// Sets up the manager after the GameController exists: transport limits, which backend to use
    /// (Steam, console or Unity matchmaking), the singleton check, the four empty player slots and
    /// the lobby callbacks.
    /// </summary>
    public void RealAwake()
    {
        gc = GameObject.Find("GameController").GetComponent<GameController>();

        // Transport limits: at most 256 queued outgoing messages, a drop threshold of 20, and
        // 1400-byte packets.
        connectionConfig.MaxSentMessageQueueSize = 256;
        connectionConfig.NetworkDropThreshold = 20;
        connectionConfig.PacketSize = 1400;


        currentCreatedMatchInfo = null;

        // Steam is the default and is switched off for free, demo, debug and console builds; Unity
        // matchmaking ends up enabled in every branch shown.
        gc.sessionDataBig.usingSteam = true;
        useUnityMatchmaking = true;

        if (gc.freeVersion || gc.demoMode || gc.debugMode || gc.consoleVersion)
        {
            gc.sessionDataBig.usingSteam = false;

            if (!gc.consoleVersion)
            {
                useUnityMatchmaking = true;
            }
        }

        if (gc.sessionDataBig.usingSteam && SteamManager.Initialized)
        {
            Debug.Log("Steam Initialized");
        }

        usingNATTraversal = true;

        //Setup SimpleRelay MatchMaker
        if (!usingNATTraversal && !gc.consoleVersion)
        {
            if (matchMaker == null && !gc.debugMode)
            {
                matchMaker = gameObject.AddComponent<NetworkMatch>();
            }
        }

        // Destroy only takes effect at the end of the frame and the rest of this method still
        // runs, so this flag keeps a doomed object from creating lobby callbacks.
        bool destroyObject = false;

        Debug.Log("NetworkManager: Awake (First)");
        if (!gc.debugMode)
        {
            GetComponent<NetworkManagerHUD>().showGUI = false;
        }

        // Outside multiplayer the manager is not needed once session data exists, a game has
        // started or debug mode is on.
        if (!gc.multiplayerMode)
        {
            if (gc.sessionData.gotData || gc.debugMode || gc.sessionDataBig.startedGame)
            {
                Debug.Log("NetworkManager Destroy");
                destroyObject = true;
                Destroy(gameObject);
            }
        }

        if (networkManagerExtra == null)
        {
            Debug.Log("NetworkManagerExtra Awake (Second)");
            networkManagerExtra = this;
            gc.networkManagerExtra = this;
            colorsAvailable.Clear();
            // Four slots, each starting free, with no connection, controller id -1, ping marker -1
            // and no preset character; every slot list must keep this length because later code
            // indexes up to 3.
            for (int i = 0; i < 4; i++)
            {
                colorsAvailable.Add(true);
                networkConnectionList.Add(null);
                playerControllerIDList.Add(-1);
                timeSinceLastPing.Add(-1);
                nextCharacter.Add(string.Empty);
            }
            nextCharacter[0] = string.Empty;
        }
        else if (networkManagerExtra != this)
        {
            Debug.Log("NetworkManager Destroy");
            destroyObject = true;
            Destroy(gameObject);
        }

        // Set even when this object is about to be destroyed.
        awoken = true;

        if (!destroyObject)
        {
            if (gc.consoleVersion)
            {
                gc.consoleFunctions.InitializeMultiplayer();
            }
            else if (gc.sessionDataBig.usingSteam)
            {
                // The Steam callbacks route lobby creation, list results, lobby entry and
                // per-lobby data to the handlers further down.
                lobbyIDS = new List<Steamworks.CSteamID>();
                Callback_lobbyCreated = Steamworks.Callback<Steamworks.LobbyCreated_t>.Create(OnLobbyCreated);
                Callback_lobbyList = Steamworks.Callback<Steamworks.LobbyMatchList_t>.Create(OnGetLobbiesList);
                Callback_lobbyEnter = Steamworks.Callback<Steamworks.LobbyEnter_t>.Create(OnLobbyEntered);
                Callback_lobbyInfo = Steamworks.Callback<Steamworks.LobbyDataUpdate_t>.Create(OnGetLobbyInfo);
            }
        }
    }

    /// <summary>
    /// Client-side watchdog that runs every frame and never finishes by itself; it ends only when
    /// the coroutine is stopped or the object is destroyed. After a drop it counts time and calls
    /// MyClientDisconnect once more than 10 seconds pass without a reconnect.
    /// </summary>
    public IEnumerator CheckIfClientConnected()
    {
        bool previousConnected = false;
        float myTimer = 0;
        while (true)
        {
            if (!gc.serverPlayer)
            {
                if (client != null)
                {
                    // A connection that comes back after a drop resets the timer, which cancels
                    // the pending disconnect.
                    if (client.isConnected && !previousConnected)
                    {
                        Debug.Log("(Check) Client Connected");
                        previousConnected = true;
                        myTimer = 0;
                    }
                    else if (!client.isConnected)
                    {
                        // Once past 10 seconds this branch runs every frame while the client stays
                        // disconnected.
                        if (myTimer > 10)
                        {
                            Debug.Log("(Check) Client Left");
                            MyClientDisconnect();
                        }
                        else if (previousConnected)
                        {
                            // The first disconnected frame after being connected starts the timer;
                            // the later frames go through the branch below while the timer is
                            // above 0. A client that never connected keeps a timer of 0 and is
                            // never timed out here.
                            Debug.LogError("(Check) Client Disconnected");
                            previousConnected = false;
                            myTimer += Time.deltaTime;
                            // Time.deltaTime is 0 while Time.timeScale is 0, so about one 60 fps
                            // frame (0.01666 s) is added to keep the timer moving during a pause.
                            if (Time.deltaTime == 0)
                            {
                                myTimer += .01666f;
                            }
                        }
                        else if (myTimer > 0)
                        {
                            myTimer += Time.deltaTime;
                            if (Time.deltaTime == 0)
                            {
                                myTimer += .01666f;
                            }
                        }
                    }
                }
            }
            yield return null;
        }
    }

    /// <summary>
    /// Resets the per-level state on the current instance. Slot connections, colors and characters
    /// stay as they are, so players keep their slots across levels; agentList is emptied for
    /// AddPlayersNewLevel to fill again.
    /// </summary>
    public void StartNewLevel()
    {
        Debug.Log("NetworkManager: StartNewLevel");

        gc = GameController.gameController;
        playerNum = 0;
        currentNum = 0; //This will help the color to be put into the lists

        waitingForClientsToExitLevel = false;

        agentList.Clear();
        for (int i = 0; i < timeSinceLastPing.Count; i++)
        {
            timeSinceLastPing[i] = 0;
        }

        Debug.Log("Coroutines Running: " + myCoroutineList.Count + " - " + myCoroutineNames.Count);
        // The name and handle lists can differ in length, so printing is wrapped to keep an index
        // error from stopping the reset.
        try
        {
            for (int i = 0; i < myCoroutineNames.Count; i++)
            {
                if (myCoroutineList[i] != null)
                {
                    Debug.Log(myCoroutineNames[i]);
                }
            }
        }
        catch
        {
            Debug.Log("Couldn't print all Coroutines");
        }

        // Each stop is wrapped on its own so that a null or finished handle doesn't prevent the
        // rest from being stopped.
        for (int i = 0; i < myCoroutineList.Count; i++)
        {
            try
            {
                StopCoroutine(myCoroutineList[i]);
            }
            catch
            {
            }
        }
        myCoroutineList.Clear();
        myCoroutineNames.Clear();
        disconnectingIDs.Clear();
        dontDisconnectIDs.Clear();
    }

    /// <summary>
    /// Re-adds every slot, including empty ones whose connection is null, with controller id 0; the
    /// flag marks these calls as level transitions for the host path in OnServerAddPlayer3.
    /// </summary>
    public void AddPlayersNewLevel()
    {
        foreach (NetworkConnection conn in networkConnectionList)
        {
            addingPlayersNewLevel = true;
            OnServerAddPlayer(conn, 0);
        }
    }

    public override void OnServerAddPlayer(NetworkConnection conn, short playerControllerId)
    {
        Debug.Log("OnServerAddPlayer: " + conn + " - " + playerControllerId);
        gc = GameController.gameController;
        Coroutine addPlayerCoroutine = null;

        // Only the first player while the game is starting waits for the canAddPlayer gate; every
        // other call goes straight to OnServerAddPlayer3.
        if (playerNum == 0 && gc.menuGUI.startingGame)
        {
            addPlayerCoroutine = StartCoroutine(OnServerAddPlayer2(conn, playerControllerId));
            if (addPlayerCoroutine != null)
            {
                myCoroutineList.Add(addPlayerCoroutine);
                myCoroutineNames.Add("OnServerAddPlayer2");
            }
        }
        else
        {
            addPlayerCoroutine = StartCoroutine(OnServerAddPlayer3(conn, playerControllerId));
            if (addPlayerCoroutine != null)
            {
                myCoroutineList.Add(addPlayerCoroutine);
                myCoroutineNames.Add("OnServerAddPlayer3");
            }
        }
    }

    /// <summary>
    /// Waits until canAddPlayer is true and then sets it false at once. Coroutines resume one after
    /// another, so only the first waiting one sees true.
    /// </summary>
    IEnumerator OnServerAddPlayer2(NetworkConnection conn, short playerControllerId)
    {
        Debug.Log("OnServerAddPlayer2: " + conn + " - " + playerControllerId);
        while (!canAddPlayer)
        {
            yield return null;
        }
        canAddPlayer = false;

        OnServerAddPlayer2_2(conn, playerControllerId);
    }

    public void OnServerAddPlayer2_2(NetworkConnection conn, short playerControllerId)
    {
        Coroutine addPlayerCoroutine = StartCoroutine(OnServerAddPlayer3(conn, playerControllerId));
        myCoroutineList.Add(addPlayerCoroutine);
        myCoroutineNames.Add("OnServerAddPlayer3");
    }

    /// <summary>
    /// Spawns the player for a connection. It maps the connection to a slot, sets up the host's own
    /// agent when playerNum is 0, and hands every other connection to WaitUntilLoadComplete.
    /// </summary>
    IEnumerator OnServerAddPlayer3(NetworkConnection conn, short playerControllerId)
    {
        Debug.Log("OnServerAddPlayer3: " + conn + " - " + playerControllerId);

        Debug.Log("ADDED PLAYER");
        Debug.Log(playerNum + " - " + playerControllerId + " - " + conn);
        Debug.Log("networkConnectionList: - " + networkConnectionList.Count);
        for (int i = 0; i < networkConnectionList.Count; i++)
        {
            Debug.Log("conn: " + networkConnectionList[i]);
        }

        bool foundPreviousConnection = false;


        // Matching by slot: slot 0 gives playerNum 0 (host) and slot 2 gives 4. When no slot
        // matches, playerNum keeps whatever earlier calls left in it.
        for (int i = 0; i < networkConnectionList.Count; i++)
        {
            if (conn == networkConnectionList[i])
            {
                playerNum = i;
                if (i != 0)
                {
                    playerNum = i + 2;
                }

                Debug.Log("PLAYER NUM CHOSEN: " + playerNum);
                foundPreviousConnection = true;
                break;
            }
        }


        gc.serverPlayer = true;
        isServerTest = true;

        // A remote connection (hostId not -1, which is the host's local connection) arriving while
        // playerNum is 0 would take the host path, so it waits frame by frame until the host has
        // been added (currentNum above 0) and looks up its slot again.
        if (playerNum == 0 && conn.hostId != -1)
        {
            Debug.LogError("CLIENT JOINED AT THE WRONG TIME");
            while (currentNum == 0)
            {
                Debug.LogError("FIXING CLIENT");
                foundPreviousConnection = false;
                yield return null;
                for (int i = 0; i < networkConnectionList.Count; i++)
                {
                    if (conn == networkConnectionList[i])
                    {
                        playerNum = i;
                        if (i != 0)
                        {
                            playerNum = i + 2;
                        }

                        Debug.Log("PLAYER NUM CHOSEN: " + playerNum);
                        foundPreviousConnection = true;
                        break;
                    }
                }
            }
        }

        if (playerNum == 0)
        {
            // The host's agent spawns at (7, 1, 0), rotated 270 degrees about z, and takes color 1
            // and slot 0.
            GameObject player = (GameObject)Instantiate(playerPrefab, new Vector3(7f, 1f, 0f), Quaternion.Euler(0, 0, 270));

            gc.CreateMultPlayerAgent(player, 1);
            Agent myAgent = player.GetComponent<Agent>();
            // After this playerNum is 3, which later calls see unless their connection is found in
            // a slot.
            playerNum += 3;

            myAgent.NetworkplayerColor = 1;
            colorsAvailable[0] = false;

            Debug.Log("IsPlayer (Host): " + myAgent + " - " + myAgent.isPlayer);

            myAgent.NetworkagentName = nextCharacter[0];

            myAgent.agentRealName = gc.nameDB.GetName(myAgent.agentName, "Agent");
            
            myAgent.GetComponent<ObjectMult>().NetworkhostPlayer = true;
            currentNum++;

            networkConnectionList[0] = conn;
            playerControllerIDList[0] = playerControllerId;
            agentList.Add(myAgent);

            NetworkServer.AddPlayerForConnection(conn, player, playerControllerId);

            // If the agent hasn't started as local player, the add is repeated about once a second
            // until it has. The log line is skipped for level-transition adds, which are expected
            // to need this.
            if (!myAgent.startedLocalPlayer)
            {
                if (addingPlayersNewLevel)
                {
                    addingPlayersNewLevel = false;
                }
                else
                {
                    Debug.LogError("DIDN'T START LOCALPLAYER PROPERLY 2");
                }
                while (!myAgent.startedLocalPlayer)
                {
                    yield return null;
                    NetworkServer.AddPlayerForConnection(conn, player, playerControllerId);
                    yield return new WaitForSeconds(1f);
                }
            }

            // Lobby browsers read the level and up to three challenges; a missing challenge is
            // written as empty so that a value from an earlier level doesn't remain.
            if (gc.sessionDataBig.usingSteam || gc.consoleVersion)
            {
                SetLobbyData("levelName", gc.floorNameNum);
                if (gc.challenges.Count > 0)
                {
                    SetLobbyData("mutator1", gc.challenges[0]);
                }
                else
                {
                    SetLobbyData("mutator1", string.Empty);
                }
                if (gc.challenges.Count > 1)
                {
                    SetLobbyData("mutator2", gc.challenges[1]);
                }
                else
                {
                    SetLobbyData("mutator2", string.Empty);
                }
                if (gc.challenges.Count > 2)
                {
                    SetLobbyData("mutator3", gc.challenges[2]);
                }
                else
                {
                    SetLobbyData("mutator3", string.Empty);
                }
            }
        }
        else
        {
            if (gc.multiplayerMode)
            {
                OnServerAddPlayer3_2(conn, playerControllerId, foundPreviousConnection, playerNum);
            }
            else
            {
                //This shouldn't even be reached outside of debug tests
                Debug.LogError("COULDNT START SERVER");
            }
        }
    }

    //In this case we need to wait for the Client to be ready, to add them to the game
    //Otherwise, there will be problems with how the chunks load (autofill won't take effect and the level won't start at all)
    public void OnServerAddPlayer3_2(NetworkConnection conn, short playerControllerId, bool foundPreviousConnection, int myPlayerNum)
    {
        // Passes the current value of the playerNum field, read when this call runs, as the
        // coroutine's player number.
        Coroutine waitUntilLoadCompletecoroutine = StartCoroutine(WaitUntilLoadComplete(conn, playerControllerId, foundPreviousConnection, playerNum));
        myCoroutineList.Add(waitUntilLoadCompletecoroutine);
        myCoroutineNames.Add("WaitUntilLoadComplete");
    }

    /// <summary>
    /// Runs the client half of adding a player: it waits until the host has loaded and its own
    /// agent is live, chooses a spawn point, character and color, spawns the agent, sends it the
    /// level settings and hands it to the connection.
    /// </summary>
    IEnumerator WaitUntilLoadComplete(NetworkConnection conn, short playerControllerId, bool foundPreviousConnection, int myPlayerNum)
    {
        Debug.Log("Network WaitUntilLoadComplete: " + conn + " - " + playerControllerId + " - " + foundPreviousConnection + " - " + myPlayerNum);
        while (!gc.loadCompleteEarly || gc.playerAgent == null)
        {
            yield return null;
        }

        //Wait till playerAgent has started as a NetworkIdentity
        while (!gc.playerAgent.didStartReal || !gc.playerAgent.startedLocalPlayer)
        {
            yield return null;
        }
        Debug.Log("Network WaitUntilLoadComplete2: " + conn + " - " + playerControllerId + " - " + foundPreviousConnection + " - " + myPlayerNum);

        if (conn != null)
        {
            // Default spawn point, used whenever the level has a static chunk.
            Vector3 spawnPosClient = new Vector3(7, 1, 0);

            if (gc.staticChunk == string.Empty)
            {
                if (gc.levelType == "HomeBase")
                {
                    // HomeBase uses fixed points by player number: 3 at (52.52, 51.52), 4 at
                    // (51.52, 52.52), and 5 or more at (52.52, 52.52).
                    if (myPlayerNum == 3)
                    {
                        spawnPosClient = new Vector3(52.52f, 51.52f, 0);
                    }
                    else if (myPlayerNum == 4)
                    {
                        spawnPosClient = new Vector3(51.52f, 52.52f, 0);
                    }
                    else if (myPlayerNum >= 5)
                    {
                        spawnPosClient = new Vector3(52.52f, 52.52f, 0);
                    }
                }
                else
                {
                    bool foundGood = false;
                    while (!foundGood)
                    {

                        if (gc.startingPoint != null)
                        {
                            // Other levels wait for a starting point and place clients in a row
                            // beside it, 0.8 units apart and 1.28 above: player 3 goes at x+0.8
                            // and player 4 at x+1.6.
                            spawnPosClient = new Vector3(gc.startingPoint.tr.position.x + .8f * (myPlayerNum - 2), gc.startingPoint.tr.position.y + 1.28f, 0);
                            foundGood = true;
                        }
                        else
                        {
                            yield return null;
                        }
                    }
                }
            }

            string tempNextCharacter = string.Empty;
            // Only a returning connection reuses the character stored for its slot (player 3 reads
            // nextCharacter[1]); in every other case the name stays empty.
            if (foundPreviousConnection && nextCharacter[myPlayerNum - 2] != string.Empty && nextCharacter[myPlayerNum - 2] != null)
            {
                tempNextCharacter = nextCharacter[myPlayerNum - 2];
            }
            else
            {
                tempNextCharacter = string.Empty;
                if (currentNum == 2)
                {
                    tempNextCharacter = string.Empty;
                }
                else if (currentNum == 3)
                {
                    tempNextCharacter = string.Empty;
                }
            }

            if (currentNum < 4)
            {
                currentNum++;
            }

            int assignedColor = 0;
            // A returning connection keeps its slot's color (player 3 gets color 2). A new one
            // claims the first free slot, normally index 1 or above because the host holds 0, and
            // takes color i+1.
            if (foundPreviousConnection)
            {
                assignedColor = myPlayerNum - 1;
            }
            else
            {
                bool foundColor = false;
                for (int i = 0; i < colorsAvailable.Count; i++)
                {
                    if (colorsAvailable[i])
                    {
                        assignedColor = (i + 1);
                        colorsAvailable[i] = false;
                        networkConnectionList[i] = conn;
                        playerControllerIDList[i] = playerControllerId;
                        timeSinceLastPing[i] = -1;
                        foundColor = true;
                        break;
                    }
                }

                // With no free slot, a color from 2 to 4 that no current player agent uses is
                // taken back together with its slot; if all three are in use, assignedColor stays
                // 0.
                if (!foundColor)
                {
                    List<int> myColorNums = new List<int>();
                    for (int i = 0; i < gc.playerAgentList.Count; i++)
                    {
                        myColorNums.Add(gc.playerAgentList[i].playerColor);
                    }

                    int setColor = 0;
                    if (!myColorNums.Contains(2))
                    {
                        setColor = 2;
                    }
                    else if (!myColorNums.Contains(3))
                    {
                        setColor = 3;
                    }
                    else if (!myColorNums.Contains(4))
                    {
                        setColor = 4;
                    }

                    if (setColor != 0)
                    {
                        assignedColor = setColor;
                        colorsAvailable[setColor - 1] = false;
                        networkConnectionList[setColor - 1] = conn;
                        playerControllerIDList[setColor - 1] = playerControllerId;
                        timeSinceLastPing[setColor - 1] = -1;
                    }
                }
            }

            Agent newAgent = gc.spawnerMain.SpawnAgent(spawnPosClient, tempNextCharacter, assignedColor);

            //Have to add all this information on the newAgent itself
            gc.AddMultPlayerDetails(newAgent.gameObject, (newAgent.playerColor) + 1);

            Debug.Log("IsPlayer (Client): " + newAgent + " - " + newAgent.isPlayer + " - " + assignedColor + " - " + newAgent.UID);

            agentList.Add(newAgent);

            //Relationships
            Relationships enterRelationships = newAgent.GetComponent<Relationships>();
            // Relationships are set up in both directions between the new agent and every other
            // player agent.
            for (int i = 0; i < gc.playerAgentList.Count; i++)
            {
                Agent otherAgent = gc.playerAgentList[i];
                if (newAgent != otherAgent)
                {
                    enterRelationships.SetupRelationshipOriginal(otherAgent);
                    otherAgent.relationships.SetupRelationshipOriginal(newAgent);
                }
            }

            //At the very least, the following must call NOW so clients know what has to be sent over Networked Stuff
            //After that, these will be handled through LoadLevelStuff, so they aren't needed with another Rpc
            ObjectMultExtra newAgentObjectMultExtra = newAgent.GetComponent<ObjectMultExtra>();
            ObjectMultExtraVars newAgentObjectMultExtraVars = newAgent.GetComponent<ObjectMultExtraVars>();
            newAgentObjectMultExtra.NetworkrandomSeedLetter = gc.loadLevel.randomSeedLetter;
            newAgentObjectMultExtra.NetworkrandomSeedNum = gc.loadLevel.randomSeedNum;
            newAgentObjectMultExtra.NetworkclientDifficulty = gc.loadLevel.clientDifficulty;
            newAgentObjectMultExtraVars.NetworklevelTheme = gc.levelTheme;
            newAgentObjectMultExtra.NetworkcurLevel = gc.sessionDataBig.curLevel;
            Debug.Log("CURLEVEL TO CLIENT_5: " + gc.sessionDataBig.curLevel);
            newAgentObjectMultExtra.NetworkcurLevelEndless = gc.sessionDataBig.curLevelEndless;
            newAgentObjectMultExtra.NetworklevelFeeling = gc.levelFeeling;
            newAgentObjectMultExtraVars.NetworkgameCode = gc.sessionData.gameCode;
            newAgentObjectMultExtraVars.Networkcontinues = gc.sessionData.continues;
            newAgentObjectMultExtra.NetworkhasTracks = gc.loadLevel.hasTracks;
            newAgentObjectMultExtra.NetworklevelType = gc.levelType;
            newAgentObjectMultExtra.NetworkserverVersion = gc.version;
            newAgentObjectMultExtra.Networkpvp = gc.sessionDataBig.pvp;
            // Left true so that the client knows it may not enter the level yet.
            newAgentObjectMultExtra.NetworknotReadyToEnterLevel = true;

            if (gc.challenges.Contains("QuickGame"))
            {
                newAgentObjectMultExtra.NetworkquickGame = true;
            }

            // FindNumPlayers counts every live server connection, the host's local one included,
            // so more than four means the server was already full when this client joined.
            if (FindNumPlayers() > 4)
            {
                newAgentObjectMultExtra.NetworkserverInitiallyFull = true;
            }

            // The new agent is hidden before the connection takes ownership of it.
            newAgent.SetInvisible(true);
            newAgent.statusEffects.Disappear(true);

            NetworkServer.AddPlayerForConnection(conn, newAgent.gameObject, playerControllerId);

            Debug.Log("HOSTID: " + conn.hostId + " - " + NetworkServer.connections.Count + " - " + networkConnectionList.Count);

            // Any server connection not held in a slot is dropped. Free slots hold null, so null
            // entries in NetworkServer.connections match them and are skipped.
            List<NetworkConnection> myConnectionsToDisconnect = new List<NetworkConnection>();
            try
            {
                for (int i = 0; i < NetworkServer.connections.Count; i++)
                {
                    if (!networkConnectionList.Contains(NetworkServer.connections[i]))
                    {
                        myConnectionsToDisconnect.Add(NetworkServer.connections[i]);
                        try
                        {
                            Debug.Log("Adding ClearConnection-1: " + NetworkServer.connections[i]);
                            Debug.Log("Adding ClearConnection-2: " + NetworkServer.connections[i].hostId);
                        }
                        catch
                        {
                            Debug.LogError("ClearConnection Log Error: " + NetworkServer.connections[i] + " - " + i);
                        }
                    }
                }
            }
            catch
            {
                Debug.LogError("ClearConnection List Error:");
            }
            // Disconnecting happens only after the scan, so that no connection is dropped while
            // NetworkServer.connections is being read.
            for (int i = 0; i < myConnectionsToDisconnect.Count; i++)
            {
                Debug.Log("Disconnect: " + myConnectionsToDisconnect[i].hostId);
                myConnectionsToDisconnect[i].Disconnect();
            }

            Debug.Log("RetrieveLoadLevelStuff for " + newAgent + " - " + newAgent.playerUniqueID + " - " + newAgent.playerUniqueNum + " - " + newAgent.UID);
            // Sends the rest of the level state to this connection.
            newAgent.objectMult.RetrieveLoadLevelStuff(conn);

            if (gc.sessionDataBig.usingSteam || gc.consoleVersion)
            {
                SetLobbyData("curPlayers", string.Empty + FindNumPlayers());
            }

            newAgent.objectMult.CheckTimeSinceLastPing();
        }
    }

    /// <summary>
    /// This coroutine isn't stored in myCoroutineList, so StartNewLevel doesn't stop it.
    /// </summary>
    public void WaitForClientsToExitLevel()
    {
        Debug.Log("WaitForClientsToExitLevel");
        waitingForClientsToExitLevel = true;
        Coroutine waitForClients = StartCoroutine(WaitForClientsToExitLevel2());
    }

    /// <summary>
    /// Waits until every player agent reports multExitedLevel, or until the timer passes 10, and
    /// then changes the scene. The timer grows by deltaTime once per player agent each frame, so
    /// with three agents it ends after about 3.3 seconds.
    /// </summary>
    IEnumerator WaitForClientsToExitLevel2()
    {
        bool everyoneExited = false;
        float myTimer = 0;
        do
        {
            everyoneExited = true;

            for (int p = 0; p < gc.playerAgentList.Count; p++)
            {
                if (!gc.playerAgentList[p].multExitedLevel)
                {
                    everyoneExited = false;
                }

                myTimer += Time.deltaTime;
            }

            yield return null;

        } while (!everyoneExited && myTimer < 10f);

        Debug.Log("Clients All Exited Level");
        waitingForClientsToExitLevel = false;

        SceneChange();
    }

    /// <summary>
    /// Stops the session coroutines first. It then either swaps the level in place, when scene
    /// changes are turned off and objects are already awake, or loads MainGame on the server.
    /// </summary>
    public void SceneChange()
    {
        Debug.Log("ServerChangeScene");
        gc.sessionData.StopAllCoroutines();
        gc.sessionDataBig.StopAllCoroutines();
        if (gc.noSceneChanges && gc.awakenedObjects && !gc.mustDoSceneChange)
        {
            gc.levelTransition.ChangeLevel();
        }
        else
        {
            //This should be the only point that the level changes for MP games
            ServerChangeScene("MainGame");
        }
    }

    public override void OnServerSceneChanged(string sceneName)
    {
        Debug.Log("SERVER SCENE CHANGED");
        timeInLevel = 0;
        base.OnServerSceneChanged(sceneName);
        // Set after the base handler has run.
        gc.serverPlayer = true;
    }

    public override void OnClientNotReady(NetworkConnection conn)
    {
        Debug.Log("CLIENT NOT READY");
        base.OnClientNotReady(conn);
    }



    //On Scene Change for Client
    public override void OnClientSceneChanged(NetworkConnection conn)
    {
        Debug.Log("CLIENT SCENE CHANGED");

        Coroutine checkIfConnected2 = StartCoroutine(CheckIfClientConnected());
        myCoroutineList.Add(checkIfConnected2);
        myCoroutineNames.Add("CheckIfClientConnected2");

        // Internet games use the base handling. Other games mark the client ready and request
        // player 0 only when there is no local player controller or none of them still holds a
        // GameObject.
        if (gc.sessionDataBig.multGameType == "Internet")
        {
            Debug.Log("ClientSceneChanged Method 1");
            base.OnClientSceneChanged(conn);
        }
        else
        {
            Debug.Log("ClientSceneChanged Method 2");
            ClientScene.Ready(conn);
            bool addPlayerOutside = ClientScene.localPlayers.Count == 0;
            bool gotAPlayerAlready = false;
            foreach (PlayerController pc in ClientScene.localPlayers)
            {
                if (pc.gameObject != null)
                {
                    gotAPlayerAlready = true;
                    break;
                }
            }
            if (!gotAPlayerAlready)
            {
                addPlayerOutside = true;
            }

            if (addPlayerOutside)
            {
                ClientScene.AddPlayer(0);
            }
        }

        timeInLevel = 0;
    }

    /// <summary>
    /// The slot isn't freed here; DisconnectWait first gives the player a grace window to
    /// reconnect.
    /// </summary>
    public override void OnServerDisconnect(NetworkConnection conn)
    {
        Debug.Log("Start Disconnect: " + conn + " - " + conn.ToString().Contains("channel count: 0"));
        
        Coroutine disconnectWaitCoroutine = StartCoroutine(DisconnectWait(conn));
        myCoroutineList.Add(disconnectWaitCoroutine);
        myCoroutineNames.Add("DisconnectWait");
    }

    /// <summary>
    /// Handles a dropped connection. It tells clients which player is disconnecting, waits for the
    /// level to load and then up to 4 seconds of counted time, and then either confirms a reconnect
    /// or frees the slot. The player's ID is removed from both tracking lists at the end.
    /// </summary>
    IEnumerator DisconnectWait(NetworkConnection conn)
    {
        Debug.Log("DisconnectWait");

        Agent disconnectingAgent = null;
        bool dontDisconnect = false;
        string myPlayerUniqueID = string.Empty;

        for (int i = 0; i < networkConnectionList.Count; i++)
        {
            if (conn == networkConnectionList[i])
            {
                try
                {
                    // An agent whose color is slot+1 is the disconnecting one. dontDisconnect
                    // becomes true whenever the host's own agent is in agentList, whichever slot
                    // matched. Exceptions from null agents are swallowed.
                    foreach (Agent A in agentList)
                    {
                        if (A == gc.playerAgent)
                        {
                            dontDisconnect = true;
                        }
                        else if (A.playerColor == i + 1 && A != gc.playerAgent)
                        {
                            disconnectingAgent = A;
                            gc.playerAgent.objectMult.CallRpcDisconnectNotify(disconnectingAgent.playerUniqueID);

                            myPlayerUniqueID = disconnectingAgent.playerUniqueID;
                            if (!disconnectingIDs.Contains(myPlayerUniqueID))
                            {
                                disconnectingIDs.Add(myPlayerUniqueID);
                            }
                        }
                    }
                }
                catch
                {

                }
            }
        }
        Debug.Log("Disconnecting Agent: " + disconnectingAgent);

        float waitTime = 0;
        bool didSecondCheck = false;
        // Counting starts only after the level has loaded.
        while (!gc.loadCompleteEarly)
        {
            yield return null;
        }
        Debug.Log("Disconnecting Agent (LoadCompleteEarly): " + disconnectingAgent);

        // The wait ends early when the ID appears in dontDisconnectIDs (reconnected) or the agent
        // reports clientQuitting. Past 2 seconds one second lookup runs and sends the second
        // notification.
        while (waitTime < 4)
        {
            //Reconnect Fix
            yield return new WaitForFixedUpdate();
            if (dontDisconnectIDs.Contains(myPlayerUniqueID))
            {
                waitTime = 4;
            }
            else
            {
                if (waitTime > 2 && !didSecondCheck)
                {
                    didSecondCheck = true;
                    for (int i = 0; i < networkConnectionList.Count; i++)
                    {
                        if (conn == networkConnectionList[i])
                        {
                            try
                            {
                                foreach (Agent A in agentList)
                                {
                                    if (A == gc.playerAgent)
                                    {
                                        dontDisconnect = true;
                                    }
                                    else if (A.playerColor == i + 1 && A != gc.playerAgent)
                                    {
                                        disconnectingAgent = A;
                                        gc.playerAgent.objectMult.CallRpcDisconnectNotify2(disconnectingAgent.playerUniqueID);

                                        myPlayerUniqueID = disconnectingAgent.playerUniqueID;
                                        if (!disconnectingIDs.Contains(myPlayerUniqueID))
                                        {
                                            disconnectingIDs.Add(myPlayerUniqueID);
                                        }
                                    }
                                }
                            }
                            catch
                            {

                            }
                        }
                    }
                    Debug.Log("Disconnecting Agent (2): " + disconnectingAgent);
                }

                if (disconnectingAgent != null && disconnectingAgent.clientQuitting)
                {
                    waitTime = 4;
                }
                waitTime += Time.deltaTime;
            }
        }
        Debug.Log("Disconnecting Agent (Wait Time Over): " + disconnectingAgent);

        bool doReconnectMethod1 = false;
        if (doReconnectMethod1)
        {
            gc.playerAgent.objectMult.CallRpcSuccessfulReconnect(myPlayerUniqueID, 1);
        }
        else if (dontDisconnectIDs.Contains(myPlayerUniqueID))
        {
            Debug.Log("Reconnect: " + myPlayerUniqueID);
            if (disconnectingAgent != null)
            {
                gc.playerAgent.objectMult.CallRpcSuccessfulReconnect(myPlayerUniqueID, 2);
            }
            yield return null;
        }
        else
        {

            // The base disconnect runs only when dontDisconnect is false; the slot is freed by
            // DisconnectReal either way.
            if (!dontDisconnect)
            {
                base.OnServerDisconnect(conn);
            }

            gc = GameController.gameController;

            bool foundConnectionToDisconnect = false;
            for (int i = 0; i < networkConnectionList.Count; i++)
            {
                if (conn == networkConnectionList[i])
                {
                    foundConnectionToDisconnect = true;
                    DisconnectReal(i);
                    break;
                }
            }

            // If the connection is no longer in any slot, the first slot that has lost its
            // connection but still has its color claimed is freed instead.
            bool foundConnectionNullDisconnect = false;
            if (!foundConnectionToDisconnect)
            {
                Debug.Log("Connection was null");
                for (int i = 0; i < networkConnectionList.Count; i++)
                {
                    if (networkConnectionList[i] == null && !colorsAvailable[i])
                    {
                        foundConnectionNullDisconnect = true;
                        DisconnectReal(i);
                        break;
                    }
                }
            }
            Debug.Log("Disconnect: " + myPlayerUniqueID + " - " + foundConnectionToDisconnect + " - " + foundConnectionNullDisconnect);

        }
        dontDisconnectIDs.Remove(myPlayerUniqueID);
        disconnectingIDs.Remove(myPlayerUniqueID);

        if (gc.sessionDataBig.usingSteam || gc.consoleVersion)
        {
            SetLobbyData("curPlayers", string.Empty + FindNumPlayers());
        }
    }

    /// <summary>
    /// Frees slot i and its agent (color i+1) and tells clients to clear that player's data. If the
    /// agent found is the host's or a local player, nothing is destroyed: each client slot whose
    /// color no player agent still uses is freed, and the method returns before ExceedCheckLate.
    /// </summary>
    public void DisconnectReal(int i)
    {
        try
        {
            // With no agent of that color, Find returns null. The check below then throws unless
            // the host agent is also null, and the catch frees slot i by index.
            Agent myAgent = agentList.Find(a => a != null && a.playerColor == i + 1);

            Debug.Log("DisconnectReal " + myAgent + " - " + i);
            if (myAgent == gc.playerAgent || myAgent.name == "Playerr" || myAgent.isPlayer == 1 || myAgent.localPlayer)
            {
                Debug.Log("Host Disconnect Attempt? " + myAgent + " - " + gc.playerAgent + " - " + myAgent.isPlayer + " - " + myAgent.localPlayer);
                List<int> myColorNums = new List<int>();
                for (int j = 0; j < gc.playerAgentList.Count; j++)
                {
                    myColorNums.Add(gc.playerAgentList[j].playerColor);
                }
                if (!myColorNums.Contains(2))
                {
                    colorsAvailable[1] = true;
                    networkConnectionList[1] = null;
                    playerControllerIDList[1] = -1;
                    timeSinceLastPing[1] = -1;
                    gc.playerAgent.objectMult.CallRpcClearPlayerData(2);
                }
                if (!myColorNums.Contains(3))
                {
                    colorsAvailable[2] = true;
                    networkConnectionList[2] = null;
                    playerControllerIDList[2] = -1;
                    timeSinceLastPing[2] = -1;
                    gc.playerAgent.objectMult.CallRpcClearPlayerData(3);
                }
                if (!myColorNums.Contains(4))
                {
                    colorsAvailable[3] = true;
                    networkConnectionList[3] = null;
                    playerControllerIDList[3] = -1;
                    timeSinceLastPing[3] = -1;
                    gc.playerAgent.objectMult.CallRpcClearPlayerData(4);
                }
                return;
            }
            else
            {
                Debug.Log(myAgent.playerUniqueID + " - " + myAgent.playerColor + " - Disconnected");
                networkConnectionList[i] = null;
                playerControllerIDList[i] = -1;
                timeSinceLastPing[i] = -1;

                // The agent's own color decides which color slot is freed and which player data is
                // cleared.
                agentList.Remove(myAgent);

                gc.playerAgent.objectMult.CallRpcClearPlayerData(myAgent.playerColor);
                colorsAvailable[myAgent.playerColor - 1] = true;

                Destroy(myAgent.gameObject);
            }
        }
        catch
        {
            networkConnectionList[i] = null;
            playerControllerIDList[i] = -1;
            timeSinceLastPing[i] = -1;
            gc.playerAgent.objectMult.CallRpcClearPlayerData(i + 1);
            colorsAvailable[i] = true;
            Debug.Log((i + 1) + " - Disconnected on Catch");
        }

        // The character-limit check runs one frame later for every path that doesn't return early.
        StartCoroutine(ExceedCheckLate());
    }

    IEnumerator ExceedCheckLate()
    {
        yield return null; //Wait one frame, so the below is done after the method that calls this executes.
        // An RPC is sent only when the result differs from the session's stored value.
        bool doesExceed = gc.unlocks.CharactersExceed();
        if (doesExceed != gc.sessionData.charactersExceed)
        {
            gc.playerAgent.objectMult.CallRpcCharactersExceed(doesExceed);
        }
    }

    public override void OnClientDisconnect(NetworkConnection conn)
    {
        Debug.Log("---------------------------OnClientDisconnect");
        base.OnClientDisconnect(conn);
        MyClientDisconnect();
    }

    /// <summary>
    /// Debug builds only log the drop; other builds go back to the main menu, unless the title
    /// screen is already showing.
    /// </summary>
    public void MyClientDisconnect()
    {
        gc = GameController.gameController;

        if (gc.debugMode)
        {
            Debug.LogError("DISCONNECTED FROM SERVER");

        }
        else
        {
            Debug.Log("DISCONNECTED FROM SERVER");
            if (!gc.menuGUI.titleScreen)
            {
                gc.loadLevel.QuitToMainMenu("Disconnected");
            }
        }
    }

    /// <summary>
    /// Counts non-null server connections, the host's local connection included; a host with two
    /// clients gives 3.
    /// </summary>
    public int FindNumPlayers()
    {
        int num = 0;
        for (int i = 0; i < NetworkServer.connections.Count; i++)
        {
            if (NetworkServer.connections[i] != null)
            {
                num++;
            }
        }
        return num;
    }

    /// <summary>
    /// Counts claimed color slots instead of connections.
    /// </summary>
    public int FindNumPlayersMethod2()
    {
        int num = 0;
        for (int i = 0; i < colorsAvailable.Count; i++)
        {
            if (!colorsAvailable[i])
            {
                num++;
            }
        }
        return num;
    }

    /// <summary>
    /// Order: remove the match listing, mark the clients not ready, stop server and client, then
    /// destroy this manager and leave the lobby as host.
    /// </summary>
    public void StopHostingExtra()
    {
        Debug.Log("StopHostingExtra");

        DestroyMatch();

        if (usingNATTraversal || gc.consoleVersion)
        {
            NetworkServer.SetAllClientsNotReady();
        }

        StopHost();

        if (usingNATTraversal || gc.consoleVersion)
        {
            if (matchMaker == null && !gc.debugMode)
            {
                matchMaker = gameObject.AddComponent<NetworkMatch>();
            }
        }

        DestroyNetworkManager(true);
    }

    public void StopClientingExtra()
    {
        Debug.Log("StopClientingExtra");
        StopClient();
        if (usingNATTraversal || gc.consoleVersion)
        {
            if (matchMaker == null && !gc.debugMode)
            {
                matchMaker = gameObject.AddComponent<NetworkMatch>();
            }
        }

        // Leaving the lobby is done here for clients, because DestroyNetworkManager(false) skips
        // it; any failure is swallowed so teardown still completes.
        try
        {
            if (gc.consoleVersion)
            {
                gc.consoleFunctions.LeaveLobby();
            }
            else if (gc.sessionDataBig.usingSteam)
            {
                Steamworks.SteamMatchmaking.LeaveLobby(myLobby);
                myLobby = Steamworks.CSteamID.Nil;
            }
        }
        catch
        {
        }

        DestroyNetworkManager(false);
    }

    /// <summary>
    /// Leaves the lobby (host only on Steam, always on console), unregisters the lobby callbacks
    /// and destroys this object. The static instance is cleared so that the next RealAwake can take
    /// over.
    /// </summary>
    public void DestroyNetworkManager(bool managerIsHost)
    {
        Debug.Log("DestroyNetworkManager");

        if (gc.sessionDataBig.usingSteam || gc.consoleVersion)
        {
            if (gc.consoleVersion)
            {
                gc.consoleFunctions.LeaveLobby();
            }
            else if (managerIsHost)
            {
                Steamworks.SteamMatchmaking.LeaveLobby(myLobby);
                myLobby = Steamworks.CSteamID.Nil;
            }

            if (gc.consoleVersion)
            {
                gc.consoleFunctions.UnregisterLobby();
            }
            else
            {
                // These callbacks exist only if RealAwake created them under Steam.
                Callback_lobbyCreated.Unregister();
                Callback_lobbyList.Unregister();
                Callback_lobbyEnter.Unregister();
                Callback_lobbyInfo.Unregister();
            }
        }

        //DontDestroyOnLoad must be set to false (for some reason) to destroy the networkManager object (otherwise the new instance would have to be destroyed each time)
        dontDestroyOnLoad = false;
        networkManagerExtra = null;
        Destroy(gameObject);
    }

    /// <summary>
    /// Runs OnStopHost, then StopServer and StopClient, in that order.
    /// </summary>
    public void StopHost()
    {
        Debug.Log("StopHost");
        OnStopHost();

        StopServer();

        StopClient();
    }

    public void StopServer()
    {
        Debug.Log("StopHost");
        // Nothing is shut down when no server is running.
        if (!NetworkServer.active)
        {
            return;
        }
        Debug.Log("StopHost2");

        OnStopServer();

        if (LogFilter.logDebug) { Debug.Log("NetworkManager StopServer"); }
        isNetworkActive = false;
        NetworkServer.Shutdown();

        StopMatchMaker();
    }

    public void StopClient()
    {
        Debug.Log("StopClient");
        OnStopClient();
        if (LogFilter.logDebug) { Debug.Log("NetworkManager StopClient"); }
        isNetworkActive = false;
        // Disconnects and shuts down the client and clears the reference so the client can't be
        // used again; client objects in the scene are destroyed afterwards.
        if (client != null)
        {
            client.Disconnect();
            client.Shutdown();
            client = null;
        }
        StopMatchMaker();
        ClientScene.DestroyAllClientObjects();
    }

    //Server receives
    private void OnTestMessage(NetworkMessage netMsg)
    {
        Debug.Log("Received test message");
    }

    public override void OnServerReady(NetworkConnection conn)
    {
        base.OnServerReady(conn);
    }

    public override void OnDoneConnectingToFacilitator(ulong guid)
    {
        // A facilitator guid of 0 means the connection attempt failed.
        if (guid == 0)
        {
            Debug.Log("Failed to connect to Facilitator");
        }
        else
        {
            Debug.Log("Facilitator connected");
        }
    }

    public void SetupNewNatHelper()
    {
    }

    //MATCH SERVER FUNCTIONS!!!
    public void CreateMatch(string matchName, int matchSize, string matchPassword)
    {
        if (usingNATTraversal)
        {
            SetupNewNatHelper();
            gc.mainTimeScale = gc.selectedTimeScale;
            gc.multiplayerMode = true;
            StartHostAll(matchName, (uint)matchSize, true, matchPassword, 0, 0, OnMatchCreate);
        }
        else
        {
            if (matchMaker == null && !gc.debugMode)
            {
                matchMaker = gameObject.AddComponent<NetworkMatch>();
            }

            matchMaker.CreateMatch(matchName, (uint)matchSize, true, matchPassword, string.Empty, string.Empty, 0, 0, OnMatchCreate);
        }
    }

    /// <summary>
    /// Only stores the lobby details; the Steam lobby itself is created in OnMatchCreate after the
    /// match succeeds.
    /// </summary>
    public void CreateMatchSteam(string matchName, string hostPlayerName, int matchSize, string matchPassword)
    {
        savedMatchName = matchName;
        savedHostPlayerName = hostPlayerName;
        savedMatchPassword = matchPassword;
        savedMatchSize = matchSize;

        StartHostAll(matchName, (uint)matchSize, true, matchPassword, 0, 0, OnMatchCreate);
    }

    /// <summary>
    /// The console layer creates the host; the stored values serve the same purpose as on Steam.
    /// </summary>
    public void CreateMatchConsole(string matchName, string hostPlayerName, int matchSize, string matchPassword)
    {
        savedMatchName = matchName;
        savedHostPlayerName = hostPlayerName;
        savedMatchPassword = matchPassword;
        savedMatchSize = matchSize;

        gc.consoleFunctions.StartHost(matchName, matchSize, matchPassword);
    }

    public void JoinMatch(MatchInfoSnapshot match, string myPassword)
    {
        if (usingNATTraversal)
        {
            Debug.Log("JoinMatch");
            SetupNewNatHelper();
            gc.mainTimeScale = gc.selectedTimeScale;
            gc.multiplayerMode = true;
            StartClientAll(match, OnMatchJoined, myPassword, 0, 0, false);
        }
        else
        {
            if (matchMaker == null && !gc.debugMode)
            {
                matchMaker = gameObject.AddComponent<NetworkMatch>();
            }

            matchMaker.JoinMatch(match.networkId, myPassword, string.Empty, string.Empty, 0, 0, OnMatchJoined);
        }
    }

    /// <summary>
    /// Reads back the connection keys that CreatedLobby published (matchID, guid, publicIP,
    /// internalIP) and starts a NAT-traversal client with them. The two Parse calls throw if the
    /// stored text isn't a number.
    /// </summary>
    public void JoinMatchSteam(Steamworks.CSteamID matchSteam, string myPassword)
    {
        Debug.Log("JoinMatchSteam");

        //NetworkID
        ulong matchID = ulong.Parse(Steamworks.SteamMatchmaking.GetLobbyData(matchSteam, "matchID"));
        NetworkID networkID = (NetworkID)(long)System.Convert.ToUInt64(matchID);
        ulong guid = (ulong)(long.Parse(Steamworks.SteamMatchmaking.GetLobbyData(matchSteam, "guid")));
        string publicIP = Steamworks.SteamMatchmaking.GetLobbyData(matchSteam, "publicIP");
        string internalIP = Steamworks.SteamMatchmaking.GetLobbyData(matchSteam, "internalIP");

        StartClientAll(publicIP, internalIP, guid, networkID, externalIPv6, getLocalIPv6(), OnMatchJoined, myPassword, 0, 0, false);
    }

    /// <summary>
    /// Same key lookup as the Steam join, but through the console lobby layer.
    /// </summary>
    public void JoinMatchConsole(int matchConsoleID, string myPassword)
    {
        Debug.Log("JoinMatchSteam");
        //NetworkID
        ulong matchID = ulong.Parse(gc.consoleFunctions.GetLobbyData(matchConsoleID, "matchID"));
        NetworkID networkID = (NetworkID)(long)System.Convert.ToUInt64(matchID);
        ulong guid = (ulong)(long.Parse(gc.consoleFunctions.GetLobbyData(matchConsoleID, "guid")));
        string publicIP = gc.consoleFunctions.GetLobbyData(matchConsoleID, "publicIP");
        string internalIP = gc.consoleFunctions.GetLobbyData(matchConsoleID, "internalIP");

        gc.consoleFunctions.StartClient(publicIP, internalIP, guid, networkID, externalIPv6, getLocalIPv6(), myPassword);
    }

    /// <summary>
    /// Asks the active backend for match lists: console first, then Steam, then Unity matchmaking
    /// once a NetworkMatch component exists. Steam results arrive later through OnGetLobbiesList.
    /// </summary>
    public void ListMatches()
    {
        Debug.Log("ListMatches");
        if (gc.consoleVersion)
        {
            gc.consoleFunctions.RequestLobbyList(gc.sessionDataBig.regionSetting);
        }
        //Prioritize Steam
        else if (gc.sessionDataBig.usingSteam)
        {
            if (SteamManager.Initialized)
            {
                // Steam applies the distance filter to the next RequestLobbyList call; any other
                // region setting adds no filter.
                if (gc.sessionDataBig.regionSetting == "Far")
                {
                    Steamworks.SteamMatchmaking.AddRequestLobbyListDistanceFilter(Steamworks.ELobbyDistanceFilter.k_ELobbyDistanceFilterFar);
                }
                else if (gc.sessionDataBig.regionSetting == "Worldwide")
                {
                    Steamworks.SteamMatchmaking.AddRequestLobbyListDistanceFilter(Steamworks.ELobbyDistanceFilter.k_ELobbyDistanceFilterWorldwide);
                }
                else if (gc.sessionDataBig.regionSetting == "Close")
                {
                    Steamworks.SteamMatchmaking.AddRequestLobbyListDistanceFilter(Steamworks.ELobbyDistanceFilter.k_ELobbyDistanceFilterClose);
                }

                Steamworks.SteamAPICall_t OnGetLobbiesListCall = Steamworks.SteamMatchmaking.RequestLobbyList();
            }
            else
            {
                gc.menuGUI.gameBrowserMessage.text = gc.nameDB.GetName("NotLoggedIntoSteam", "Interface");
            }
        }
        else if (GetComponent<NetworkMatch>() != null)
        {
            GetComponent<NetworkMatch>().ListMatches(0, 100, "", false, 0, 0, OnMatchList);
        }
        else
        {
            Coroutine listMatchesCoroutine = StartCoroutine(ListMatchesAfterTicks());
            myCoroutineList.Add(listMatchesCoroutine);
            myCoroutineNames.Add("ListMatchesAfterTicks");
        }
    }

    /// <summary>
    /// Polls once a frame until a NetworkMatch component is present, then asks for the first page
    /// of up to 100 matches.
    /// </summary>
    IEnumerator ListMatchesAfterTicks()
    {
        Debug.Log("List Matches Late");

        while (GetComponent<NetworkMatch>() == null)
        {
            yield return null;
        }

        GetComponent<NetworkMatch>().ListMatches(0, 100, "", false, 0, 0, OnMatchList);
    }

    /// <summary>
    /// Only a match this instance created is removed; the local state is cleared at once, without
    /// waiting for OnDestroyMatch.
    /// </summary>
    public void DestroyMatch()
    {
        Debug.Log("DestroyMatch");
        if (currentCreatedMatchInfo != null)
        {
            Debug.Log("DestroyMatch2");
            GetComponent<NetworkMatch>().DestroyMatch(currentCreatedMatchInfo.networkId, 0, OnDestroyMatch);
            matchCreated = false;
            currentCreatedMatchInfo = null;
        }
    }



    //Server functions
    public void OnMatchCreate(bool success, string extendedInfo, MatchInfo myMatchInfo)
    {
        if (usingNATTraversal || gc.consoleVersion)
        {
            base.OnMatchCreate(success, extendedInfo, myMatchInfo);
        }
        if (success)
        {
            Debug.Log("Create match succeeded");
            matchCreated = true;

            //Start of SimpleRelay Stuff
            if (!usingNATTraversal && !gc.consoleVersion)
            {
                NetworkServer.Listen(myMatchInfo, 9000);
                Utility.SetAccessTokenForNetwork(myMatchInfo.networkId, myMatchInfo.accessToken);
            }
            //End of SimpleRelay Stuff

            currentCreatedMatchInfo = myMatchInfo;

            if (gc.consoleVersion)
            {
                gc.consoleFunctions.CreateLobby(savedMatchSize);
            }
            else if (gc.sessionDataBig.usingSteam)
            {
                //Server Stuff
                Debug.Log("Registering Steam Lobby");
                Steamworks.SteamAPICall_t OnLobbyCreatedCall = Steamworks.SteamMatchmaking.CreateLobby(Steamworks.ELobbyType.k_ELobbyTypePublic, savedMatchSize);
            }

            // The menu coroutine that checks whether hosting has started is tracked so that
            // StartNewLevel stops it.
            gc.menuGUI.checkForHostStartedCoroutine = gc.menuGUI.StartCoroutine(gc.menuGUI.CheckForHostStarted());
            myCoroutineList.Add(gc.menuGUI.checkForHostStartedCoroutine);
            myCoroutineNames.Add("CheckForHostStarted");

            if (!usingNATTraversal && !gc.consoleVersion)
            {
                StartHost(myMatchInfo);
            }
        }
        else
        {
            Debug.LogError("Create match failed: " + extendedInfo);
            gc.menuGUI.CreateMatchFailed(extendedInfo);
        }
    }

    /// <summary>
    /// Writes a key to the console lobby or the current Steam lobby; with neither backend active
    /// the call does nothing.
    /// </summary>
    public void SetLobbyData(string myKey, string myVal)
    {
        if (gc.consoleVersion)
        {
            gc.consoleFunctions.SetLobbyData(myKey, myVal);
        }
        else if (gc.sessionDataBig.usingSteam)
        {
            Steamworks.SteamMatchmaking.SetLobbyData(myLobby, myKey, myVal);
        }
    }

    // Lobby data and match names are read by every client browsing matches, so a match's password is published as
    // its SHA-256 hash (hex), which a joining client compares with the hash of the password typed in; a match without
    // a password publishes an empty string.
    public static string PasswordHash(string password)
    {
        if (string.IsNullOrEmpty(password))
        {
            return string.Empty;
        }

        using (System.Security.Cryptography.SHA256 sha256 = System.Security.Cryptography.SHA256.Create())
        {
            // BitConverter gives uppercase hex pairs joined by dashes; removing the dashes turns
            // the 32-byte hash into 64 uppercase hex characters.
            return System.BitConverter.ToString(sha256.ComputeHash(System.Text.Encoding.UTF8.GetBytes(password))).Replace("-", string.Empty);
        }
    }

    /// <summary>
    /// The lobby id is stored and CreatedLobby runs whatever the result code is.
    /// </summary>
    private void OnLobbyCreated(Steamworks.LobbyCreated_t result)
    {
        if (result.m_eResult == Steamworks.EResult.k_EResultOK)
        {
            Debug.Log("Lobby created -- SUCCESS!");
        }
        else
        {
            Debug.Log("Lobby created -- failure ...");
        }
        myLobby = (Steamworks.CSteamID)result.m_ulSteamIDLobby;

        CreatedLobby();
    }

    /// <summary>
    /// Publishes the lobby fields the game browser and JoinMatchSteam read. curPlayers starts at 1
    /// for the host and is updated later as clients join or drop.
    /// </summary>
    public void CreatedLobby()
    {
        Debug.Log("OnLobbyCreated: " + externalIP + " - " + Network.player.externalIP);

        SetLobbyData("ipAddress", Network.player.externalIP);
        SetLobbyData("ping", gc.sessionDataBig.fakePing);
        SetLobbyData("port", ""+networkPort);
        SetLobbyData("name", savedMatchName);
        SetLobbyData("hostName", savedHostPlayerName);
        SetLobbyData("version", gc.version);
        SetLobbyData("curPlayers", "1");
        SetLobbyData("maxPlayers", "" + savedMatchSize);
        SetLobbyData("password", PasswordHash(savedMatchPassword));
        SetLobbyData("levelName", gc.floorNameNum);
        if (gc.challenges.Count > 0)
        {
            SetLobbyData("mutator1", gc.challenges[0]);
        }
        else
        {
            SetLobbyData("mutator1", string.Empty);
        }
        if (gc.challenges.Count > 1)
        {
            SetLobbyData("mutator2", gc.challenges[1]);
        }
        else
        {
            SetLobbyData("mutator2", string.Empty);
        }
        if (gc.challenges.Count > 2)
        {
            SetLobbyData("mutator3", gc.challenges[2]);
        }
        else
        {
            SetLobbyData("mutator3", string.Empty);
        }
        // Needs the match created in OnMatchCreate, which runs before this lobby exists.
        SetLobbyData("matchID", currentCreatedMatchInfo.networkId.ToString());
        SetLobbyData("guid", natHelper.guid.ToString());
        SetLobbyData("publicIP", externalIP);
        SetLobbyData("internalIP", hostInternalIP);
    }

    public void OnMatchList(bool success, string extendedInfo, List<MatchInfoSnapshot> matches)
    {
        base.OnMatchList(success, extendedInfo, matches);
        if (success)
        {
            gc.menuGUI.ListMatches(matches);
        }
        else if (!success)
        {
            Debug.LogError("List match failed: " + extendedInfo);
            gc.menuGUI.ListMatchesFailed(extendedInfo);
        }
    }

    /// <summary>
    /// Starts a new listing: both lists are emptied, each lobby id is recorded in Steam's order,
    /// and its data is requested. The answers arrive one by one in OnGetLobbyInfo.
    /// </summary>
    private void OnGetLobbiesList(Steamworks.LobbyMatchList_t result)
    {
        matchesSteam.Clear();
        lobbyIDS.Clear();

        Debug.Log("Listing Matches (Steam)...");
        Debug.Log("Found " + result.m_nLobbiesMatching + " lobbies!");
        if (result.m_nLobbiesMatching == 0)
        {
            gc.menuGUI.gameBrowserMessage.text = gc.nameDB.GetName("NoGamesFound", "Interface");
        }
        else
        {
            gc.menuGUI.gameBrowserMessage.text = string.Empty;
        }
        for (int i = 0; i < result.m_nLobbiesMatching; i++)
        {
            Steamworks.CSteamID lobbyID = Steamworks.SteamMatchmaking.GetLobbyByIndex(i);

            lobbyIDS.Add(lobbyID);
            Steamworks.SteamMatchmaking.RequestLobbyData(lobbyID);
        }
    }

    /// <summary>
    /// Shows a lobby once, when its data arrives and includes a version key. Repeated updates are
    /// skipped, and the first lobby shown gets index 0.
    /// </summary>
    private void OnGetLobbyInfo(Steamworks.LobbyDataUpdate_t result)
    {
        for (int i = 0; i < lobbyIDS.Count; i++)
        {
            if (lobbyIDS[i].m_SteamID == result.m_ulSteamIDLobby)
            {
                if (!matchesSteam.Contains(lobbyIDS[i]) && Steamworks.SteamMatchmaking.GetLobbyData(lobbyIDS[i], "version") != string.Empty)
                {
                    matchesSteam.Add(lobbyIDS[i]);
                    gc.menuGUI.ListIndividualMatchSteam(lobbyIDS[i], matchesSteam.Count-1);
                }
            }
        }
    }

    /// <summary>
    /// When this instance created a match it stops and doesn't join. On the SimpleRelay path the
    /// client start comes after a tracked coroutine begins checking for the connection.
    /// </summary>
    public void OnMatchJoined(bool success, string extendedInfo, MatchInfo myMatchInfo)
    {
        if (usingNATTraversal || gc.consoleVersion)
        {
            base.OnMatchJoined(success, extendedInfo, myMatchInfo);
        }
        if (success)
        {
            Debug.Log("Join match succeeded");
            if (matchCreated)
            {
                Debug.LogWarning("Match already set up, aborting...");
                return;
            }
            if (!usingNATTraversal && !gc.consoleVersion)
            {
                Utility.SetAccessTokenForNetwork(myMatchInfo.networkId, myMatchInfo.accessToken); 
                NetworkClient myClient = new NetworkClient();
                myClient.RegisterHandler(UnityEngine.Networking.MsgType.Connect, OnConnected);

                //Use corountine to check if you are connected/disconnected (once you are connected, you can finish this coroutine)
                gc.menuGUI.checkForInternetConnectCoroutine = gc.menuGUI.StartCoroutine(gc.menuGUI.CheckForInternetConnect());
                myCoroutineList.Add(gc.menuGUI.checkForInternetConnectCoroutine);
                myCoroutineNames.Add("CheckForInternetConnect");

                StartClient(myMatchInfo);
            }
        }
        else
        {
            Debug.LogError("Join match failed " + extendedInfo);
            gc.menuGUI.JoinMatchFailed(extendedInfo);
        }
    }

    private void OnLobbyEntered(Steamworks.LobbyEnter_t result)
    {
        // Both lobby ids are stored whatever the response code is.
        current_lobbyID = result.m_ulSteamIDLobby;
        myLobby = (Steamworks.CSteamID)result.m_ulSteamIDLobby;

        //The response info code - we're interested in k_EChatRoomEnterResponseSuccess, but other values are possible (for example, the room is full or the player was banned from the chat room)
        if (result.m_EChatRoomEnterResponse == (uint)Steamworks.EChatRoomEnterResponse.k_EChatRoomEnterResponseSuccess)
        {
            Debug.Log("Lobby joined!");
        }
        else
        {
            Debug.Log("Failed to join lobby.");
        }
    }

    public void OnDestroyMatch(bool success, string extendedInfo)
    {
        if (usingNATTraversal || gc.consoleVersion)
        {
            base.OnDestroyMatch(success, extendedInfo);
        }
        if (success)
        {
            Debug.Log("Destroy match succeeded");
        }
        else
        {
            Debug.LogError("Destroy match failed " + extendedInfo);
        }
    }

    public void OnConnected(NetworkMessage msg)
    {
        Debug.Log("Connected!");
    }
}
