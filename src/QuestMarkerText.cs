/*
 * Shows a localized text label that floats above the object a quest marker is attached to. Awake
 * caches components, then Start waits for the player agent. From there, a client whose label is
 * server-controlled finds the marker through its synced network id; otherwise the code waits for
 * questMarker to be assigned. StartReal then picks a label key from the home base marker type or
 * the quest type. LateUpdate moves the label above the object each frame, sets its visibility, and
 * on clients applies any new key synced from the server.
 */
using Rewired;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Networking.NetworkSystem;
using UnityEngine.SceneManagement;

/// <summary>
/// Channel 3 here matches the value GetNetworkChannel returns; updates go out at most every 0.1
/// seconds.
/// </summary>
[NetworkSettings (channel = 3, sendInterval = 0.1f)]
public class QuestMarkerText : NetworkBehaviour
{
    public GameController gc;

    public UnityEngine.UI.Text myText;
    public UnityEngine.CanvasGroup canvasGroup;
    public Canvas canvas;

    public PlayfieldObject playfieldObject;

    public Transform tr;
    public GameObject go;

    public Quest quest;
    public QuestMarker questMarker;
    /// <summary>
    /// The server writes this through NetworkquestMarkerID in StartReal so clients can look up the
    /// marker object.
    /// </summary>
    [SyncVar]
    NetworkInstanceId questMarkerID;

    public bool reallyStarted;

    /// <summary>
    /// When true on a client, startup goes through ClientWaitToStart instead of waiting for
    /// questMarker to be assigned locally.
    /// </summary>
    [SyncVar]
    public bool controlledByServer;

    /// <summary>
    /// Holds the name key, not the localized string, so each client localizes it itself through
    /// SetText.
    /// </summary>
    [SyncVar]
    public string currentText;
    /// <summary>
    /// The last key applied locally; LateUpdate compares it with currentText to detect a change
    /// from the server.
    /// </summary>
    public string previousText;

    public bool isBigQuest;
    public string bigQuestType;

    void Awake ()
    {
        gc = GameController.gameController;
        tr = transform;
        go = this.gameObject;

        // Needs a child named "QuestMarkerTextReal" with a Text component, and the CanvasGroup
        // must sit on that same child.
        myText = tr.Find ("QuestMarkerTextReal").GetComponent <UnityEngine.UI.Text> ();
        canvasGroup = myText.GetComponent <CanvasGroup> ();
    }

    void Start ()
    {
        StartCoroutine (WaitToStart ());
    }

    IEnumerator WaitToStart ()
    {
        while (gc.playerAgent == null)
        {
            yield return null;
        }

        // Only a non-server player with a server-controlled label takes the client path; any other
        // player waits for questMarker, unless it has already started.
        if (!gc.serverPlayer && controlledByServer)
        {
            StartCoroutine (ClientWaitToStart ());
        }
        else if (!reallyStarted)
        {
            while (questMarker == null)
            {
                yield return null;
            }

            StartReal ();
        }
    }

    IEnumerator ClientWaitToStart ()
    {
        GameObject myGo = null;

        // FindLocalObject gives null until the marker has spawned locally, so this polls every 0.1
        // seconds; as a do-while it waits at least once, even if questMarker is already set.
        do
        {
            if (questMarker == null)
            {
                myGo = ClientScene.FindLocalObject (questMarkerID);

                if (myGo != null)
                {
                    questMarker = myGo.GetComponent <QuestMarker> ();
                }
            }
            
            yield return new WaitForSeconds (0.1f);
        }while (questMarker == null);

        // Waits for the marker's own startup so that its quest and myObject are filled before they
        // are copied.
        while (!questMarker.reallyStarted)
        {
            yield return null;
        }

        quest = questMarker.quest;
        playfieldObject = questMarker.myObject;

        tr.SetParent (gc.worldSpaceGUI.questMarkerTextNest.transform);

        StartReal ();
    }

    public void StartReal ()
    {
        reallyStarted = true;

        // Setting the id through the property marks dirty bit 1, so the id reaches clients in
        // OnSerialize.
        if (gc.multiplayerMode && gc.serverPlayer)
        {
            NetworkquestMarkerID = questMarker.GetComponent <NetworkIdentity> ().netId;
        }

        if (gc.changeFont)
        {
            gc.SetFont (myText);
        }

        canvas = GetComponent <Canvas> ();
        // Overrides the parent canvas ordering and draws the label at order -1.
        canvas.overrideSorting = true;
        canvas.sortingOrder = -1;

        // Home base markers return early, so the quest switch below is never reached and quest is
        // not read.
        if (questMarker.homeBaseMarkerType != string.Empty)
        {
            myText.text = gc.nameDB.GetName (questMarker.homeBaseMarkerType, "Interface");

            if (questMarker.homeBaseMarkerType == "CreateACharacterMarker" || questMarker.homeBaseMarkerType == "SetSeedMarker")
            {
                // These texts are assigned directly rather than through SetText, so currentText is
                // not synced for home base markers.
                myText.text += "\n(" + gc.nameDB.GetName ("ComingSoon", "Interface") + ")";
            }

            return;
        }

        // Each case passes a name key to SetText; a questType with no case leaves the text as it
        // was.
        switch (quest.questType)
        {
            case "Kill":
            SetText ("KillMarker");
            break;
            case "KillAll":
            SetText ("KillAllMarker");
            break;
            case "KillAndRetrieve":
            
            if (quest.triggerPoint == 0)
            {
                SetText ("KillAndRetrieveMarker");
            }
            else
            {
                SetText ("KillAndRetrieveMarker");
            }
            
            break;
            case "Destroy":
            SetText ("DestroyMarker");
            break;
            case "DestroyAll":
            SetText ("DestroyMarker");
            break;
            case "DestroyAndRetrieve":

            // A triggerPoint of 0 shows the combined marker; any other value, for example 1, shows
            // the retrieve-only key.
            if (quest.triggerPoint == 0)
            {
                SetText ("DestroyAndRetrieveMarker");
            }
            else
            {
                SetText ("RetrieveMarker");
            }
            
            break;
            case "FreeSlave":
            SetText ("FreeSlaveMarker");
            break;
            case "GiveStatusEffect":
            SetText ("GiveStatusEffectMarker");
            break;
            case "PrisonBreak":
            SetText ("PrisonBreakMarker");
            break;
            case "PlantItem":
            SetText ("PlantItemMarker");
            break;
            case "Rescue":

            // Only the marker on questTarget1 gets text; the others are blanked without changing
            // the synced key.
            if (questMarker.myObject == quest.questTarget1)
            {
                SetText ("RescueMarker");
            }
            else
            {
                myText.text = string.Empty;
            }

            break;
            case "Retrieve":
            SetText ("RetrieveMarker");
            break;
            case "UseObject":
            SetText ("UseObjectMarker");
            break;
            case "UseAll":
            SetText ("UseAllMarker");
            break;
            case "FindBombs":
            SetText ("FindBombsMarker");
            break;
            case "MayorQuest":

            // A triggerPoint of 0 or 1 gives MayorQuestMarker; 2 or higher gives
            // PodiumQuestMarker.
            if (quest.triggerPoint == 0 || quest.triggerPoint == 1)
            {
                SetText ("MayorQuestMarker");
            }
            else
            {
                SetText ("PodiumQuestMarker");
            }

            break;
        }

        if (isBigQuest)
        {
            // Clears the text chosen by the switch above and syncs an empty key.
            SetText (string.Empty);

            switch (bigQuestType)
            {
                case "Gangbanger":

                break;
            }
        }
    }

    public void SetText (string newText)
    {
        // An empty key skips the name lookup. Both the synced and the local copies keep the raw
        // key, which stops LateUpdate from applying it again.
        if (newText == string.Empty)
        {
            myText.text = string.Empty;
        }
        else
        {
            myText.text = gc.nameDB.GetName (newText, "Interface");
        }

        NetworkcurrentText = newText;
        previousText = newText;
    }

    void LateUpdate ()
    {
        // A client hides the label while the object is missing; the server does not take this
        // branch.
        if (playfieldObject == null && !gc.serverPlayer)
        {
            canvasGroup.alpha = 0;
            return;
        }

        if (reallyStarted)
        {
            // These checks run in order, so a later match overrides an earlier one: big quests and
            // home base markers are always shown, and a quest still "NotAccepted" is hidden.
            if (canvasGroup.alpha == 0 && !gc.serverPlayer)
            {
                canvasGroup.alpha = 1;
            }

            if (isBigQuest)
            {
                canvasGroup.alpha = 1;
            }
            else if (questMarker.homeBaseMarkerType != string.Empty && questMarker.homeBaseMarkerType != null)
            {
                canvasGroup.alpha = 1;
            }
            else if (quest != null && quest.questStatus == "NotAccepted")
            {
                canvasGroup.alpha = 0;
            }

            // Takes x from the sprite and lifts y by 1.2 plus (scale.x / 1.6 - 0.625): a scale of
            // 1 gives 1.2, a scale of 1.6 gives 1.575. z stays at -8.
            tr.position = new Vector3 (playfieldObject.objectSprite.tr.position.x, playfieldObject.tr.position.y + 1.2f + ((playfieldObject.objectSprite.tr.localScale.x / 1.6f) - 0.625f), -8);
            
            if (gc.fourPlayerMode && gc.splitScreen)
            {
                tr.localScale = new Vector3 (0.8f, 0.8f, 1);
            }
            else
            {
                tr.localScale = new Vector3 (1, 1, 1);
            }

            if (!gc.serverPlayer)
            {
                // Runs once per change, because SetText also updates previousText.
                if (currentText != previousText)
                {
                    SetText (currentText);
                }
            }
        }
    }

    void UNetVersion ()
    {}

    /// <summary>
    /// Each setter passes through SetSyncVar with its own bit (1, 2 or 4), and OnSerialize and
    /// OnDeserialize test those same bits.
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
            SetSyncVar (value, ref questMarkerID, 1u);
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
            SetSyncVar (value, ref controlledByServer, 2u);
        }
    }

    public string NetworkcurrentText
    {
        get
        {
            return currentText;
        }

        [param: In]
        set
        {
            SetSyncVar (value, ref currentText, 4u);
        }
    }

    public override int GetNetworkChannel ()
    {
        return 3;
    }

    /// <summary>
    /// forceAll writes all three fields with no mask. Otherwise the dirty mask is written once,
    /// before the first dirty field, and the fields follow in bit order. For example, bits 5 give
    /// the mask, then questMarkerID, then currentText. With nothing dirty, only the mask 0 is
    /// written and the method returns false.
    /// </summary>
    public override bool OnSerialize (NetworkWriter writer, bool forceAll)
    {
        if (forceAll)
        {
            writer.Write (questMarkerID);
            writer.Write (controlledByServer);
            writer.Write (currentText);
            return true;
        }

        bool flag = false;

        if ((base.syncVarDirtyBits & 1u) != 0u)
        {
            if (!flag)
            {
                writer.WritePackedUInt32 (base.syncVarDirtyBits);
                flag = true;
            }

            writer.Write (questMarkerID);
        }

        if ((base.syncVarDirtyBits & 2u) != 0u)
        {
            if (!flag)
            {
                writer.WritePackedUInt32 (base.syncVarDirtyBits);
                flag = true;
            }

            writer.Write (controlledByServer);
        }

        if ((base.syncVarDirtyBits & 4u) != 0u)
        {
            if (!flag)
            {
                writer.WritePackedUInt32 (base.syncVarDirtyBits);
                flag = true;
            }

            writer.Write (currentText);
        }

        if (!flag)
        {
            writer.WritePackedUInt32 (base.syncVarDirtyBits);
        }

        return flag;
    }

    /// <summary>
    /// Must read back in the same order OnSerialize writes. The fields are assigned directly rather
    /// than through the properties, so reading marks nothing dirty; for example, a mask of 4 reads
    /// only currentText.
    /// </summary>
    public override void OnDeserialize (NetworkReader reader, bool initialState)
    {
        if (initialState)
        {
            questMarkerID = reader.ReadNetworkId ();
            controlledByServer = reader.ReadBoolean ();
            currentText = reader.ReadString ();
            return;
        }

        int num = (int)reader.ReadPackedUInt32 ();

        if ((num & 1) != 0)
        {
            questMarkerID = reader.ReadNetworkId ();
        }

        if ((num & 2) != 0)
        {
            controlledByServer = reader.ReadBoolean ();
        }

        if ((num & 4) != 0)
        {
            currentText = reader.ReadString ();
        }
    }
}
