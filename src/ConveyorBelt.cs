/*
 * Pushes items and agents along one compass direction while they overlap this belt's trigger, and
 * animates the belt by showing one of eight sprite frames at a time. Start registers the belt with
 * gc, chooses a sprite collection from the chunk description, turns the direction letter into a
 * unit vector and a force, and caches eight mesh renderers per image. The Unity trigger callbacks
 * do the rest: EnterRange and ExitRange keep the on-belt lists and over-hole flags, filtered by
 * multiplayer role, and OnTriggerStay2D applies the force on every physics step. FixedUpdate steps
 * the frames every 0.05 seconds, and TurnOff disables the belt's networked functional flag and
 * extras.
 */
using UnityEngine;
using UnityEngine.Networking;
using System.Collections.Generic;

public class ConveyorBelt : PlayfieldObject
{
    /// <summary>
    /// Looked up from gc.scriptObject in Start.
    /// </summary>
    public TileInfo tileInfo;
    public PlayfieldObject playfieldObject;
    /// <summary>
    /// Agents that passed the multiplayer filter in EnterRange; ExitRange removes them on every
    /// peer.
    /// </summary>
    public List<Agent> agentsOnBelt = new List<Agent>();
    /// <summary>
    /// Items are added only on the server or in single player, but ExitRange removes them on every
    /// peer before it checks the role.
    /// </summary>
    public List<Item> itemsOnBelt = new List<Item>();
    public List<Agent> removeAgentList = new List<Agent>();
    public List<Item> removeItemList = new List<Item>();
    public int agentsInHole;
    /// <summary>
    /// Disabled by TurnOff when one is assigned.
    /// </summary>
    public BoxCollider2D noWalkZone;
    /// <summary>
    /// Expected to be "N", "S", "E" or "W". Any other value leaves moveDir at zero, so the belt
    /// pushes nothing and its exit impulse is zero, while the animation still runs in forward
    /// order.
    /// </summary>
    public string direction;
    /// <summary>
    /// Overwritten with 4 in Start, so an inspector value has no effect. It scales both the
    /// per-step push and the exit impulse.
    /// </summary>
    public float beltSpeed;
    public Vector2 moveDir;
    /// <summary>
    /// moveDir times beltSpeed, cached once in Start; for "E" this is (4, 0).
    /// </summary>
    public Vector2 myForce;
    /// <summary>
    /// Set for "S" and "E" only. It makes FixedUpdate show the frames in descending renderer order,
    /// so the stripes visibly travel along the push direction.
    /// </summary>
    public bool reverseDir;
    public float minX;
    public float maxX;
    public float minY;
    public float maxY;
    public tk2dSpriteCollectionData conveyorBeltSprites;
    public tk2dSpriteCollectionData conveyorBeltMallSprites;
    /// <summary>
    /// Holds eight renderers per image in child order, so image i owns indices i*8 through i*8+7.
    /// FixedUpdate indexes on that layout.
    /// </summary>
    public List<MeshRenderer> meshRendererList = new List<MeshRenderer>();
    /// <summary>
    /// Each entry needs at least eight children, each carrying both a tk2dSprite and a
    /// MeshRenderer, because Start reads children 0 to 7 directly.
    /// </summary>
    public List<GameObject> imageList = new List<GameObject>();
    /// <summary>
    /// Accumulates step time and is cleared whenever the frame advances.
    /// </summary>
    public float animTimer;
    /// <summary>
    /// Current animation frame, always kept between 0 and 7 by the wrap in FixedUpdate.
    /// </summary>
    public int myFrame;

    protected override void Awake()
    {
        base.Awake();
    }
    void Start()
    {
        // Adds this belt to the game controller's shared belt list so other code can reach every
        // belt.
        gc.conveyorBeltList.Add(this);
        tileInfo = gc.scriptObject.GetComponent<TileInfo>();

        NetworkobjectName = "ConveyorBelt";
        beltSpeed = 4f;
        //set sprite

        tk2dSpriteCollectionData spriteForBelt = conveyorBeltSprites;
        // Mall chunks get the mall sprite collection and no ambient sound. All other chunks keep
        // the default sprites and start the belt ambient audio through the inherited coroutine.
        if (startingChunkRealDescription != "Mall")
        {
            ambientAudio = "ConveyorBelt";
            specialCaseAmbient = true;
            StartCoroutine(WaitToStartAmbientAudio());
        }
        else
        {
            spriteForBelt = conveyorBeltMallSprites;
        }
        // The vectors are already unit length, so .normalized leaves them unchanged. There is no
        // default branch, so an unknown letter keeps moveDir at zero and reverseDir at false.
        switch (direction)
        {
            case "N":
                moveDir = Vector2.up.normalized;
                break;
            case "S":
                moveDir = Vector2.down.normalized;
                reverseDir = true;
                break;
            case "E":
                moveDir = Vector2.right.normalized;
                reverseDir = true;
                break;
            case "W":
                moveDir = Vector2.left.normalized;
                break;
        }
        // Computed only after beltSpeed is set above. Changing beltSpeed later does not update the
        // cached force, although ExitRange reads beltSpeed live.
        myForce = moveDir * beltSpeed;

        // The caching order here must match both the sprite assignment below and the i*8+k
        // indexing in FixedUpdate. Reordering the children would show the wrong frames.
        for (int i = 0; i < imageList.Count; i++)
        {
            meshRendererList.Add(imageList[i].transform.GetChild(0).GetComponent<MeshRenderer>());
            meshRendererList.Add(imageList[i].transform.GetChild(1).GetComponent<MeshRenderer>());
            meshRendererList.Add(imageList[i].transform.GetChild(2).GetComponent<MeshRenderer>());
            meshRendererList.Add(imageList[i].transform.GetChild(3).GetComponent<MeshRenderer>());
            meshRendererList.Add(imageList[i].transform.GetChild(4).GetComponent<MeshRenderer>());
            meshRendererList.Add(imageList[i].transform.GetChild(5).GetComponent<MeshRenderer>());
            meshRendererList.Add(imageList[i].transform.GetChild(6).GetComponent<MeshRenderer>());
            meshRendererList.Add(imageList[i].transform.GetChild(7).GetComponent<MeshRenderer>());

            // Horizontal belts use sprite ids 8 to 15 and vertical belts use ids 0 to 7, so child
            // k gets id k+8 or k. Every child is loaded up front, and animation only toggles
            // renderers.
            if (direction == "E" || direction == "W")
            {
                imageList[i].transform.GetChild(0).GetComponent<tk2dSprite>().SetSprite(spriteForBelt, 8);
                imageList[i].transform.GetChild(1).GetComponent<tk2dSprite>().SetSprite(spriteForBelt, 9);
                imageList[i].transform.GetChild(2).GetComponent<tk2dSprite>().SetSprite(spriteForBelt, 10);
                imageList[i].transform.GetChild(3).GetComponent<tk2dSprite>().SetSprite(spriteForBelt, 11);
                imageList[i].transform.GetChild(4).GetComponent<tk2dSprite>().SetSprite(spriteForBelt, 12);
                imageList[i].transform.GetChild(5).GetComponent<tk2dSprite>().SetSprite(spriteForBelt, 13);
                imageList[i].transform.GetChild(6).GetComponent<tk2dSprite>().SetSprite(spriteForBelt, 14);
                imageList[i].transform.GetChild(7).GetComponent<tk2dSprite>().SetSprite(spriteForBelt, 15);
            }
            else
            {
                imageList[i].transform.GetChild(0).GetComponent<tk2dSprite>().SetSprite(spriteForBelt, 0);
                imageList[i].transform.GetChild(1).GetComponent<tk2dSprite>().SetSprite(spriteForBelt, 1);
                imageList[i].transform.GetChild(2).GetComponent<tk2dSprite>().SetSprite(spriteForBelt, 2);
                imageList[i].transform.GetChild(3).GetComponent<tk2dSprite>().SetSprite(spriteForBelt, 3);
                imageList[i].transform.GetChild(4).GetComponent<tk2dSprite>().SetSprite(spriteForBelt, 4);
                imageList[i].transform.GetChild(5).GetComponent<tk2dSprite>().SetSprite(spriteForBelt, 5);
                imageList[i].transform.GetChild(6).GetComponent<tk2dSprite>().SetSprite(spriteForBelt, 6);
                imageList[i].transform.GetChild(7).GetComponent<tk2dSprite>().SetSprite(spriteForBelt, 7);
            }
        }
    }
    /// <summary>
    /// All bookkeeping for a new overlap goes through EnterRange.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        EnterRange(other.gameObject);
    }

    /// <summary>
    /// Runs on every physics step of the overlap. It pushes any tagged Item or Agent in the
    /// trigger, whether or not EnterRange added it to a list, and it skips the push while the belt
    /// is not functional.
    /// </summary>
    void OnTriggerStay2D(Collider2D other)
    {
        if (!functional)
        {
            return;
        }
        if (other.CompareTag("Item"))
        {
            ItemMove(other.GetComponent<Item>());
        }
        else if (other.CompareTag("Agent"))
        {
            AgentMove(other.GetComponent<Agent>());
        }
    }
    void OnTriggerExit2D(Collider2D other)
    {
        ExitRange(other.gameObject);
    }

    /// <summary>
    /// Does nothing until gc.loadComplete, so objects that overlap during level setup are never
    /// listed or flagged. It tags items and agents as over a hole and records them.
    /// </summary>
    public void EnterRange(GameObject myObject)
    {
        if (!gc.loadComplete)
        {
            return;
        }
        if (myObject.CompareTag("Item"))
        {
            Item myItem = myObject.GetComponent<Item>();
            // In multiplayer only the server tracks items; clients return before flagging or
            // listing them.
            if (gc.multiplayerMode)
            {
                if (!gc.serverPlayer)
                {
                    return;
                }
            }
            myItem.overHole = true;
            itemsOnBelt.Add(myItem);
        }
        else if (myObject.CompareTag("Agent"))
        {
            Agent myAgent = myObject.GetComponent<Agent>();
            // The server tracks non-player agents (isPlayer 0) and its own local player. A client
            // tracks only its own local player. Remote players are left to their own peer.
            if (gc.multiplayerMode)
            {
                if (gc.serverPlayer)
                {
                    if (myAgent.isPlayer != 0 && !myAgent.localPlayer)
                    {
                        return;
                    }
                }
                else
                {
                    if (!myAgent.localPlayer)
                    {
                        return;
                    }
                }
            }
            // The agent is flagged before it is listed. ExitRange reverses both steps.
            myAgent.SetOverHole(true);
            agentsOnBelt.Add(myAgent);
        }
    }
    /// <summary>
    /// Unlike EnterRange, this has no load check or role filter for the list removal and flag
    /// clearing. Removing an object that was never listed just leaves the list unchanged.
    /// </summary>
    public void ExitRange(GameObject myObject)
    {
        if (myObject.CompareTag("Item"))
        {
            Item myItem = myObject.GetComponent<Item>();
            itemsOnBelt.Remove(myItem);
            myItem.overHole = false;
            // Only the server, or a single-player game, gives the exit push to an item leaving the
            // belt.
            if (gc.multiplayerMode)
            {
                if (!gc.serverPlayer)
                {
                    return;
                }
            }

            // This local moveDir shadows the moveDir field, so the exit impulse is computed from
            // direction alone.
            Vector2 moveDir = new Vector2(0, 0);
            switch (direction)
            {
                case "N":
                    moveDir = Vector2.up;
                    break;
                case "S":
                    moveDir = Vector2.down;
                    break;
                case "E":
                    moveDir = Vector2.right;
                    break;
                case "W":
                    moveDir = Vector2.left;
                    break;
            }
            // A single AddForce call of beltSpeed times 24, which is 96 at the set speed, applied
            // along the belt's direction. For "W" the force is (-96, 0), giving the item a shove
            // as it leaves.
            myItem.rb.AddForce(moveDir.normalized * beltSpeed * 24);
        }
        else if (myObject.CompareTag("Agent"))
        {
            Agent myAgent = myObject.GetComponent<Agent>();
            agentsOnBelt.Remove(myAgent);
            myAgent.SetOverHole(false);
            // Undoes the SetTempRun(true, 0) that AgentMove reapplies on every overlapping step.
            myAgent.SetTempRun(false, 0);
        }
    }

    /// <summary>
    /// Called each physics step while the agent overlaps a functional belt. It adds the cached
    /// force and keeps the agent's temporary run state on.
    /// </summary>
    public void AgentMove(Agent myAgent)
    {
        myAgent.rb.AddForce(myForce);
        myAgent.SetTempRun(true, 0);
    }
    /// <summary>
    /// Same per-step push as AgentMove, without the run-state change.
    /// </summary>
    public void ItemMove(Item myItem)
    {
        myItem.rb.AddForce(myForce);
    }

    /// <summary>
    /// Switches the belt off through the networked property. It also destroys any danger marker and
    /// disables the no-walk collider when those are assigned, with null checks because either may
    /// be absent.
    /// </summary>
    public void TurnOff()
    {
        Networkfunctional = false;
        if (danger != null)
        {
            danger.DestroyMe(true);
        }
        if (noWalkZone != null)
        {
            noWalkZone.enabled = false;
        }
    }
    void FixedUpdate()
    {
        // A non-functional belt freezes on its current frame, because this return skips the
        // renderer toggling.
        if (!functional)
        {
            return;
        }

        // Inside FixedUpdate, Time.deltaTime reports the fixed step. With 0.02-second steps the
        // timer reaches 0.06 on the third step, so the frame advances every third step.
        animTimer += Time.deltaTime;
        if (animTimer > 0.05f)
        {
            // In reverse mode frame f enables renderer 7 minus f; for example, frame 0 shows child
            // 7 and frame 7 shows child 0. Exactly one renderer per image is on after each
            // advance.
            if (reverseDir)
            {
                for (int i = 0; i < imageList.Count; i++)
                {
                    switch (myFrame)
                    {
                        case 0:
                            meshRendererList[i * 8 + 0].enabled = false;
                            meshRendererList[i * 8 + 1].enabled = false;
                            meshRendererList[i * 8 + 2].enabled = false;
                            meshRendererList[i * 8 + 3].enabled = false;
                            meshRendererList[i * 8 + 4].enabled = false;
                            meshRendererList[i * 8 + 5].enabled = false;
                            meshRendererList[i * 8 + 6].enabled = false;
                            meshRendererList[i * 8 + 7].enabled = true;
                            break;
                        case 1:
                            meshRendererList[i * 8 + 0].enabled = false;
                            meshRendererList[i * 8 + 1].enabled = false;
                            meshRendererList[i * 8 + 2].enabled = false;
                            meshRendererList[i * 8 + 3].enabled = false;
                            meshRendererList[i * 8 + 4].enabled = false;
                            meshRendererList[i * 8 + 5].enabled = false;
                            meshRendererList[i * 8 + 6].enabled = true;
                            meshRendererList[i * 8 + 7].enabled = false;
                            break;
                        case 2:
                            meshRendererList[i * 8 + 0].enabled = false;
                            meshRendererList[i * 8 + 1].enabled = false;
                            meshRendererList[i * 8 + 2].enabled = false;
                            meshRendererList[i * 8 + 3].enabled = false;
                            meshRendererList[i * 8 + 4].enabled = false;
                            meshRendererList[i * 8 + 5].enabled = true;
                            meshRendererList[i * 8 + 6].enabled = false;
                            meshRendererList[i * 8 + 7].enabled = false;
                            break;
                        case 3:
                            meshRendererList[i * 8 + 0].enabled = false;
                            meshRendererList[i * 8 + 1].enabled = false;
                            meshRendererList[i * 8 + 2].enabled = false;
                            meshRendererList[i * 8 + 3].enabled = false;
                            meshRendererList[i * 8 + 4].enabled = true;
                            meshRendererList[i * 8 + 5].enabled = false;
                            meshRendererList[i * 8 + 6].enabled = false;
                            meshRendererList[i * 8 + 7].enabled = false;
                            break;
                        case 4:
                            meshRendererList[i * 8 + 0].enabled = false;
                            meshRendererList[i * 8 + 1].enabled = false;
                            meshRendererList[i * 8 + 2].enabled = false;
                            meshRendererList[i * 8 + 3].enabled = true;
                            meshRendererList[i * 8 + 4].enabled = false;
                            meshRendererList[i * 8 + 5].enabled = false;
                            meshRendererList[i * 8 + 6].enabled = false;
                            meshRendererList[i * 8 + 7].enabled = false;
                            break;
                        case 5:
                            meshRendererList[i * 8 + 0].enabled = false;
                            meshRendererList[i * 8 + 1].enabled = false;
                            meshRendererList[i * 8 + 2].enabled = true;
                            meshRendererList[i * 8 + 3].enabled = false;
                            meshRendererList[i * 8 + 4].enabled = false;
                            meshRendererList[i * 8 + 5].enabled = false;
                            meshRendererList[i * 8 + 6].enabled = false;
                            meshRendererList[i * 8 + 7].enabled = false;
                            break;
                        case 6:
                            meshRendererList[i * 8 + 0].enabled = false;
                            meshRendererList[i * 8 + 1].enabled = true;
                            meshRendererList[i * 8 + 2].enabled = false;
                            meshRendererList[i * 8 + 3].enabled = false;
                            meshRendererList[i * 8 + 4].enabled = false;
                            meshRendererList[i * 8 + 5].enabled = false;
                            meshRendererList[i * 8 + 6].enabled = false;
                            meshRendererList[i * 8 + 7].enabled = false;
                            break;
                        case 7:
                            meshRendererList[i * 8 + 0].enabled = true;
                            meshRendererList[i * 8 + 1].enabled = false;
                            meshRendererList[i * 8 + 2].enabled = false;
                            meshRendererList[i * 8 + 3].enabled = false;
                            meshRendererList[i * 8 + 4].enabled = false;
                            meshRendererList[i * 8 + 5].enabled = false;
                            meshRendererList[i * 8 + 6].enabled = false;
                            meshRendererList[i * 8 + 7].enabled = false;
                            break;
                    }
                }
            }
            else
            {
                // In forward mode frame f enables renderer f for every image, and the other seven
                // renderers are switched off.
                for (int i = 0; i < imageList.Count; i++)
                {
                    switch (myFrame)
                    {
                        case 0:
                            meshRendererList[i * 8 + 0].enabled = true;
                            meshRendererList[i * 8 + 1].enabled = false;
                            meshRendererList[i * 8 + 2].enabled = false;
                            meshRendererList[i * 8 + 3].enabled = false;
                            meshRendererList[i * 8 + 4].enabled = false;
                            meshRendererList[i * 8 + 5].enabled = false;
                            meshRendererList[i * 8 + 6].enabled = false;
                            meshRendererList[i * 8 + 7].enabled = false;
                            break;
                        case 1:
                            meshRendererList[i * 8 + 0].enabled = false;
                            meshRendererList[i * 8 + 1].enabled = true;
                            meshRendererList[i * 8 + 2].enabled = false;
                            meshRendererList[i * 8 + 3].enabled = false;
                            meshRendererList[i * 8 + 4].enabled = false;
                            meshRendererList[i * 8 + 5].enabled = false;
                            meshRendererList[i * 8 + 6].enabled = false;
                            meshRendererList[i * 8 + 7].enabled = false;
                            break;
                        case 2:
                            meshRendererList[i * 8 + 0].enabled = false;
                            meshRendererList[i * 8 + 1].enabled = false;
                            meshRendererList[i * 8 + 2].enabled = true;
                            meshRendererList[i * 8 + 3].enabled = false;
                            meshRendererList[i * 8 + 4].enabled = false;
                            meshRendererList[i * 8 + 5].enabled = false;
                            meshRendererList[i * 8 + 6].enabled = false;
                            meshRendererList[i * 8 + 7].enabled = false;
                            break;
                        case 3:
                            meshRendererList[i * 8 + 0].enabled = false;
                            meshRendererList[i * 8 + 1].enabled = false;
                            meshRendererList[i * 8 + 2].enabled = false;
                            meshRendererList[i * 8 + 3].enabled = true;
                            meshRendererList[i * 8 + 4].enabled = false;
                            meshRendererList[i * 8 + 5].enabled = false;
                            meshRendererList[i * 8 + 6].enabled = false;
                            meshRendererList[i * 8 + 7].enabled = false;
                            break;
                        case 4:
                            meshRendererList[i * 8 + 0].enabled = false;
                            meshRendererList[i * 8 + 1].enabled = false;
                            meshRendererList[i * 8 + 2].enabled = false;
                            meshRendererList[i * 8 + 3].enabled = false;
                            meshRendererList[i * 8 + 4].enabled = true;
                            meshRendererList[i * 8 + 5].enabled = false;
                            meshRendererList[i * 8 + 6].enabled = false;
                            meshRendererList[i * 8 + 7].enabled = false;
                            break;
                        case 5:
                            meshRendererList[i * 8 + 0].enabled = false;
                            meshRendererList[i * 8 + 1].enabled = false;
                            meshRendererList[i * 8 + 2].enabled = false;
                            meshRendererList[i * 8 + 3].enabled = false;
                            meshRendererList[i * 8 + 4].enabled = false;
                            meshRendererList[i * 8 + 5].enabled = true;
                            meshRendererList[i * 8 + 6].enabled = false;
                            meshRendererList[i * 8 + 7].enabled = false;
                            break;
                        case 6:
                            meshRendererList[i * 8 + 0].enabled = false;
                            meshRendererList[i * 8 + 1].enabled = false;
                            meshRendererList[i * 8 + 2].enabled = false;
                            meshRendererList[i * 8 + 3].enabled = false;
                            meshRendererList[i * 8 + 4].enabled = false;
                            meshRendererList[i * 8 + 5].enabled = false;
                            meshRendererList[i * 8 + 6].enabled = true;
                            meshRendererList[i * 8 + 7].enabled = false;
                            break;
                        case 7:
                            meshRendererList[i * 8 + 0].enabled = false;
                            meshRendererList[i * 8 + 1].enabled = false;
                            meshRendererList[i * 8 + 2].enabled = false;
                            meshRendererList[i * 8 + 3].enabled = false;
                            meshRendererList[i * 8 + 4].enabled = false;
                            meshRendererList[i * 8 + 5].enabled = false;
                            meshRendererList[i * 8 + 6].enabled = false;
                            meshRendererList[i * 8 + 7].enabled = true;
                            break;
                    }
                }
            }
            // Wraps from 7 back to 0, so the eight frames loop forever.
            if (myFrame == 7)
            {
                myFrame = 0;
            }
            else
            {
                myFrame += 1;
            }
            // Reset to zero rather than reduced by 0.05, so any overshoot past the threshold is
            // dropped.
            animTimer = 0;
        }
    }
    void UNetVersion() { }
    /// <summary>
    /// Adds no state of its own; it returns the base result, which reports whether any synced
    /// variable was written.
    /// </summary>
    public override bool OnSerialize(NetworkWriter writer, bool forceAll)
    {
        bool wroteSyncVar = base.OnSerialize(writer, forceAll);

        return wroteSyncVar;
    }
    /// <summary>
    /// Reads only what the base class wrote, so this must stay in step with OnSerialize.
    /// </summary>
    public override void OnDeserialize(NetworkReader reader, bool initialState)
    {
        base.OnDeserialize(reader, initialState);
    }
}
