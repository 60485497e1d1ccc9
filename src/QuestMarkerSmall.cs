/*
 * Mirrors a quest marker or a fixed point (a player, the start or the exit) as an icon on the
 * corner minimap or the big quest-sheet map. Each frame it positions itself from world
 * coordinates, and it can draw a Vectrosity line from a quest-sheet slot to itself. Awake caches
 * references and marks player, start and end icons as simple markers by name. Start then waits,
 * locally or through the synced questMarkerID on clients, and ends in StartReal, which sets
 * reallyStarted; Update does nothing before that. Hover shows a name, and a left click on the big
 * map teleports the sheet's opener through TeleportToMarker, which also serves as a dry-run check.
 * Four SyncVars are changed through Network* properties whose dirty bits drive OnSerialize and
 * OnDeserialize.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using Vectrosity;

[NetworkSettings(channel = 3, sendInterval = 0.1f)]
public partial class QuestMarkerSmall : NetworkBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler
{
	public GameController gc;

	/// <summary>
	/// When set and discovered, TeleportToMarker targets its marker, and SetupLine takes the line's
	/// starting slot from its questSlot.
	/// </summary>
	public Quest quest;
	public QuestMarker questMarker;
	/// <summary>
	/// The server fills this from the QuestMarker's netId in StartReal, so that clients can resolve
	/// the same marker with ClientScene.FindLocalObject.
	/// </summary>
	[SyncVar]
	NetworkInstanceId questMarkerID;
	public Image myImage;
    public Image myImageH;
    public InvInterface invInterface;
    [SyncVar]
    public string markerName;
    [SyncVar]
    public bool minimapBig;
	public Transform tr;
	/// <summary>
	/// lineExists means SetupLine built myLine and RemoveLine has not cleared it since; showingLine
	/// means Update keeps redrawing it. Once RemoveLine clears lineExists, the next qualifying
	/// frame calls SetupLine again.
	/// </summary>
	public bool lineExists, showingLine;
	public VectorLine myLine;
	public Transform questColorIndicatorTr;
	public QuestSlot questSlot;
    public QuestSlotBig questSlotBig;
    public Text myText;
    public GameObject myTextGo;
    public QuestSheet questSheet;
    /// <summary>
    /// Player, start and end icons: they have no QuestMarker to follow, skip the positioning and
    /// line logic in Update, and resolve their teleport target by name.
    /// </summary>
    public bool simpleMarker;
    public PlayfieldObject simpleMarkerObject;
    public CircleCollider2D circleCollider2D;
    public bool highlighted;
    /// <summary>
    /// Set first thing in StartReal; Update returns at once until then.
    /// </summary>
    public bool reallyStarted;
    public Minimap minimap;
    [SyncVar]
    public bool controlledByServer;

    /// <summary>
    /// Big quests use the single questSlotBig and draw only while the sheet opener's bigQuest
    /// equals bigQuest.
    /// </summary>
    public bool isBigQuest;
    public string bigQuest;
    public Color32 orange;

	/// <summary>
	/// Runs before Start, so every cached reference below exists when WaitToStart begins polling.
	/// </summary>
	void Awake()
	{
        gc = GameController.gameController;
		invInterface = gc.mainGUI.transform.Find("Inventory").GetComponent<InvInterface>();
		myImage = GetComponent<Image>();
		tr = transform;
        circleCollider2D = GetComponent<CircleCollider2D>();
        // The icon's label Text is expected as its first child.
        myText = tr.GetChild(0).GetComponent<Text>();
        myTextGo = myText.gameObject;
        questSheet = gc.mainGUI.transform.Find("QuestSheet").GetComponent<QuestSheet>();

        // A simple icon whose parent is named MinimapBig flags itself through the SyncVar setter,
        // which marks the field dirty for sending to clients.
        if (name.Contains("PlayerMarker") || name.Contains("StartingChunk") || name.Contains("EndingChunk"))
        {
            simpleMarker = true;
            if (tr.parent.name == "MinimapBig")
            {
                NetworkminimapBig = true;
            }
        }

        // Outside online multiplayer, player icons get their label here. In coop or four-player
        // mode the bare name PlayerMarker is looked up under the key PlayerMarker1, while
        // PlayerMarker2 and later use their own names as keys.
        if (name.Contains("PlayerMarker") && !gc.multiplayerMode)
        {
            if (gc.coopMode || gc.fourPlayerMode)
            {
                if (name == "PlayerMarker")
                {
                    NetworkmarkerName = gc.nameDB.GetName("PlayerMarker1", "Interface");
                }
                else
                {
                    NetworkmarkerName = gc.nameDB.GetName(name, "Interface");
                }
            }
            else
            {
                NetworkmarkerName = gc.nameDB.GetName(name, "Interface");
            }
        }


        orange = new Color32(253, 112, 0, 255);
	}

	void Start()
	{
		StartCoroutine(WaitToStart());
	}

    /// <summary>
    /// Polls each frame until playerAgent exists. A non-server client whose icon is
    /// server-controlled hands over to ClientWaitToStart. Otherwise it waits for questMarker to be
    /// assigned and calls StartReal, unless that has already run.
    /// </summary>
    IEnumerator WaitToStart()
    {
        while (gc.playerAgent == null)
        {
            yield return null;
        }
        if (!gc.serverPlayer && controlledByServer)
        {
            StartCoroutine(ClientWaitToStart());
        }
        else if (!reallyStarted)
        {
            while (questMarker == null)
            {
                yield return null;
            }
            StartReal();
        }
    }

    /// <summary>
    /// Polls every 0.1 s until the synced id resolves to a local object, then until that
    /// QuestMarker has itself really started, and only then copies its quest. After that it
    /// reparents onto the big or small minimap, so that StartReal picks up the right Minimap;
    /// big-map icons get scale 1.5.
    /// </summary>
    IEnumerator ClientWaitToStart()
    {
        while (questMarker == null)
        {
            var questMarkerObject = ClientScene.FindLocalObject(questMarkerID);
            if (questMarkerObject != null)
            {
                questMarker = questMarkerObject.GetComponent<QuestMarker>();
            }
            yield return new WaitForSeconds(0.1f);
        }
        while (!questMarker.reallyStarted)
        {
            yield return new WaitForSeconds(0.1f);
        }
        quest = questMarker.quest;

        if (minimapBig)
        {
            tr.SetParent(gc.minimapBig.transform);
            tr.localScale = new Vector3(1.5f, 1.5f, 1f);
        }
        else
        {
            tr.SetParent(gc.minimap.transform);
            tr.localScale = new Vector3(1f, 1f, 1f);
        }

        StartReal();
    }

    /// <summary>
    /// On the multiplayer server, non-simple icons publish their QuestMarker's netId for clients.
    /// Start and end icons are named here; player icons were named in Awake. Big-map icons fetch
    /// their ImageH child. minimap comes from the current parent, so any reparenting has to happen
    /// before this call.
    /// </summary>
    public void StartReal()
    {
        reallyStarted = true;

        if (gc.multiplayerMode)
        {
            if (gc.serverPlayer)
            {
                if (!simpleMarker)
                {
                    NetworkquestMarkerID = questMarker.GetComponent<NetworkIdentity>().netId;
                }
            }
        }

        if (name.Contains("PlayerMarker") || name.Contains("StartingChunk") || name.Contains("EndingChunk"))
        {
            simpleMarker = true;
            if (!name.Contains("PlayerMarker"))
            {
                NetworkmarkerName = gc.nameDB.GetName(name, "Interface");
            }
        }
        if (minimapBig)
        {
            myImageH = transform.Find("ImageH").GetComponent<Image>();
        }

        minimap = tr.parent.GetComponent<Minimap>();
    }

	/// <summary>
	/// On the corner minimap the label shows unless the icon currently uses the marker's invis
	/// colour. On the big map it shows only while the GUI is not animating and a keyboard player
	/// opened the sheet. In teleport mode it also runs a dry-run teleport and adds the returned
	/// reason key when that is not Yes.
	/// </summary>
	public void OnPointerEnter(PointerEventData data)
	{
		if (!gc.mainGUI.interfaceAnimPlaying || !minimapBig)
		{
			if (!minimapBig)
			{
                if (questMarker != null)
                {
                    if (myImage.color != questMarker.invis)
                    {
                        invInterface.ShowCursorText(markerName);
                    }
                }
                else
                {
                    invInterface.ShowCursorText(markerName);
                }
			}
            else
            {
                if (gc.mainGUI.questSheetScript.lastOpenedByPlayer != null)
                {
                    if (gc.mainGUI.questSheetScript.lastOpenedByPlayer.controllerType == "Keyboard")
                    {
                        bool canShow = true;
                        if (questMarker != null)
                        {
                            if (myImage.color == questMarker.invis)
                            {
                                canShow = false;
                            }
                        }
                        if (canShow)
                        {
                            invInterface.ShowCursorText(markerName);
                            if (gc.mainGUI.questSheetScript.teleportMessage == "Yes")
                            {
                                string result = TeleportToMarker(gc.mainGUI.questSheetScript.lastOpenedByPlayer, true);
                                if (result != "Yes")
                                {
                                    invInterface.ShowCursorText(markerName, result);
                                }
                            }
                        }
                    }
                }
            }
		}
	}

	public void OnPointerExit(PointerEventData data)
	{
		invInterface.HideCursorText();
	}

    /// <summary>
    /// Only left clicks on big-map icons by a keyboard opener act. With teleport mode on, a dry run
    /// that returns Yes is followed by the real teleport, and any other result plays CantDo; with
    /// it off, the teleport prompt flashes and CantDo plays.
    /// </summary>
    public void OnPointerDown(PointerEventData data)
    {
        if (data.button == PointerEventData.InputButton.Left)
        {
            if (minimapBig)
            {
                if (gc.mainGUI.questSheetScript.lastOpenedByPlayer.controllerType == "Keyboard")
                {
                    if (gc.mainGUI.questSheetScript.teleportMessage == "Yes")
                    {
                        // The test call and the real teleport are both made with the player who
                        // opened the sheet.
                        string result = TeleportToMarker(gc.mainGUI.questSheetScript.lastOpenedByPlayer, true);
                        if (result == "Yes")
                        {
                            TeleportToMarker(gc.mainGUI.questSheetScript.lastOpenedByPlayer, false);
                        }
                        else
                        {
                            gc.audioHandler.Play(gc.playerAgent, "CantDo");
                        }
                    }
                    else
                    {
                        gc.mainGUI.questSheetScript.FlashTeleportMessage();
                        gc.audioHandler.Play(gc.playerAgent, "CantDo");
                    }
                }
            }
        }
    }

    /// <summary>
    /// With testing true it changes nothing and returns Yes or a reason key. With testing false it
    /// hides the opener's quest sheet and then teleports or speaks the refusal, returning Yes
    /// either way. Quest icons need quest.discovered, questless QuestMarkers need playerSeen, and
    /// simple icons pick their target object by name.
    /// </summary>
    public string TeleportToMarker(Agent myAgent, bool testing)
    {
        if (!testing)
        {
            myAgent.mainGUI.HideQuestSheet();
        }
        if (quest != null && name != "StartingChunk" && name != "EndingChunk" && !name.Contains("PlayerMarker"))
        {
            if (quest.discovered)
            {
                if (testing)
                {
                    return myAgent.CanTeleportToObject(questMarker.myObject, false);
                }
                else
                {
                    // When the marker's object is gone, the agent teleports to a location found
                    // near the stored objectPos instead.
                    if (questMarker.myObject != null)
                    {
                        myAgent.TeleportToObject(questMarker.myObject);
                    }
                    else
                    {
                        myAgent.Teleport(myAgent.FindTeleportLocation(questMarker.objectPos));
                    }
                }
            }
            else
            {
                if (testing)
                {
                    return "CantTeleportNoDiscoveries";
                }
                else
                {
                    myAgent.SayDialogue("CantTeleportNoDiscoveries");
                }
            }
        }
        else if (questMarker != null)
        {
            if (!questMarker.playerSeen)
            {
                if (testing)
                {
                    return "CantTeleportNoDiscoveries";
                }
                else
                {
                    myAgent.SayDialogue("CantTeleportNoDiscoveries");
                }
            }
            else
            {
                if (testing)
                {
                    return myAgent.CanTeleportToObject(questMarker.myObject, false);
                }
                else
                {
                    if (questMarker.myObject != null)
                    {
                        myAgent.TeleportToObject(questMarker.myObject);
                    }
                    else
                    {
                        myAgent.Teleport(myAgent.FindTeleportLocation(questMarker.objectPos));
                    }
                }
            }
        }
        else  // simple markers
        {
            // StartReal may not have run yet, so the Minimap is fetched from the parent on demand.
            if (minimap == null)
            {
                minimap = tr.parent.GetComponent<Minimap>();
            }
            // A name not listed here leaves simpleMarkerObject at whatever it held before. Player
            // targets come from the Minimap in online multiplayer and from GameController
            // otherwise; PlayerMarker5 always comes from the Minimap.
            switch (name)
            {
                case "PlayerMarker":
                    if (gc.multiplayerMode)
                    {
                        simpleMarkerObject = minimap.playerMarkerAgent;
                    }
                    else
                    {
                        simpleMarkerObject = gc.playerAgent;
                    }
                    break;
                case "PlayerMarker2":
                    if (gc.multiplayerMode)
                    {
                        simpleMarkerObject = minimap.playerMarker2Agent;
                    }
                    else
                    {
                        simpleMarkerObject = gc.playerAgent2;
                    }
                    break;
                case "PlayerMarker3":
                    if (gc.multiplayerMode)
                    {
                        simpleMarkerObject = minimap.playerMarker3Agent;
                    }
                    else
                    {
                        simpleMarkerObject = gc.playerAgent3;
                    }
                    break;
                case "PlayerMarker4":
                    if (gc.multiplayerMode)
                    {
                        simpleMarkerObject = minimap.playerMarker4Agent;
                    }
                    else
                    {
                        simpleMarkerObject = gc.playerAgent4;
                    }
                    break;
                case "PlayerMarker5":
                    simpleMarkerObject = minimap.playerMarker5Agent;
                    break;
                case "StartingChunk":
                    simpleMarkerObject = gc.startingPoint;
                    break;
                case "EndingChunk":
                    simpleMarkerObject = gc.exitPoint;
                    break;
            }
            if (testing)
            {
                return myAgent.CanTeleportToObject(simpleMarkerObject, false);
            }
            else
            {
                myAgent.TeleportToObject(simpleMarkerObject);
            }
        }

        // Reached after a real teleport or a spoken refusal, and by the non-testing path of every
        // branch.
        return "Yes";
    }

	/// <summary>
	/// Creates a pointless VectorLine on the sheet canvas and registers it in the slot's
	/// questLines; ModifyLine supplies the points. The slot is the quest's own, else questSlotBig
	/// for big quests, else slot index 3. It returns without setting lineExists while another
	/// agent's sheet is shown and the slot is not slot 3, or while a big quest differs from the
	/// opener's, so Update retries every frame.
	/// </summary>
	public void SetupLine()
	{
        // On console builds no line is built and lineExists stays false.
        if (gc.consoleVersion)
        {
            return;
        }
		List<Vector2> points = new List<Vector2>();
        if (quest != null)
        {
            questSlot = quest.questSlot;
        }
        if (questSlot == null)
        {
            if (isBigQuest)
            {
                questSlotBig = questSheet.questSlotBig;
            }
            else
            {
                questSlot = questSheet.questSlot[3];
            }
        }
        if (questSheet.otherAgent != null && questSlot != questSheet.questSlot[3])
        {
            return;
        }
        if (isBigQuest)
        {
            if (questSheet.lastOpenedByPlayer.bigQuest != bigQuest)
            {
                return;
            }
        }

        if (isBigQuest)
        {
            questColorIndicatorTr = questSlotBig.questColorIndicatorTr;
            myLine = new VectorLine("Test", points, questSlotBig.lineTexture, 5f);
            myLine.SetCanvas(questSheet.canvas);
            myLine.material = questSlotBig.lineMaterial;

            questSlotBig.questLines.Add(myLine);
        }
        else
        {
            questColorIndicatorTr = questSlot.questColorIndicatorTr;
            myLine = new VectorLine("Test", points, questSlot.lineTexture, 5f);
            myLine.SetCanvas(questSheet.canvas);
            myLine.material = questSlot.lineMaterial;

            questSlot.questLines.Add(myLine);
        }
        lineExists = true;
	}

	/// <summary>
	/// Colours the line (Blue slots draw cyan, big quests orange; other colour names keep the
	/// previous colour) and moves the indicator to local x = -205 for yellow and big slots. It then
	/// redraws one segment from the indicator's world position to this icon's. It dereferences
	/// myLine and the slot directly, so it may run only after a successful SetupLine.
	/// </summary>
	public void ModifyLine()
	{
        if (gc.consoleVersion)
        {
            return;
        }
        if (isBigQuest)
        {
            myLine.color = orange;
            questSlotBig.questColorIndicatorTr.localPosition = new Vector3(-205, questSlotBig.questColorIndicatorTr.localPosition.y, questSlotBig.questColorIndicatorTr.localPosition.z);
        }
        else
        {
            switch (questSlot.slotColor)
            {
                case "Red":
                    myLine.color = Color.red;
                    break;
                case "Blue":
                    myLine.color = Color.cyan;
                    break;
                case "Magenta":
                    myLine.color = Color.magenta;
                    break;
                case "Yellow":
                    myLine.color = Color.yellow;
                    questSlot.questColorIndicatorTr.localPosition = new Vector3(-205, questSlot.questColorIndicatorTr.localPosition.y, questSlot.questColorIndicatorTr.localPosition.z);
                    break;
            }
        }
        myLine.points2.Clear();
        myLine.points2.Add(new Vector2(questColorIndicatorTr.position.x, questColorIndicatorTr.position.y));
        myLine.points2.Add(new Vector2(tr.position.x, tr.position.y));
        myLine.Draw();
	}

	/// <summary>
	/// Hides the line by emptying its points and redrawing; the VectorLine object stays in the
	/// slot's questLines. lineExists is cleared only when points were present, and an exception
	/// leaves it unchanged. Normal quests also need a questSlot.
	/// </summary>
	public void RemoveLine()
	{
        if (gc.consoleVersion)
        {
            return;
        }
        if (isBigQuest)
        {
            if (myLine != null && lineExists)
            {
                try
                {
                    if (myLine.points2.Count != 0)
                    {
                        myLine.points2.Clear();
                        myLine.Draw();
                        lineExists = false;
                    }
                }
                catch { }
            }
        }
        else
        {
            if (questSlot != null && myLine != null && lineExists)
            {
                try
                {
                    if (myLine.points2.Count != 0)
                    {
                        myLine.points2.Clear();
                        myLine.Draw();
                        lineExists = false;
                    }
                }
                catch { }
            }
        }
	}


    /// <summary>
    /// Clears the line so that it does not stay drawn on the sheet after the icon is gone.
    /// </summary>
    void OnDestroy()
    {
        RemoveLine();
    }

    /// <summary>
    /// Skipped before StartReal, and on the big map whenever the quest-sheet canvas is disabled.
    /// Simple icons only reach the highlighted reset at the end.
    /// </summary>
    public void Update()
    {
        if (!reallyStarted)
        {
            return;
        }
        if (!gc.mainGUI.questSheetScript.canvas.enabled && minimapBig)
        {
            return;
        }
        if (!simpleMarker)
        {
            // Map position is world position / 0.64 times 1.5 on the minimap or 5 on the big map.
            // For example, world (6.4, -3.2) maps to (15, -7.5) on the minimap and (50, -25) on
            // the big map.
            float multiplier = 1.5f;
            if (minimapBig)
            {
                multiplier = 5f;
            }
            if (myImage != null && questMarker != null)
            {
                if (questMarker.colorInvis)
                {
                    // A colorInvis marker is parked at (9000, 9000) rather than having its
                    // GameObject disabled.
                    myImage.rectTransform.anchoredPosition = new Vector2(9000, 9000);
                }
                else
                {
                    // A pure client whose marker has no object and is not server-controlled uses
                    // the stored objectPos; every other case follows the QuestMarker transform.
                    if (gc.multiplayerMode && !gc.serverPlayer && questMarker.myObject == null && !controlledByServer)
                    {
                        myImage.rectTransform.anchoredPosition = new Vector2(questMarker.objectPos.x / 0.64f * multiplier, questMarker.objectPos.y / 0.64f * multiplier);
                    }
                    else
                    {
                        Vector2 pos = (Vector2)questMarker.transform.position;
                        myImage.rectTransform.anchoredPosition = new Vector2(pos.x / 0.64f * multiplier, pos.y / 0.64f * multiplier);
                    }
                }
            }

            // Set when the second, third or fourth player's GUI is animating; any animation on any
            // player's GUI blocks line drawing below.
            bool playingOtherAnim = false;
            bool playingOtherAnim2 = false;
            bool playingOtherAnim3 = false;
            if (gc.coopMode || gc.fourPlayerMode)
            {
                if (gc.mainGUI2.interfaceAnimsPlaying > 0)
                {
                    playingOtherAnim = true;
                }
                if (gc.fourPlayerMode)
                {
                    if (gc.mainGUI3.interfaceAnimsPlaying > 0)
                    {
                        playingOtherAnim2 = true;
                    }
                    if (gc.mainGUI4.interfaceAnimsPlaying > 0)
                    {
                        playingOtherAnim3 = true;
                    }
                }
            }

            // Lines are drawn only for big-map icons of targeted quests, after loading completes,
            // with no GUI animating.
            if (minimapBig && questMarker.target && quest != null && gc.loadComplete && gc.mainGUI.interfaceAnimsPlaying == 0 && !playingOtherAnim && !playingOtherAnim2 && !playingOtherAnim3)
            {
                // SetupLine can return early, hence the second lineExists check instead of an
                // else.
                if (!lineExists)
                {
                    SetupLine();
                }
                if (lineExists)
                {
                    if (isBigQuest)
                    {
                        // showingLine lags one frame: it turns true once the sheet is fully opaque
                        // and the marker visible, and ModifyLine starts on the next frame. Alpha
                        // below 1 or colorInvis removes the line again.
                        if (showingLine)
                        {
                            ModifyLine();
                        }
                        if (questSlotBig.questSheet.canvasGroup.alpha != 1 || questMarker.colorInvis)
                        {
                            if (showingLine)
                            {
                                RemoveLine();
                                showingLine = false;
                            }
                        }
                        else
                        {
                            showingLine = true;
                        }
                    }
                    else
                    {
                        // Normal slots are redrawn only while the slot still holds a quest and
                        // shows its background.
                        if (showingLine && questSlot.quest != null && questSlot.questBackground.enabled)
                        {
                            ModifyLine();
                        }
                        if (questSlot.questSheet.canvasGroup.alpha != 1 || questMarker.colorInvis)
                        {
                            if (showingLine)
                            {
                                RemoveLine();
                                showingLine = false;
                            }
                        }
                        else
                        {
                            showingLine = true;
                        }
                    }
                }

            }
            else
            {
                // Outside the drawing conditions the line is removed only while some player's GUI
                // is animating; otherwise it stays as last drawn.
                if (gc.mainGUI.interfaceAnimsPlaying > 0)
                {
                    RemoveLine();
                }
                else if (gc.coopMode || gc.fourPlayerMode)
                {
                    if (gc.mainGUI2.interfaceAnimsPlaying > 0)
                    {
                        RemoveLine();
                    }
                    else if (gc.fourPlayerMode)
                    {
                        if (gc.mainGUI3.interfaceAnimsPlaying > 0)
                        {
                            RemoveLine();
                        }
                        else if (gc.mainGUI4.interfaceAnimsPlaying > 0)
                        {
                            RemoveLine();
                        }
                    }
                }
            }

            if (minimapBig)
            {
                // The caption shows only when a non-keyboard player opened the sheet, showIconText
                // is on and the text is not empty; keyboard players get the hover label instead.
                if (myText.text != string.Empty && gc.mainGUI.questSheetScript.showIconText && gc.mainGUI.questSheetScript.openedByPlayer != null)
                {
                    if (gc.mainGUI.questSheetScript.openedByPlayer.controllerType != "Keyboard")
                    {
                        myTextGo.SetActive(true);
                    }
                    else
                    {
                        myTextGo.SetActive(false);
                    }
                }
                else
                {
                    myTextGo.SetActive(false);
                }
            }
        }

        // Reset every frame on the big map, so highlighted stays true only if something sets it
        // again each frame.
        if (minimapBig)
        {
            highlighted = false;
        }
    }

    // BELOW THIS IS AUTO GENERATED BY UNET

    private void UNetVersion()
    {
    }

    /// <summary>
    /// Each setter passes its own dirty bit to SetSyncVar: 1 questMarkerID, 2 markerName, 4
    /// minimapBig, 8 controlledByServer. OnSerialize and OnDeserialize test the same bits, so all
    /// three must keep that mapping.
    /// </summary>
    public NetworkInstanceId NetworkquestMarkerID
    {
        get
        {
            return questMarkerID;
        }
        [param: In]
        set
        {
            SetSyncVar(value, ref questMarkerID, 1u);
        }
    }

    public string NetworkmarkerName
    {
        get
        {
            return markerName;
		}
        [param: In]
        set
        {
            SetSyncVar(value, ref markerName, 2u);
        }
    }

    public bool NetworkminimapBig
    {
        get
        {
            return minimapBig;
        }
        [param: In]
        set
        {
            SetSyncVar(value, ref minimapBig, 4u);
        }
    }

    public bool NetworkcontrolledByServer
    {
        get
        {
            return controlledByServer;
        }
        [param: In]
        set
        {
            uint dirtyBit = 8u;
            SetSyncVar(value, ref controlledByServer, dirtyBit);
        }
    }

    /// <summary>
    /// Matches the channel given in the class's NetworkSettings attribute.
    /// </summary>
    public override int GetNetworkChannel()
    {
        return 3;
    }

    /// <summary>
    /// For the initial state it writes all four fields in fixed order and reports a change.
    /// Otherwise it writes the dirty mask once, before the first dirty field, then each dirty field
    /// in bit order. For example, with only markerName and controlledByServer dirty the mask is 10,
    /// followed by a string and a bool. With nothing dirty it still writes the mask and returns
    /// false.
    /// </summary>
    public override bool OnSerialize(NetworkWriter writer, bool forceAll)
    {
        bool result;
        if (forceAll)
        {
            writer.Write(questMarkerID);
            writer.Write(markerName);
            writer.Write(minimapBig);
            writer.Write(controlledByServer);
            result = true;
        }
        else
        {
            bool flag = false;
            if ((base.syncVarDirtyBits & 1u) != 0u)
            {
                if (!flag)
                {
                    writer.WritePackedUInt32(base.syncVarDirtyBits);
                    flag = true;
                }
                writer.Write(questMarkerID);
            }
            if ((base.syncVarDirtyBits & 2u) != 0u)
            {
                if (!flag)
                {
                    writer.WritePackedUInt32(base.syncVarDirtyBits);
                    flag = true;
                }
                writer.Write(markerName);
            }
            if ((base.syncVarDirtyBits & 4u) != 0u)
            {
                if (!flag)
                {
                    writer.WritePackedUInt32(base.syncVarDirtyBits);
                    flag = true;
                }
                writer.Write(minimapBig);
            }
            if ((base.syncVarDirtyBits & 8u) != 0u)
            {
                if (!flag)
                {
                    writer.WritePackedUInt32(base.syncVarDirtyBits);
                    flag = true;
                }
                writer.Write(controlledByServer);
            }
            if (!flag)
            {
                writer.WritePackedUInt32(base.syncVarDirtyBits);
            }
            result = flag;
        }
        return result;
    }

    /// <summary>
    /// Mirrors OnSerialize: the initial state reads all four fields in the same order; otherwise it
    /// reads the mask and then only the fields whose bits are set, in bit order. Any change of
    /// order on either side misaligns every later read.
    /// </summary>
    public override void OnDeserialize(NetworkReader reader, bool initialState)
    {
        if (initialState)
        {
            questMarkerID = reader.ReadNetworkId();
            markerName = reader.ReadString();
            minimapBig = reader.ReadBoolean();
            controlledByServer = reader.ReadBoolean();
            return;
        }
        int num = (int)reader.ReadPackedUInt32();
        if ((num & 1) != 0)
        {
            questMarkerID = reader.ReadNetworkId();
        }
        if ((num & 2) != 0)
        {
            markerName = reader.ReadString();
        }
        if ((num & 4) != 0)
        {
            minimapBig = reader.ReadBoolean();
        }
        if ((num & 8) != 0)
        {
            controlledByServer = reader.ReadBoolean();
        }
	}
}
