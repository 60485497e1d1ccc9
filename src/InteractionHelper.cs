/*
 * Tracks the agents, world objects and items whose sprites overlap this object's 2D trigger. For a
 * player agent it picks the best object and the best item to interact with, highlights the winner
 * and unhighlights the rest, and starts, sends over the network, or stops interactions. Unity's
 * trigger callbacks feed EnterRange and ExitRange, which keep TriggerList current. EnterDetails
 * recomputes closestObject, closestItem and the highlights on each enter, and again during the
 * two-frame window that RefreshMe opens after an exit. UpdateInteractionHelper reads the interact
 * key, prefers closestItem over closestObject, sets interactionObject, and stops the interaction
 * when the agent walks out of range. All of these methods share TriggerList, the closest* fields,
 * the interaction* fields and highlightedObject.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class InteractionHelper : MonoBehaviour {
    /// <summary>
    /// Sprites currently in range. EnterRange keeps it free of duplicates and limits it to the
    /// three sprite tags. Entries can turn null when their object is destroyed, so readers check
    /// for null and UpdateInteractionHelper removes null entries.
    /// </summary>
    public List<GameObject> TriggerList = new List<GameObject>();
    public List<GameObject> UpdatedTriggerList = new List<GameObject>();
    GameController gc;
    /// <summary>
    /// The agent that owns this helper, taken from the parent transform in Start. It is null until
    /// Start runs, and almost every method dereferences it.
    /// </summary>
    Agent agent;
    public Transform tr;
    public GameObject go;

    /// <summary>
    /// Sprite GameObject of the current interaction, or null when idle. UpdateInteractionHelper
    /// only starts a new interaction while this is null.
    /// </summary>
    public GameObject interactionObject;
    public GameObject previousInteractionObject;
    /// <summary>
    /// interactionAgent, interactionObjectReal and interactionItem are cached components of
    /// interactionObject that AfterInteract fills in. While they are set, EnterDetails uses them
    /// instead of looking components up from the sprite hierarchy.
    /// </summary>
    public Agent interactionAgent;
    public ObjectReal interactionObjectReal;
    public Item interactionItem;
    /// <summary>
    /// When true, ExitRangeStopInteract does nothing, and UpdateInteractionHelper ends the
    /// interaction only outside a 30-unit box instead of beyond the 3-unit distance.
    /// </summary>
    public bool interactingFar;
    /// <summary>
    /// When true, UpdateInteractionHelper stops the interaction once the agent leaves a 1.6-unit
    /// box around interactionObject.
    /// </summary>
    public bool interactingCounter;
    public BoxCollider2D boxCollider2D;
    /// <summary>
    /// Blocks the interact key for one UpdateInteractionHelper call; that method resets it to false
    /// at its end.
    /// </summary>
    public bool justThrewItem;
    public GameObject highlightedObject;
    public bool clientInteracting;
    /// <summary>
    /// Set to 0.1 when a multiplayer client sends an interact command. While positive it grows by
    /// Time.deltaTime each update and drops back to 0 once it passes 5, so it stays nonzero for
    /// about 4.9 seconds of updates.
    /// </summary>
    public float interactingLimbo;

    /// <summary>
    /// Awake caches the controller, transform, GameObject and collider. Unity runs it before Start,
    /// so these are ready before agent is.
    /// </summary>
    void Awake() {
        gc = GameController.gameController;
        tr = transform;
        go = gameObject;
        boxCollider2D = GetComponent<BoxCollider2D>();
    }

    void Start() {
        // Assumes the helper is a direct child of the agent object; a missing parent throws here.
        agent = transform.parent.GetComponent<Agent>();
    }

    /// <summary>
    /// Ignores a sprite that is already listed by doing a linear scan, so repeated trigger enters
    /// cannot duplicate it. Objects without one of the three sprite tags are never added.
    /// </summary>
    public void EnterRange(GameObject myObject) {
        for(int i=0; i<TriggerList.Count; i++) {
            if(TriggerList[i] == myObject) {
                return;
            }
        }
        if (myObject.CompareTag("ObjectRealSprite")||myObject.CompareTag("AgentSprite") || myObject.CompareTag("ItemImage")) {
            bool addMe = true;
            if(myObject.CompareTag("AgentSprite")) {
                // An agent sprite sits two levels below its agent root, while this helper sits one
                // level below its own agent. Equal objects therefore mean the sprite is this
                // agent's own.
                if (tr.parent.gameObject == myObject.transform.parent.transform.parent.gameObject) {
                    //Skip yourself
                    addMe = false;
                } else {
                    Agent subAgent = myObject.GetComponent<ObjectSprite>().agent;
                    // Agents fighting or fleeing a fight are left out of the list entirely. They
                    // are not added later unless they trigger an enter again or are rechecked
                    // during a refresh window.
                    if(subAgent.inCombat || subAgent.inFleeCombat) {
                        //Hide them if they're fighting
                        addMe = false;
                    }
                }
            }
            if (addMe) {
                TriggerList.Add(myObject);
            }
        }
    }

    /// <summary>
    /// Winners of the last EnterDetails pass. closestItem holds an ItemImage sprite and
    /// closestObject holds an agent or object sprite.
    /// </summary>
    public GameObject closestObject;
    public GameObject closestItem;
    /// <summary>
    /// Despite the names, these hold the distance of the current best candidate. They reset to 1000
    /// as a value larger than any real distance, so the first passing candidate always beats it.
    /// </summary>
    float highestDistanceObject = 1000;
    float highestDistanceItem = 1000;
    /// <summary>
    /// True only while a RefreshMe coroutine is running, so OnTriggerStay2D re-runs selection for
    /// the remaining overlaps in those frames instead of on every physics step.
    /// </summary>
    bool doRefresh;
    /// <summary>
    /// Written at the end of each UpdateInteractionHelper call with the agent's position at that
    /// moment.
    /// </summary>
    Vector3 previousAgentPos;

    void OnTriggerStay2D(Collider2D other) {
        // Stay fires every physics step for every overlapping collider. Without this gate,
        // EnterDetails would rescan the whole list once per overlap on every step.
        if (doRefresh) {
            EnterDetails(other);
        }
    }

    void OnTriggerEnter2D(Collider2D other) {
        EnterDetails(other);
    }

    /// <summary>
    /// Works in two passes over TriggerList. The first pass scores candidates and picks
    /// closestObject and closestItem. The second pass highlights closestItem, or closestObject when
    /// there is no item, and turns highlights off on every other entry. Each lookup sits in its own
    /// try/catch, so a broken entry logs an error and the loop continues.
    /// </summary>
    void EnterDetails(Collider2D other) {
        EnterRange(other.gameObject);
        // Only a live, free-acting player agent (isPlayer > 0) with something in range recomputes
        // selection. Otherwise only the list is updated and all highlights are left as they were.
        if (agent.isPlayer > 0 && !agent.dead && TriggerList.Count > 0 && !agent.ghost && !agent.chargingForward && !agent.frozen 
            && !agent.disappeared && agent.challengedToFight == 0) {
            // Selection starts over from scratch on every call; earlier winners carry no weight.
            closestObject = null;
            closestItem = null;
            highestDistanceItem = 1000;
            highestDistanceObject = 1000;
            // After the first high-priority candidate is seen, later low-priority candidates fail
            // their checks. A low-priority candidate that won earlier in the list keeps its place
            // until something else beats it.
            bool foundPriorityObject = false;
            // Set by the item branch when the best item cannot fit in the inventory. It lets the
            // next agent or object pass the distance gate, and when one of them passes its checks,
            // closestItem is cleared.
            bool foundCounter = false;
            for (int i=0; i<TriggerList.Count; i++) {
                GameObject myObject = TriggerList[i];
                if (myObject != null) {
                    if (myObject.CompareTag("AgentSprite") || myObject.CompareTag("ObjectRealSprite")) {
                        // Measured to the sprite's own position, not to its parent's.
                        float distanceComparison = Vector2.Distance(agent.tr.position, myObject.transform.position);

                        ObjectReal theObjectReal = null;
                        Agent theAgent = null;
                        bool foundEitherPriorityObject = false;

                        try {
                            if(myObject.CompareTag("ObjectRealSprite")) {
                                // Reuses the cached component when this sprite is the current
                                // interaction, so no hierarchy lookup is needed.
                                if (interactionObject == myObject && interactionObjectReal != null) {
                                    theObjectReal = interactionObjectReal;
                                } else {
                                    // The ObjectReal lives on either the sprite's parent or its
                                    // grandparent, depending on the object.
                                    theObjectReal = myObject.transform.parent.GetComponent<ObjectReal>();
                                    if (theObjectReal == null) {
                                        theObjectReal = myObject.transform.parent.transform.parent.GetComponent<ObjectReal>();
                                    }
                                }
                                // A candidate that is not low priority bypasses the distance gate
                                // below even when it is farther than the current best. It raises
                                // foundPriorityObject only if it is also interactable.
                                if (!foundPriorityObject) {
                                    if (!theObjectReal.lowInteractionPriority) {
                                        foundEitherPriorityObject = true;
                                        if (theObjectReal.interactable) {
                                            foundPriorityObject = true;
                                        }
                                    }
                                }
                            }
                        } catch {
                            Debug.LogError("InteractionHelper Error 1");
                        }
                        try {
                            if (myObject.CompareTag("AgentSprite")) {
                                if (interactionAgent == myObject && interactionAgent != null) {
                                    theAgent = interactionAgent;
                                } else {
                                    theAgent = myObject.transform.parent.transform.parent.GetComponent<Agent>();
                                }
                                // Recomputed on every pass and written back onto the agent: other
                                // non-ghost players and dead agents count as low priority, and
                                // everyone else does not.
                                if (theAgent.isPlayer != 0 && !theAgent.ghost) {
                                    theAgent.lowInteractionPriority = true;
                                } else {
                                    theAgent.lowInteractionPriority = false;
                                }
                                if (theAgent.dead) {
                                    theAgent.lowInteractionPriority = true;
                                }
                                // Any agent that is not low priority becomes a priority candidate,
                                // with no interactable check like the one objects get.
                                if (!foundPriorityObject) {
                                    if (!theAgent.lowInteractionPriority) {
                                        foundEitherPriorityObject = true;
                                        foundPriorityObject = true;
                                    }
                                }
                            }
                        } catch {
                            Debug.LogError("InteractionHelper Error 2");
                        }

                        // The candidate is considered when it is closer than the current best, or
                        // high priority, or an item with a full inventory is pending. Example:
                        // with a best of 2.0, a low-priority candidate at 3.0 is skipped, while a
                        // high-priority one at 3.0 goes on and, if it passes, replaces the best
                        // distance with 3.0.
                        if (distanceComparison < highestDistanceObject || foundEitherPriorityObject || foundCounter) {
                            bool passedChecks = true;

                            try {
                                if (myObject.CompareTag("ObjectRealSprite") && theObjectReal != null) {
                                    // Objects that are not interactable, are burning or are
                                    // temporarily blocked are rejected, and so is every object
                                    // while the agent itself is hidden.
                                    if (!theObjectReal.interactable || theObjectReal.fire != null || theObjectReal.tempNoInteractions) {
                                        passedChecks = false;
                                    }
                                    if (agent.objectMultExtra.hidden) {
                                        passedChecks = false;
                                    }
                                    // A hidden mesh marks an automatic hide spot. Its distance is
                                    // forced to 1000, so it is rejected if a winner already
                                    // exists, and any real candidate later in the list beats it.
                                    if (!theObjectReal.objectMeshRenderer.enabled) {
                                        //make sure we don't immediately step into an automatic hide spot
                                        distanceComparison = 1000;
                                        if (closestObject != null) {
                                            passedChecks = false;
                                        }
                                    }
                                    if (foundPriorityObject) {
                                        if (theObjectReal.lowInteractionPriority) {
                                            passedChecks = false;
                                        }
                                    }
                                    if (passedChecks) {
                                        // Line of sight is required except for the current
                                        // interaction, doors and counters.
                                        if (interactionObject != myObject && !agent.movement.HasLOSObject360(theObjectReal) && theObjectReal.objectName != "Door" && theObjectReal.objectName != "Counter") {
                                            passedChecks = false;
                                        }
                                        //If an object, skip the agent prioritization
                                        foundEitherPriorityObject = false;
                                        // A counter clears the pending full-inventory flag before
                                        // the test below, so a counter never removes the chosen
                                        // item.
                                        if(theObjectReal.objectName == "Counter") {
                                            foundCounter = false;
                                        }

                                        // Any other passing object replaces a full-inventory item:
                                        // closestItem is dropped and the flag consumed.
                                        if (foundCounter) {
                                            //If a counter, skip the item
                                            closestItem = null;
                                            foundCounter = false;
                                        }
                                    }
                                }
                            } catch {
                                Debug.LogError("InteractionHelper Error 3");
                            }
                            try { 
                                // A dead agent fails. A living agent needs line of sight unless it
                                // is the current interaction or a ghost. After a priority
                                // candidate has been found, low-priority agents fail.
                                if (myObject.CompareTag("AgentSprite") || foundCounter) {
                                    if (theAgent != null) {
                                        if (theAgent.dead) {
                                            passedChecks = false;
                                        } else {
                                            if(interactionAgent != theAgent) {
                                                if (!agent.movement.HasLOSObject360(theAgent) && !theAgent.ghost) {
                                                    passedChecks = false;
                                                }
                                            }
                                        }
                                        if (foundPriorityObject) {
                                            if (theAgent.lowInteractionPriority) {
                                                passedChecks = false;
                                            }
                                        }
                                    }
                                }
                                // A passing candidate becomes the winner and its distance becomes
                                // the bar for the rest. An object rejected above never reaches
                                // this point with passedChecks still true.
                                if (passedChecks) {
                                    highestDistanceObject = distanceComparison;
                                    closestObject = myObject;
                                    if (foundCounter) {
                                        closestItem = null;
                                        foundCounter = false;
                                    }
                                }
                            } catch {
                                Debug.LogError("InteractionHelper Error 4");
                            }
                        }
                    } else if (myObject.CompareTag("ItemImage")) {
                        try {
                            Item theItem;
                            if (interactionObject == myObject && interactionItem != null) {
                                theItem = interactionItem;
                            } else {
                                theItem = myObject.transform.parent.GetComponent<Item>();
                            }
                            float distanceComparison = Vector2.Distance(agent.tr.position, theItem.tr.position);
                            // Farther items, items that are not interactable and items of type
                            // "NonItem" are skipped without touching the flags.
                            if (distanceComparison < highestDistanceItem && theItem.interactable && theItem.invItem.itemType != "NonItem") {
                                bool passedChecks = true;
                                // Line of sight is required unless this is the item already being
                                // interacted with.
                                if (interactionItem != theItem && !agent.movement.HasLOSObject360(theItem)) {
                                    passedChecks = false;
                                }
                                // With a full inventory, the item can still win, but only as the
                                // first item and only when no priority object has been seen. It
                                // then raises foundCounter so a later object or agent can replace
                                // it. An item that fits clears the flag.
                                if (!agent.inventory.hasEmptySlotForItem(theItem.invItem)) {
                                    if (closestItem != null || foundPriorityObject) {
                                        passedChecks = false;
                                    } else {
                                        //Prioritize full inventory item message
                                        foundCounter = true;
                                    }
                                } else {
                                    foundCounter = false;
                                }
                                if (passedChecks) {
                                    highestDistanceItem = distanceComparison;
                                    closestItem = myObject;
                                }
                            }
                        } catch {
                            Debug.LogError("InteractionHelper Error 5");
                        }
                    }
                }
            }

            // Second pass: every entry is either highlighted or explicitly turned off.
            // highlightedObject ends up referring to whichever object this loop touched last.
            for(int i=0; i<TriggerList.Count; i++) {
                GameObject myObject = TriggerList[i];
                if (myObject != null) {

                    //Flag this item as our current highlighted object
                    if (myObject == closestItem) {
                        try {
                            // While an item interaction is cached, that item is highlighted
                            // instead of the sprite that won. curShader is indexed per player, so
                            // player 1 reads index 0, and nothing changes if its shader is already
                            // "Normal".
                            if (interactionItem != null) {
                                if (agent.localPlayer && !interactionItem.cantPickUp) {
                                    if (interactionItem.objectSprite.curShader[agent.isPlayer - 1] != "Normal") {
                                        // During cinematics the shader is left alone, but
                                        // highlightedObject is still recorded.
                                        if (!gc.cinematic) {
                                            interactionItem.objectSprite.SetHighlight("Normal", agent);
                                        }
                                        highlightedObject = interactionItem.go;
                                    }
                                }
                            } else {
                                bool passedChecks = true;

                                ObjectSprite showHighlight = myObject.GetComponent<ObjectSprite>();

                                // Items flagged cantPickUp are never highlighted, even when they
                                // were chosen as closestItem.
                                Item tempItem = showHighlight.item;
                                if (tempItem != null) {
                                    if (tempItem.cantPickUp) {
                                        passedChecks = false;
                                    }
                                }
                                if (passedChecks) {
                                    if (!gc.cinematic) {
                                        showHighlight.SetHighlight("Normal", agent);
                                    }
                                    highlightedObject = myObject;
                                }
                            }
                        } catch {
                            Debug.LogError("InteractionHelper Error 6");
                        }
                    } else {

                        //Flag every other object type near us as unhighlighted

                        bool passedChecks = true;

                        // Decides whether an agent is available. An agent without goals, or one
                        // that is dead, fighting, fleeing without being aligned, leaving, hostile,
                        // busy, frozen, hidden or challenged, is not highlighted. When
                        // interactionAgent is set, that agent is tested instead of the sprite's
                        // own.
                        if (myObject.CompareTag("AgentSprite")) {
                            try {
                                Agent subAgent;
                                if (interactionAgent != null) {
                                    subAgent = interactionAgent;
                                } else {
                                    subAgent = myObject.transform.parent.transform.parent.GetComponent<Agent>();
                                }
                                if (subAgent.brain.Goals.Count > 0) {
                                    relStatus subRelStatus = subAgent.relationships.GetRelCode(agent);
                                    if (subAgent.dead || (subAgent.mostRecentGoalCode == goalType.Battle && subAgent.questGiverQuest == null) || (subAgent.mostRecentGoalCode == goalType.Flee && subAgent.questGiverQuest == null && subRelStatus != relStatus.Aligned) || (subAgent.mostRecentGoalCode == goalType.FleeDanger && subAgent.questGiverQuest == null && subRelStatus != relStatus.Aligned) || subAgent.mostRecentGoalCode == goalType.WalkToExit || (subRelStatus == relStatus.Hostile && subAgent.isPlayer == 0) || (subAgent.canWarn != null && !subAgent.gangLeader && !subAgent.copBot) || subAgent.frozen 
                                        || subAgent.isOperating || subAgent.disappeared || (subAgent.objectMultExtra.hidden) || (subAgent.challengedToFight != 0)) {
                                        passedChecks = false;
                                    }
                                } else {
                                    passedChecks = false;
                                }
                            } catch {
                                Debug.LogError("InteractionHelper Error 7");
                            }
                        }
                        // The object is highlighted only when it won, no item won, and the agent
                        // checks above did not fail. Every other case falls through to the
                        // unhighlight branch.
                        if (myObject == closestObject && closestItem == null && passedChecks != false) {
                            PlayfieldObject myPlayfieldObject = null;
                            try {
                                // Resolves the component to highlight. Cached interaction
                                // components come first, then the sprite's parent, then its
                                // grandparent.
                                if (interactionAgent != null) {
                                    myPlayfieldObject = interactionAgent;
                                } else if (interactionObjectReal != null) {
                                    myPlayfieldObject = interactionObjectReal;
                                } else if (interactionItem != null) {
                                    myPlayfieldObject = interactionItem;
                                } else {
                                    myPlayfieldObject = myObject.transform.parent.GetComponent<PlayfieldObject>();
                                }
                                if (myPlayfieldObject == null) {
                                    myPlayfieldObject = myObject.transform.parent.transform.parent.GetComponent<PlayfieldObject>();
                                }
                            } catch {
                                Debug.LogError("InteractionHelper Error 8-1 " + myObject + " - " + myPlayfieldObject);
                            }
                            bool canContinue = true;
                            try {
                                // Counters and bars are highlighted only when canInteractCounter
                                // finds a usable agent behind them.
                                if (myPlayfieldObject.objectName == "Counter" || myPlayfieldObject.objectName == "Bars") {
                                    canContinue = canInteractCounter(myPlayfieldObject);
                                }
                            } catch {
                                Debug.LogError("InteractionHelper Error 8-2 " + myObject + " - " + myPlayfieldObject);
                            }
                            try {
                                //Cannot interact with other players in multiplayer modes.
                                if(gc.coopMode || gc.fourPlayerMode || gc.multiplayerMode) {
                                    Agent checkIfAgent = null;
                                    if (interactionAgent != null) {
                                        checkIfAgent = interactionAgent;
                                    } else {
                                        try {
                                            checkIfAgent = myObject.transform.parent.transform.parent.GetComponent<Agent>();
                                        } catch {

                                        }
                                    }
                                    if(checkIfAgent != null) {
                                        if(checkIfAgent.isPlayer > 0 && !checkIfAgent.ghost) {
                                            canContinue = false;
                                        }
                                    }
                                }
                            } catch {
                                Debug.LogError("InteractionHelper Error 8-3 " + myObject + " - " + myPlayfieldObject);
                            }
                            try {
                                // Highlights only for the local player, only when the object is
                                // interactable and not blocked, and only when nobody else is
                                // interacting with or commanding it.
                                if (agent.localPlayer && myPlayfieldObject.interactable && !myPlayfieldObject.tempNoInteractions) {
                                    if (canContinue && myPlayfieldObject.interactingAgent == null) {
                                        if (myPlayfieldObject.objectSprite.curShader[agent.isPlayer - 1] != "Normal" && myPlayfieldObject.commander == null && !myPlayfieldObject.someoneInteracting) {
                                            if (!gc.cinematic) {
                                                myPlayfieldObject.objectSprite.SetHighlight("Normal", agent);
                                            }
                                            highlightedObject = myPlayfieldObject.go;
                                        }
                                    }
                                }
                            } catch {
                                Debug.LogError("InteractionHelper Error 8-4 " + myObject + " - " + myPlayfieldObject);
                            }
                        } else {
                            // Every entry that is not a winner, including an agent that failed the
                            // availability test, gets its highlight set to "Off" for this agent if
                            // it is interactable.
                            try {
                                //Unhighlight
                                PlayfieldObject myPlayfieldObject = null;
                                if (interactionAgent != null) {
                                    myPlayfieldObject = interactionAgent;
                                } else if (interactionObjectReal != null) {
                                    myPlayfieldObject = interactionObjectReal;
                                } else if (interactionItem != null) {
                                    myPlayfieldObject = interactionItem;
                                } else {
                                    myPlayfieldObject = myObject.transform.parent.GetComponent<PlayfieldObject>();
                                }
                                if (myPlayfieldObject == null) {
                                    myPlayfieldObject = myObject.transform.parent.transform.parent.GetComponent<PlayfieldObject>();
                                }

                                if (myPlayfieldObject.interactable) {
                                    myPlayfieldObject.objectSprite.SetHighlight("Off", agent);
                                    highlightedObject = myPlayfieldObject.go;
                                }
                            } catch {
                                Debug.LogError("InteractionHelper Error 9");
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// A counter or bar is usable only when it has a counterAgent standing within 0.84 units of it
    /// who is alive and available. A missing agent, a farther one (for example at 0.9) or a busy,
    /// hostile or player agent all give false.
    /// </summary>
    public bool canInteractCounter(PlayfieldObject myPlayfieldObject) {
        bool canContinue = true;
        if (myPlayfieldObject.counterAgent != null) {
            Agent jailAgent = myPlayfieldObject.counterAgent;
            if (Vector2.Distance(myPlayfieldObject.tr.position, jailAgent.tr.position) < 0.84f) {
                if (jailAgent.dead) {
                    canContinue = false;
                } else {
                    relStatus subRelStatus = jailAgent.relationships.GetRelCode(agent);
                    // && binds tighter than ||, so the first clause means a battle goal with no
                    // quest, not an and across the whole list.
                    if (jailAgent.mostRecentGoalCode == goalType.Battle && jailAgent.questGiverQuest == null
                        || (jailAgent.mostRecentGoalCode == goalType.Flee && jailAgent.questGiverQuest == null && subRelStatus != relStatus.Aligned)
                        || (jailAgent.mostRecentGoalCode == goalType.FleeDanger && jailAgent.questGiverQuest == null && subRelStatus != relStatus.Aligned)
                        || jailAgent.mostRecentGoalCode == goalType.WalkToExit || (subRelStatus == relStatus.Hostile && jailAgent.isPlayer == 0)
                        || jailAgent.jobCode == jobType.Ruckus || (jailAgent.canWarn != null && !jailAgent.gangLeader && !jailAgent.copBot) || jailAgent.frozen
                        || jailAgent.isOperating || jailAgent.disappeared || jailAgent.interactingAgent != null || (jailAgent.isPlayer > 0)
                        || jailAgent.challengedToFight != 0) {
                        canContinue = false;
                    }
                }
            } else {
                canContinue = false;
            }
        } else {
            canContinue = false;
        }
        return canContinue;
    }

    /// <summary>
    /// After removing the sprite, RefreshMe reopens selection for the remaining overlaps, so
    /// objects that were disabled meanwhile drop out of the highlight. Unity cannot start a
    /// coroutine on an inactive object, hence the activeSelf check.
    /// </summary>
    void OnTriggerExit2D(Collider2D other) {
        ExitRange(other.gameObject);
        if (!agent.disappeared) {
            if (go.activeSelf) {
                StartCoroutine(RefreshMe());
            }
        }
    }

    /// <summary>
    /// Keeps doRefresh true across two frames, then clears it. OnTriggerStay2D re-runs EnterDetails
    /// during that window.
    /// </summary>
    public IEnumerator RefreshMe() {
        //Refresh the list of things we were previously touching to make sure we don't have anything recently disabled
        doRefresh = true;
        yield return null;
        doRefresh = true;
        yield return null;
        doRefresh = false;
    }

    /// <summary>
    /// Removes a sprite from the list, turns its highlight off, stops the interaction if this
    /// sprite was the interaction target, and clears the winner it held. A null argument removes
    /// the first null entry in the list.
    /// </summary>
    public void ExitRange(GameObject myObject) {
        if(myObject == null) {
            TriggerList.Remove(myObject);
        } else if (myObject.CompareTag("ObjectRealSprite") || myObject.CompareTag("AgentSprite") || myObject.CompareTag("ItemImage")) {
            TriggerList.Remove(myObject);

            try {
                // Sprites without an ObjectSprite throw here; the empty catch lets the rest of the
                // cleanup run.
                myObject.GetComponent<ObjectSprite>().SetHighlight("Off", agent);
            } catch {

            }
            highlightedObject = null;

            if (interactionObject != null) {
                if (myObject == interactionObject) {
                    ExitRangeStopInteract();
                }
            }
            // An item sprite can only be closestItem and other sprites only closestObject, so
            // clearing one of them is enough.
            if (closestItem == myObject) {
                closestItem = null;
            } else if (closestObject == myObject) {
                closestObject = null;
            }
        }
    }

    /// <summary>
    /// Does nothing for far interactions. Otherwise it assigns this agent as the target's
    /// interactingAgent immediately before calling StopInteraction. Object sprites resolve the
    /// target through the parent only and agent sprites through the grandparent; item sprites are
    /// not handled here.
    /// </summary>
    public void ExitRangeStopInteract() {
        if (!interactingFar) {
            if (interactionObject.CompareTag("ObjectRealSprite")) {
                //Careful with counters, where the interactionObject is the bars.
                interactionObject.transform.parent.GetComponent<PlayfieldObject>().interactingAgent = agent;
                interactionObject.transform.parent.GetComponent<PlayfieldObject>().StopInteraction();
            } else if (interactionObject.CompareTag("AgentSprite")) {
                interactionObject.transform.parent.transform.parent.GetComponent<PlayfieldObject>().interactingAgent = agent;
                interactionObject.transform.parent.transform.parent.GetComponent<PlayfieldObject>().StopInteraction();
            }
        }
    }

    /// <summary>
    /// Each outer pass removes the first list entry: the foreach exits after one ExitRange call,
    /// before the changed list is enumerated again. The cap of 50 passes means a list of 60 entries
    /// is left with 10.
    /// </summary>
    public void ExitRangeAll() {
        for(int i=0; TriggerList.Count > 0 && i < 50; i++) {
            foreach(GameObject hider in TriggerList) {
                ExitRange(hider);
                break;
            }
        }
    }

    /// <summary>
    /// Gives the availability verdict used when the interact key targets an agent. It refuses dead
    /// agents, agents without goals, busy, hostile, commanded or player agents, and agents that
    /// cannot understand this one. That last case is the only one where this agent says a line of
    /// dialogue.
    /// </summary>
    public bool CanInteractWithAgent(Agent otherAgent) {
        relStatus otherAgentRelstatus = otherAgent.relationships.GetRelCode(agent);
        if (otherAgent.dead) {
            return false;
        } else if (otherAgent.brain.Goals.Count == 0) {
            return false;
        } else if (otherAgent.mostRecentGoalCode == goalType.Battle && otherAgent.questGiverQuest == null
            || (otherAgent.mostRecentGoalCode == goalType.Flee && otherAgent.questGiverQuest == null && otherAgentRelstatus != relStatus.Aligned)
            || (otherAgent.mostRecentGoalCode == goalType.FleeDanger && otherAgent.questGiverQuest == null && otherAgentRelstatus != relStatus.Aligned)
            || otherAgent.mostRecentGoalCode == goalType.WalkToExit || (otherAgentRelstatus == relStatus.Hostile && otherAgent.isPlayer == 0)
            || otherAgent.jobCode == jobType.Ruckus || (otherAgent.canWarn != null && !otherAgent.gangLeader && !otherAgent.copBot) || otherAgent.frozen
            || otherAgent.isOperating || otherAgent.disappeared || otherAgent.objectMultExtra.hidden || (otherAgent.interactingAgent != null) || (otherAgent.commander != null && otherAgent.commander != agent) || (otherAgent.isPlayer > 0 && !otherAgent.ghost)
            || otherAgent.challengedToFight != 0) {
            return false;
        } else if (!agent.CanUnderstandEachOther(otherAgent, true)) {
            agent.SayDialogue("CantSpeakEnglish");
            return false;
        }
        return true;
    }
    /// <summary>
    /// Handles an interact request for this agent. The target must be free and not flagged
    /// someoneInteracting. The request then dispatches on playfieldObjectType, either reporting
    /// InteractSuccess and marking the target as taken, or reporting InteractFail. Items are picked
    /// up through Interact and report neither result here.
    /// </summary>
    public void ClientInteract(PlayfieldObject myObject) {
        Debug.Log("ClientInteract: " + agent + " - " + myObject);
        if(myObject.interactingAgent == null) {
            if(!myObject.someoneInteracting) {
                if (myObject.playfieldObjectType == "Item") {
                    Item myItem = (Item)myObject;
                    if (!myItem.pickingUp) {
                        myItem.Interact(agent);
                    }
                } else if (myObject.playfieldObjectType == "ObjectReal") {
                    ObjectReal myObjectReal = (ObjectReal)myObject;
                    if(!myObjectReal.destroyed && !myObjectReal.destroying) {
                        // A counter also claims its counterAgent, and fails if that agent is busy
                        // or canInteractCounter refuses.
                        if (myObjectReal.counterAgent != null) {
                            if (myObject.counterAgent.someoneInteracting || !canInteractCounter(myObject)) {
                                agent.objectMult.InteractFail(myObject);
                                return;
                            } else {
                                myObjectReal.counterAgent.interactingAgent = agent;
                                myObjectReal.counterAgent.NetworksomeoneInteracting = true;
                            }
                        }
                        agent.objectMult.InteractSuccess(myObjectReal);
                        myObject.interactingAgent = agent;
                        myObject.NetworksomeoneInteracting = true;
                        gc.playerAgent.SetCheckUseWithItemsAgain(myObjectReal);
                        // A successful object or agent interaction grows the trigger to 1.7 by
                        // 1.7, and this method does not shrink it back.
                        boxCollider2D.size = new Vector2(1.7f, 1.7f);
                    } else {
                        agent.objectMult.InteractFail(myObject);
                    }
                } else if (myObject.playfieldObjectType == "Agent") {
                    Agent myAgent = (Agent)myObject;
                    if (!myAgent.dead && myAgent.gettingArrestedByAgent == null && myAgent.objectMult.gettingBitByAgent == null) {
                        agent.objectMult.InteractSuccess(myAgent);
                        myAgent.interactingAgent = agent;
                        myAgent.NetworksomeoneInteracting = true;
                        boxCollider2D.size = new Vector2(1.7f, 1.7f);
                    } else {
                        agent.objectMult.InteractFail(myObject);
                    }
                }
            } else {
                agent.objectMult.InteractFail(myObject);
            }
        } else {
            agent.objectMult.InteractFail(myObject);
        }
    }
    /// <summary>
    /// When none of the three cached components is set, fills in the one that matches
    /// interactionObject's tag from its parent or grandparent. It then shows the name display and
    /// turns off the target's highlight.
    /// </summary>
    public void AfterInteract(PlayfieldObject otherObject) {
        if (interactionObject != null && interactionAgent == null && interactionObjectReal == null && interactionItem == null) { 
            if (interactionObject.CompareTag("ObjectRealSprite")) {
                if (interactionObjectReal == null) {
                    interactionObjectReal = interactionObject.transform.parent.GetComponent<ObjectReal>();
                    if (interactionObjectReal == null) {
                        interactionObjectReal = interactionObject.transform.parent.transform.parent.GetComponent<ObjectReal>();
                    }
                }
            } else if (interactionObject.CompareTag("ItemImage")) {
                if (interactionItem == null) {
                    interactionItem = interactionObject.transform.parent.GetComponent<Item>();
                }
            } else if (interactionObject.CompareTag("AgentSprite")) {
                if (interactionAgent == null) {
                    interactionAgent = interactionObject.transform.parent.transform.parent.GetComponent<Agent>();
                }
            }
        }
        if(interactionObjectReal != null) {
            agent.worldSpaceGUI.ShowObjectNameDisplay();
            interactionObjectReal.SetObjectNameDisplay(agent);
            interactionObjectReal.objectSprite.SetHighlight("Off", agent);
            highlightedObject = null;
        } else if(interactionAgent != null) {
            agent.worldSpaceGUI.ShowObjectNameDisplay();
            agent.worldSpaceGUI.objectNameDisplayText.text = interactionAgent.agentRealName;
            interactionAgent.objectSprite.SetHighlight("Off", agent);
            highlightedObject = null;

            ObjectReal otherObjectReal = null;
            if(otherObject != null) {
                otherObjectReal = otherObject.GetComponent<ObjectReal>();
            }
            if(otherObjectReal != null) {
                // For agent interactions, otherObject is the counter or bar in front of the agent,
                // and its highlight is turned off too.
                if (otherObjectReal.objectName == "Counter" || otherObjectReal.objectName == "Bars") {
                    otherObjectReal.objectSprite.SetHighlight("Off", agent);
                }
            }
        }
    }
    /// <summary>
    /// Runs once per tick. It drops a far-away interaction, cleans up null list entries, handles
    /// the interact key, handles the controller's transparent-inventory case, enforces the counter
    /// and far range boxes, and advances interactingLimbo.
    /// </summary>
    public void UpdateInteractionHelper() {
        bool successfulInput = false;
        //identify if agent moved away from interaction area
        if(interactionObject != null) {
            // Beyond 3 units the interaction stops. ExitRangeStopInteract still skips far
            // interactions, which the 30-unit box below handles.
            if(Vector2.Distance(agent.tr.position, interactionObject.transform.position) > 3) {
                ExitRangeStopInteract();
            }
        }
        //identify if item was hidden/removed
        for (int i = 0; i < TriggerList.Count; i++) {
            if(TriggerList[i] == null) {
                TriggerList.Remove(TriggerList[i]);
            }
        }
        //identify if player pressed interact
        bool justPressedInteract = false;
        // Interact input counts only when no menu, character screen or targeting is open. The
        // inventory must be closed, unless the agent uses a keyboard or the inventory is
        // transparent, and no interface or throw happened this frame.
        if (!gc.mainGUI.openedCharacterSelect && !agent.mainGUI.openedScrollingMenu && !agent.mainGUI.openedScrollingMenuPersonal && !agent.mainGUI.openedCharacterCreation && (agent.controllerType == "Keyboard" || agent.mainGUI.invInterface.transparentInventory || !agent.mainGUI.openedInventory) && !agent.mainGUI.invInterface.justClosedInterface && !agent.mainGUI.invInterface.justPressedInteract && !agent.mainGUI.invInterface.justClosedMainMenu && agent.mainGUI.invInterface.thrownItem == null && !agent.mainGUI.showingTarget && !justThrewItem && !gc.menuGUI.onMenu) {
            // A new interaction needs no current one, no far interaction last frame, no playing
            // interface animation and no melee animation.
            if (interactionObject == null && !agent.wasInteractingFar && agent.mainGUI.interfaceAnimsPlaying == 0 && !agent.melee.attackAnimPlaying) {
                if (TriggerList.Count > 0) {
                    if (!agent.dead) {
                        if (gc.playerControl.keyCheck(buttonType.Interact, agent)) {
                            justPressedInteract = true;
                            //Interact with item
                            if (closestItem != null) {
                                PlayfieldObject checkObject = closestItem.transform.parent.GetComponent<PlayfieldObject>();
                                if (checkObject.interactingAgent == null && !checkObject.someoneInteracting) {
                                    // A multiplayer client checks inventory space itself and sends
                                    // a command by network ID; the host and single player call
                                    // Interact directly. In both cases the refresh window reopens
                                    // so the picked-up item leaves the selection.
                                    if (gc.multiplayerMode && !gc.serverPlayer) {
                                        Item theItem = (Item)checkObject;
                                        if (agent.inventory.hasEmptySlotForItem(theItem.invItem)) {
                                            Debug.Log("CmdInteract Item");
                                            agent.objectMult.CallCmdInteract(checkObject.objectNetID);
                                        } else {
                                            agent.inventory.PlayerFullResponse(agent);
                                        }
                                    } else {
                                        checkObject.Interact(agent);
                                    }
                                    successfulInput = true;
                                    StartCoroutine(RefreshMe());
                                }
                            //Interact with playfield object
                            } else if (closestObject != null) {
                                ObjectReal closestObjectReal = null;
                                if (closestObject.CompareTag("ObjectRealSprite") || closestObject.CompareTag("AgentSprite")) {
                                    bool foundInteraction = false;

                                    if(interactionObject != null && closestObject == interactionObject) {
                                        //Cannot interact with the same object twice
                                    } else if (closestObject.CompareTag("AgentSprite")) {
                                        if (closestObject.transform.parent.transform.parent.GetComponent<PlayfieldObject>().interactable) {
                                            foundInteraction = true;
                                        }
                                    } else {
                                        if (closestObject.transform.parent.GetComponent<PlayfieldObject>().interactable) {
                                            foundInteraction = true;
                                        }
                                    }
                                    if (foundInteraction) {
                                        bool passedChecks = true;

                                        if (closestObject.CompareTag("AgentSprite")) {
                                            Agent closestObjectAgent = closestObject.transform.parent.transform.parent.GetComponent<Agent>();
                                            passedChecks = CanInteractWithAgent(closestObjectAgent);
                                        } else if (closestObject.CompareTag("ObjectRealSprite")) {
                                            closestObjectReal = closestObject.transform.parent.GetComponent<ObjectReal>();
                                            if (closestObjectReal == null) {
                                                closestObjectReal = closestObject.transform.parent.transform.parent.GetComponent<ObjectReal>();
                                            }
                                            // The object is refused when it is busy, blocked or
                                            // commanded by someone else. A counter or bar is also
                                            // refused while another interaction is running.
                                            if (closestObjectReal.someoneInteracting || closestObjectReal.interactingAgent != null || closestObjectReal.tempNoInteractions 
                                                || (closestObjectReal.commander != null && closestObjectReal.commander != agent)
                                                || (interactionObject != null && (closestObjectReal.objectName == "Counter" || closestObjectReal.objectName == "Bars"))) {
                                                passedChecks = false;
                                            }
                                        }
                                        // The interaction range is 1.5 units, so a highlighted
                                        // object farther than that is refused when the key is
                                        // pressed.
                                        if(Vector2.Distance(agent.tr.position, closestObject.transform.position) > 1.5f) {
                                            passedChecks = false;
                                        }
                                        // While hoisting, only an unlocked door without a
                                        // detonator may be used.
                                        if (agent.isHoisting) {
                                            passedChecks = false;
                                            if(closestObjectReal != null) {
                                                if(closestObjectReal.objectName == "Door") {
                                                    Door closestDoor = (Door)closestObjectReal;
                                                    if (!closestDoor.locked && !closestDoor.hasDetonator) {
                                                        passedChecks = true;
                                                    }
                                                }
                                            }
                                        }
                                        // Agents with the CantInteract trait may still use
                                        // elevators and podiums; every other target makes them say
                                        // a line and fail.
                                        if (agent.statusEffects.hasTrait("CantInteract")) {
                                            if(closestObjectReal != null) {
                                                if(closestObjectReal.objectName != "Elevator" && closestObjectReal.objectName != "Podium") {
                                                    agent.SayDialogue("CantInteract");
                                                    passedChecks = false;
                                                }
                                            } else {
                                                agent.SayDialogue("CantInteract");
                                                passedChecks = false;
                                            }
                                        }
                                        // Counters and bars need a usable agent behind them,
                                        // checked again at key press.
                                        if(passedChecks && closestObjectReal != null) {
                                            if (closestObjectReal.objectName == "Counter" || closestObjectReal.objectName == "Bars") {
                                                passedChecks = canInteractCounter(closestObjectReal);
                                            }
                                        }
                                        if (passedChecks) {
                                            if (interactionObject != null && closestObject != interactionObject) {
                                                if (interactionObject.CompareTag("AgentSprite")) {
                                                    interactionObject.transform.parent.transform.parent.GetComponent<PlayfieldObject>().StopInteraction();
                                                } else {
                                                    interactionObject.transform.parent.GetComponent<PlayfieldObject>().StopInteraction();
                                                }
                                            }

                                            // The interaction is recorded before Interact runs, so
                                            // the object's code sees it already set.
                                            interactionObject = closestObject;
                                            previousInteractionObject = closestObject;
                                            if(agent.gun.visibleGun != null) {
                                                agent.gun.HideGun();
                                            }
                                            PlayfieldObject myPlayfieldObject = null;
                                            if (closestObject.CompareTag("AgentSprite")) {
                                                myPlayfieldObject = closestObject.transform.parent.transform.parent.GetComponent<PlayfieldObject>();
                                            } else {
                                                myPlayfieldObject = closestObject.transform.parent.GetComponent<PlayfieldObject>();
                                            }
                                            // A multiplayer client plays immediate interactions
                                            // locally and also sends a command. Other interactions
                                            // are only sent and the method returns, skipping
                                            // successfulInput, AfterInteract and the rest of the
                                            // update. Simple objects are addressed by position,
                                            // others by network ID.
                                            if (gc.multiplayerMode && !gc.serverPlayer && myPlayfieldObject.immediateInteractions && !gc.clientControlling) {
                                                myPlayfieldObject.InteractImmediate(agent);
                                                interactingLimbo = 0.1f;
                                                if(myPlayfieldObject.simpleObject) {
                                                    agent.objectMult.CallCmdInteractSimpleObject(myPlayfieldObject.tr.position);
                                                } else {
                                                    agent.objectMult.CallCmdInteract(myPlayfieldObject.objectNetID);
                                                }
                                            } else {
                                                if (gc.multiplayerMode && !gc.serverPlayer && !gc.clientControlling) {
                                                    interactingLimbo = 0.1f;
                                                    if (myPlayfieldObject.simpleObject) {
                                                        agent.objectMult.CallCmdInteractSimpleObject(myPlayfieldObject.tr.position);
                                                    } else {
                                                        agent.objectMult.CallCmdInteract(myPlayfieldObject.objectNetID);
                                                    }
                                                    return;
                                                }
                                                myPlayfieldObject.Interact(agent);
                                            }
                                            successfulInput = true;
                                            // closestObjectReal is null for agent targets, so the
                                            // counter check inside AfterInteract applies only when
                                            // an object was used.
                                            AfterInteract(closestObjectReal);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        // With a controller and a transparent inventory open, a press that started no interaction
        // makes the inventory opaque. It also sets the interface's justPressedInteract flag, which
        // blocks the interact gate above while it stays set.
        if(!successfulInput) {
            if(agent.controllerType != "Keyboard") {
                if(agent.mainGUI.invInterface.transparentInventory) {
                    if(agent.mainGUI.openedInventory) {
                        bool passedChecks = false;
                        if(justPressedInteract) {
                            passedChecks = true;
                        } else {
                            if(gc.playerControl.keyCheck(buttonType.Interact, agent)) {
                                passedChecks = true;
                            }
                        }
                        if(passedChecks) {
                            agent.mainGUI.invInterface.transparentInventory = false;
                            agent.mainGUI.invInterface.justPressedInteract = true;
                        }
                    }
                }
            }
        }

        //identify if agent moved away from interaction area - close
        if(interactionObject != null) {
            // The box is square, not circular. Example: with the object at (0,0), an agent at
            // (1.7, 0.5) is outside and the interaction stops, even though (1.5, 1.5) is still
            // inside.
            if (interactingCounter) {
                if (agent.tr.position.x > interactionObject.transform.position.x + 1.6f || agent.tr.position.x < interactionObject.transform.position.x - 1.6f
                    || agent.tr.position.y > interactionObject.transform.position.y + 1.6f
                    || agent.tr.position.y < interactionObject.transform.position.y - 1.6f) {

                    if (interactionObject.CompareTag("AgentSprite")) {
                        interactionObject.transform.parent.transform.parent.GetComponent<PlayfieldObject>().StopInteraction();
                    } else {
                        interactionObject.transform.parent.GetComponent<PlayfieldObject>().StopInteraction();
                    }
                }
            }
            //identify if agent moved away from interaction area - far
            if (interactingFar) {
                if (agent.tr.position.x > interactionObject.transform.position.x + 30 || agent.tr.position.x < interactionObject.transform.position.x - 30
                   || agent.tr.position.y > interactionObject.transform.position.y + 30
                    || agent.tr.position.y < interactionObject.transform.position.y - 30) {

                    if (interactionObject.CompareTag("AgentSprite")) {
                        interactionObject.transform.parent.transform.parent.GetComponent<PlayfieldObject>().StopInteraction();
                    } else {
                        interactionObject.transform.parent.GetComponent<PlayfieldObject>().StopInteraction();
                    }
                }
            }
        }

        // The throw block lasts for one update only.
        justThrewItem = false;
        previousAgentPos = agent.tr.position;

        // Counts time since the interact command was sent; after 5 seconds it resets to 0.
        if(interactingLimbo > 0) {
            interactingLimbo += Time.deltaTime;
            if(interactingLimbo > 5) {
                interactingLimbo = 0;
            }
        }
    }
}
