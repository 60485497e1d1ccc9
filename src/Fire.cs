/*
 * Runs one fire on the playfield from spawn to removal. The server counts down its life with
 * UpdateFire, spreads it to nearby objects, walls and oil, damages agents it touches, and on
 * DestroyMe burns up or releases whatever it was attached to. Clients mainly show particles and
 * light, follow the burning object and, once the synced destroying flag arrives, run their own
 * DestroyMe. Four SyncVars (burning object id, destroying, hit count and particle position) reach
 * clients through the dirty-bit OnSerialize/OnDeserialize pair. Every enabled fire sits in
 * gc.firesList, which DestroyMe scans to hand over its danger marker.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.Networking;
using Pathfinding;

public class Fire : PlayfieldObject
{
    /// <summary>
    /// Agent credited with the fire: OwnCheck is called for it, and it gets the credit and
    /// Destruction stat when a wall burns.
    /// </summary>
    public Agent agent;
    public bool hasAgent;

    public int fireID;
    public int fireNetID;

    public int damage;

    public TileInfo tileInfo;

    public UnityEngine.GameObject burningObject;
    [SyncVar]
    public NetworkInstanceId burningObjectID;
    public bool hasBurningObject;

    public bool itemFire;

    public ObjectReal objectReal;

    /// <summary>
    /// Seconds of life left; OnEnable sets 10, and UpdateFire counts it down on the server.
    /// </summary>
    public float timeLeft;

    public List<UnityEngine.GameObject> objectList = new List<UnityEngine.GameObject>();

    public float timeToOilSpreadBase;
    /// <summary>
    /// Delay before the single oil spread; it starts at timeToOilSpreadBase (0.25 s).
    /// </summary>
    public float timeToOilSpread;
    /// <summary>
    /// Each unit buys one extra refill of timeLeft to 10 when it falls to 5, so roughly 5 more
    /// seconds of burning.
    /// </summary>
    public int oilFireTime;

    public bool fireHasSpread;

    /// <summary>
    /// Agents touched in the last 0.05 s, shared by all fires, so overlapping fires knock an agent
    /// back and count a hit only once per contact.
    /// </summary>
    public static List<Agent> AgentCollisions = new List<Agent>();

    public GameObject particles;

    [SyncVar]
    public bool destroying;
    public bool destroyingOnClient;

    /// <summary>
    /// Spread depth. FireSpread raises it before copying it to child fires, and UpdateFire spreads
    /// only below 6.
    /// </summary>
    public int generation;

    /// <summary>
    /// Contacts that damaged an agent; at 2 the server puts the fire out unless neverGoOut is set.
    /// </summary>
    [SyncVar]
    public int timesDamaged;

    /// <summary>
    /// Spawn point for the particle effect, though SetParticlesAndLight then re-centres the effect
    /// on the fire.
    /// </summary>
    [SyncVar]
    public Vector3 fireParticlesPosition;

    /// <summary>
    /// When set, the server keeps the fire alive without a burning object.
    /// </summary>
    public bool noObject;
    public bool mustDestroy;

    public bool clientDestroyed;

    public Transform ownCheckWallHelper;

    public bool neverGoOut;

    public PlayfieldObject pathingHelper;

    public bool canSpread;

    public PlayfieldObject sourceObject;

    public bool getOut;

    /// <summary>
    /// Agents damaged in the last 0.5 s by any fire. Each OnEnable replaces the list, which clears
    /// it for every fire.
    /// </summary>
    public static List<Agent> recentlyHitAgents;

    public int wallOwner;
    public int wallStartingChunk;

    public bool hasSpreadOil;

    public bool burningObjectAgent;
    public bool burningObjectItem;
    public bool burningObjectObjectReal;
    public bool burningObjectWall;
    public GameObject burningObjectWallGo;

    /// <summary>
    /// Set before DestroyMe to put the fire out instead of burning: objects and items survive and
    /// walls are left standing.
    /// </summary>
    public bool puttingOutFire;

    public Agent objectAgent;
    public bool hasObjectAgent;

    public TileData curTileData;

    /// <summary>
    /// Finds the PathingHelper child once. OnEnable and DestroyMe toggle it, so the child must
    /// exist or later calls fail.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        playfieldObjectType = "Fire";

        NetworkobjectName = "Fire";

        pathingHelper = tr.Find("PathingHelper").GetComponent<PlayfieldObject>();

        playfieldObjectFire = this;
        isFire = true;
    }

    /// <summary>
    /// Resets every field so a re-enabled instance starts with fresh state, then registers in
    /// gc.firesList. Clients build particles and light here. The server does not.
    /// </summary>
    private void OnEnable()
    {
        timeLeft = 10;
        timeToOilSpreadBase = 0.25f;
        timeToOilSpread = timeToOilSpreadBase;

        go.layer = 23;

        agent = null;
        hasAgent = false;

        fireID = 0;
        fireNetID = -1;

        damage = 10;

        generation = 0;

        NetworktimesDamaged = 0;

        objectList.Clear();

        burningObject = null;
        NetworkburningObjectID = NetworkInstanceId.Invalid;
        hasBurningObject = false;

        itemFire = false;

        fireHasSpread = false;

        Networkdestroying = false;
        destroyingOnClient = false;

        particles = null;

        gc.firesList.Add(this);

        ownCheckWallHelper = tr.Find("OwnCheckWallHelper").transform;
        noObject = false;
        objectReal = null;

        mustDestroy = false;

        danger = null;

        clientDestroyed = false;

        neverGoOut = false;

        oilFireTime = 0;

        pathingHelper.gameObject.SetActive(false);

        canSpread = true;

        sourceObject = null;

        getOut = false;

        hasSpreadOil = false;

        burningObjectAgent = false;
        burningObjectItem = false;
        burningObjectObjectReal = false;
        burningObjectWall = false;
        burningObjectWallGo = null;

        puttingOutFire = false;

        NetworkstartingChunk = 0;
        startingChunkReal = null;
        hasStartingChunkReal = false;

        objectAgent = null;
        hasObjectAgent = false;

        wallOwner = -1;
        wallStartingChunk = -1;

        // The list is static, so this assignment drops the 0.5 s hit protection that other live
        // fires were giving.
        recentlyHitAgents = new List<Agent>();

        curTileData = gc.tileInfo.GetTileData(tr.position);

        if(!gc.serverPlayer)
        {
            SetParticlesAndLight();
        }
    }

    /// <summary>
    /// Undoes the firesList registration and stops any pending Invoke calls.
    /// </summary>
    private void OnDisable()
    {
        gc.firesList.Remove(this);

        burningObject = null;
        hasBurningObject = false;

        CancelInvoke();
    }

    /// <summary>
    /// On clients the burning object only exists as a synced network id. It is looked up in the
    /// local scene here, and the object-type flags are then set from its tag.
    /// </summary>
    private void Start ()
    {
        originalLocation = tr.position;

        curPosition = tr.position;

        tileInfo = GameController.gameController.tileInfo;

        NetworkobjectName = "Fire";

        if (gc.multiplayerMode)
        {
            objectNetID = GetComponent<NetworkIdentity>().netId;

            if (!gc.serverPlayer && burningObjectID != NetworkInstanceId.Invalid)
            {
                burningObject = ClientScene.FindLocalObject(burningObjectID);

                if (burningObject != null)
                {
                    hasBurningObject = true;

                    DetermineBurningObjectType();
                }
            }
        }
    }

    /// <summary>
    /// Sets at most one type flag, picked by tag in the order Agent, Item, ObjectReal, Wall. An
    /// unmatched tag leaves all four false, and DestroyMe then does nothing to the object.
    /// </summary>
    public void DetermineBurningObjectType()
    {
        if(burningObject.CompareTag("Agent"))
        {
            burningObjectAgent = true;
        }
        else if (burningObject.CompareTag("Item"))
        {
            burningObjectItem = true;
        }
        else if (burningObject.CompareTag("ObjectReal"))
        {
            burningObjectObjectReal = true;
        }
        else if (burningObject.CompareTag("Wall"))
        {
            burningObjectWall = true;
        }
    }

    /// <summary>
    /// Spawns the effect at fireParticlesPosition, then parents it and zeroes its local position,
    /// so it ends up at the fire's own origin. Also starts the looping sound and a temporary light.
    /// </summary>
    public void SetParticlesAndLight()
    {
        GameObject newPart = null;

        newPart = gc.spawnerMain.SpawnParticleEffect("Fire", fireParticlesPosition, 0);

        newPart.transform.SetParent(tr);
        newPart.transform.localPosition = Vector3.zero;

        particles = newPart;
        particles.GetComponent<ParticleSystem>().Play();

        gc.audioHandler.Play(this, "FirePersist");

        lightTemp = gc.spawnerMain.SpawnLightTemp(tr.position, this, "Fire");
    }

    /// <summary>
    /// Polls every 0.2 s until destroying is set. The OwnCheck call only happens while both a
    /// burning object and an agent are known.
    /// </summary>
    public IEnumerator DoOwnChecks()
    {
        while(!destroying)
        {
            if(hasBurningObject && hasAgent)
            {
                gc.OwnCheck(agent, burningObject, "Fire", 0, this);
            }

            yield return new WaitForSeconds(0.2f);
        }
    }

    /// <summary>
    /// Probes 12 points around the fire: x ±0.48; y ±0.48, ±0.64 and ±0.80; and the four diagonals
    /// (±0.48, ±0.64). It waits one frame after each successful spawn, so several ignitions are
    /// spread across frames. Generation rises before the probes. A gen-0 fire becomes 1 and its
    /// children get 1, and spreading stops once children carry 6.
    /// </summary>
    public IEnumerator FireSpread()
    {
        Vector2 pos = tr.position;

        generation++;

        float val1 = 0.48f;
        float val2 = 0.64f;
        float val3 = 0.80f;

        if (SpreadFireIfPossible(new Vector2(pos.x + val1, pos.y)))
        {
            yield return null;
        }

        if (SpreadFireIfPossible(new Vector2(pos.x - val1, pos.y)))
        {
            yield return null;
        }

        if (SpreadFireIfPossible(new Vector2(pos.x, pos.y + val2)))
        {
            yield return null;
        }

        if (SpreadFireIfPossible(new Vector2(pos.x, pos.y + val3)))
        {
            yield return null;
        }

        if (SpreadFireIfPossible(new Vector2(pos.x, pos.y + val1)))
        {
            yield return null;
        }

        if (SpreadFireIfPossible(new Vector2(pos.x, pos.y - val2)))
        {
            yield return null;
        }

        if (SpreadFireIfPossible(new Vector2(pos.x, pos.y - val3)))
        {
            yield return null;
        }

        if (SpreadFireIfPossible(new Vector2(pos.x, pos.y - val1)))
        {
            yield return null;
        }

        if (SpreadFireIfPossible(new Vector2(pos.x + val1, pos.y + val2)))
        {
            yield return null;
        }

        if (SpreadFireIfPossible(new Vector2(pos.x - val1, pos.y - val2)))
        {
            yield return null;
        }

        if (SpreadFireIfPossible(new Vector2(pos.x + val1, pos.y - val2)))
        {
            yield return null;
        }

        if (SpreadFireIfPossible(new Vector2(pos.x - val1, pos.y + val2)))
        {
            yield return null;
        }
    }

    /// <summary>
    /// Tries an object first, then a wall at the same point. Returns true whenever SpawnFire was
    /// called, even if it gave back null. When an object is found but is hidden, destroyed, already
    /// burning, previously burnt or fireproof, the wall check still runs.
    /// </summary>
    public bool SpreadFireIfPossible(Vector2 pos)
    {
        bool spawned = false;

        GameObject spr = tileInfo.IsOverlapping(pos, "ObjectRealSprite");

        if (spr != null)
        {
            // The overlap finds the sprite child, while the ObjectReal component sits on its
            // parent.
            spr = spr.transform.parent.gameObject;

            ObjectReal rea = spr.GetComponent<ObjectReal>();

            if (rea.spr.GetComponent<MeshRenderer>().enabled && !rea.destroyed &&
                !rea.destroying && rea.fire == null && rea.destroyedByFire == null && !rea.fireProof)
            {
                Fire f = gc.spawnerMain.SpawnFire(this, spr);

                if(f != null)
                {
                    f.generation = generation;
                }

                spawned = true;

                return true;
            }
        }
        
        if (!spawned)
        {
            GameObject wall = tileInfo.IsOverlapping(pos, "Wall");

            if(wall != null)
            {
                Fire f = gc.spawnerMain.SpawnFire(this, wall);

                if (f != null)
                {
                    f.generation = generation;
                }

                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Hands the eight neighbouring tiles, one 0.64 step away including diagonals, to TileInfo,
    /// which decides whether oil there ignites.
    /// </summary>
    public void FireSpreadOil()
    {
        Vector2 pos = tr.position;

        gc.tileInfo.FireSpreadOil(gc.tileInfo.GetTileData(new Vector3(pos.x, pos.y + 0.64f, 0)), this);
        gc.tileInfo.FireSpreadOil(gc.tileInfo.GetTileData(new Vector3(pos.x, pos.y - 0.64f, 0)), this);
        gc.tileInfo.FireSpreadOil(gc.tileInfo.GetTileData(new Vector3(pos.x + 0.64f, pos.y, 0)), this);
        gc.tileInfo.FireSpreadOil(gc.tileInfo.GetTileData(new Vector3(pos.x - 0.64f, pos.y, 0)), this);
        gc.tileInfo.FireSpreadOil(gc.tileInfo.GetTileData(new Vector3(pos.x + 0.64f, pos.y + 0.64f, 0)), this);
        gc.tileInfo.FireSpreadOil(gc.tileInfo.GetTileData(new Vector3(pos.x + 0.64f, pos.y - 0.64f, 0)), this);
        gc.tileInfo.FireSpreadOil(gc.tileInfo.GetTileData(new Vector3(pos.x - 0.64f, pos.y + 0.64f, 0)), this);
        gc.tileInfo.FireSpreadOil(gc.tileInfo.GetTileData(new Vector3(pos.x - 0.64f, pos.y - 0.64f, 0)), this);
    }

    /// <summary>
    /// Only the server spawns the helper agent and links it back to this fire. On a client the
    /// current objectAgent field is returned unchanged, possibly null.
    /// </summary>
    public Agent SpawnObjectAgent(bool isWallFire)
    {
        if(gc.serverPlayer)
        {
            Vector3 spr = tr.position;

            objectAgent = gc.spawnerMain.SpawnAgent(spr, this, "ObjectAgent", this);
            hasObjectAgent = true;
            objectAgent.hasObjectAgentFire = true;

            objectAgent.onFireServer = true;

            if(isWallFire)
            {
                objectAgent.hasWallFire = true;
            }

            objectAgent.objectAgentFire = this;
        }
        
        return objectAgent;
    }

    /// <summary>
    /// Waits one frame before turning off collision on the given agent.
    /// </summary>
    IEnumerator SpawnObjectAgent2(Agent objectAgent)
    {
        yield return null;

        objectAgent.brainUpdate.TurnOffCollision();
    }

    /// <summary>
    /// Each side runs its body once, guarded by destroying on the server and destroyingOnClient on
    /// clients. Burning-object side effects only run on the server, while visuals, pathing and oil
    /// cleanup run on both. Final removal happens one second later in ParticlesFaded.
    /// </summary>
    public override void DestroyMe()
    {
        if (destroying && gc.serverPlayer)
        {
            return;
        }

        if(destroyingOnClient && !gc.serverPlayer)
        {
            return;
        }

        // A chunk-sized danger marker moves to the first other live fire in firesList that has
        // getOut set and shares startingChunk. If none qualifies, it stays with this fire.
        if (danger != null)
        {
            if(danger.dangerSize == "ChunkSize")
            {
                for(int i = 0; i < gc.firesList.Count; i++)
                {
                    if(gc.firesList[i] != this && !gc.firesList[i].destroying && gc.firesList[i].getOut)
                    {
                        if(gc.firesList[i].startingChunk == startingChunk)
                        {
                            danger.tr.SetParent(gc.firesList[i].tr);
                            gc.firesList[i].danger = danger;
                            danger.playfieldObject = gc.firesList[i];
                            danger = null;
                            break;
                        }
                    }
                }
            }
        }

        

        // The SyncVar carries the shutdown to clients, where UpdateFire sees destroying and calls
        // DestroyMe there.
        Networkdestroying = true;

        if(!gc.serverPlayer)
        {
            destroyingOnClient = true;
        }

        gc.audioHandler.Stop(this, "FirePersist");

        if (burningObject != null && gc.serverPlayer)
        {
            if(burningObjectItem)
            {
                // Moves the fire out from under the item before the item may be destroyed below,
                // so the fire's transform does not go with it.
                tr.SetParent(gc.firesNest.transform);
            }

            if (burningObjectObjectReal || burningObjectItem || burningObjectAgent || burningObjectWall)
            {
                if (burningObjectObjectReal)
                {
                    ObjectReal re = burningObject.transform.GetComponent<ObjectReal>();
                    re.destroyedByFire = this;
                    re.fire = null;
                    re.objectMultObject.NetworkonFire = false;

                    // Putting out a fire undoes the destroyedByFire mark, clears burnt, and resets
                    // every Firefighter's stance toward the object's helper agent to Neutral with
                    // zero hate.
                    if (puttingOutFire)
                    {
                        re.destroyedByFire = null;
                        re.burnt = false;

                        if (re.objectAgent != null)
                        {
                            re.objectAgent.onFireServer = false;

                            for (int k = 0; k < gc.agentList.Count; k++)
                            {
                                if (gc.agentList[k].agentName == "Firefighter")
                                {
                                    gc.agentList[k].relationships.SetRel(re.objectAgent, "Neutral");
                                    gc.agentList[k].relationships.SetRelHate(re.objectAgent, 0);
                                }
                            }
                        }
                    }
                    else if (burningObject.transform.GetComponent<Window>() != null)
                    {
                        burningObject.transform.GetComponent<Window>().SpecialWindowDestroy(null);
                    }
                    else if (re.fireDoesntDestroy)
                    {
                        re.destroyedByFire = null;
                    }
                    else
                    {
                        re.DestroyMe();
                    }
                }
                else if (burningObjectAgent)
                {
                    burningObject.transform.GetComponent<PlayfieldObject>().destroyedByFire = this;
                    burningObject.transform.GetComponent<PlayfieldObject>().fire = null;
                }

                if (burningObjectItem)
                {
                    burningObject.transform.GetComponent<PlayfieldObject>().fire = null;

                    Item fo = burningObject.GetComponent<Item>();

                    fo.destroyedByFire = this;
                    fo.fire = null;

                    // An item that fell in a hole is left alone, so its destroyedByFire mark stays
                    // set.
                    if (!fo.fellInHole)
                    {
                        if (puttingOutFire)
                        {
                            fo.destroyedByFire = null;
                        }
                        else
                        {
                            fo.DestroyMe();
                        }
                    }
                }
                else if (burningObjectWall && !puttingOutFire)
                {
                    Door.freerAgent = agent;

                    tileInfo.DestroyWallTileAtPosition(burningObject.transform.position.x, burningObject.transform.position.y,
                        true, agent, true);

                    gc.audioHandler.Play(this, "WallDestroyOnClients");

                    burningObject.gameObject.layer = 1;
                    burningObject.GetComponent<GraphUpdateScene>().Apply();

                    gc.spawnerMain.SpawnNoise(burningObject.transform.position, 1, null, null, agent);
                    
                    if(agent != null && agent.isPlayer > 0 && agent.localPlayer)
                    {
                        gc.stats.AddToStat(agent, "Destruction", 1);
                    }
                }
            }
        }

        // An active pathing helper gets its graph tag reset to 0 and its layer changed, and the
        // change is applied to the pathfinding graph.
        if(pathingHelper.gameObject.activeSelf)
        {
            pathingHelper.GetComponent<GraphUpdateScene>().setTag = 0;
            pathingHelper.go.layer = 22;
            pathingHelper.GetComponent<GraphUpdateScene>().Apply();
        }

        // Oil spilled on this tile is burned away with the fire.
        if(gc.tileInfo.GetTileData(tr.position).spillOil)
        {
            gc.tileInfo.CleanUpLiquid(tr.position, "Oil");
        }

        particles.GetComponent<ParticleSystem>().Stop();

        // The one-second removal coroutine only starts if an active temporary light exists.
        // Exceptions from StartCoroutine are swallowed.
        if (lightTemp != null)
        {
            if (lightTemp.gameObject != null)
            {
                if (lightTemp.gameObject.activeSelf)
                {
                    lightTemp.LightFade();

                    try
                    {
                        StartCoroutine(ParticlesFaded());
                    }
                    catch
                    {

                    }
                }
            }
        }

        // The helper agent is marked dead and taken off fire before it is destroyed, then
        // unlinked.
        if (objectAgent != null)
        {
            objectAgent.Networkdead = true;

            objectAgent.onFireServer = false;

            objectAgent.DestroyMe();

            objectAgent = null;

            hasObjectAgent = false;
        }

        burningObject = null;
        hasBurningObject = false;
    }

    /// <summary>
    /// Runs once the light has had a second to fade. The object itself is only removed when time
    /// ran out or mustDestroy is set. A fire ended early, for example by two agent hits with
    /// timeLeft above 0, leaves firesList but its object is not removed here.
    /// </summary>
    IEnumerator ParticlesFaded()
    {
        yield return new WaitForSeconds(1f);

        if(timeLeft <= 0 || mustDestroy)
        {
            base.DestroyMe();
        }

        gc.firesList.Remove(this);

        CancelInvoke();
    }

    private void OnDestroy()
    {

    }

    /// <summary>
    /// Half-second damage protection for one agent, shared by all fires through the static list.
    /// </summary>
    IEnumerator RecentlyHit(Agent myAgent)
    {
        recentlyHitAgents.Add(myAgent);

        yield return new WaitForSeconds(0.5f);

        recentlyHitAgents.Remove(myAgent);
    }

    /// <summary>
    /// A player agent is processed only on its own machine: the server skips remote players and
    /// clients skip every non-local agent. Non-player agents are therefore handled on the server.
    /// Items only react on the server.
    /// </summary>
    public void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Agent") && !destroying)
        {
            Agent p = other.GetComponent<Agent>();

            try
            {
                if (gc.serverPlayer && p.isPlayer > 0 && !p.localPlayer)
                {
                    return;
                }

                if (!gc.serverPlayer && !p.localPlayer)
                {
                    return;
                }
            }
            catch
            {
                Debug.LogError("Fire OnTriggerEnter Error in Agent: " + p);
            }

            try
            {
                // Corpses that are not yet burnt, disappeared or set to resurrect catch fire. Dead
                // players only count outside coop, four-player and multiplayer modes. The zero
                // health change runs after the corpse is set alight.
                if (p.dead && !p.burnt && !p.disappeared && (p.isPlayer <= 0 || (!gc.coopMode && !gc.fourPlayerMode && !gc.multiplayerMode)) && !p.resurrect)
                {
                    gc.spawnerMain.SpawnFire(p, p.go);

                    p.statusEffects.ChangeHealth(0);
                }
                // The 0.05 s AgentCollisions window counts a contact once. Within it, damage is
                // further limited by the 0.5 s recentlyHitAgents window. An agent touching again
                // after 0.1 s is singed, knocked back and counted toward timesDamaged, but not
                // damaged.
                if (!AgentCollisions.Contains(p) && !p.dead && !p.ghost && !p.objectAgent && !p.hologram && !gc.cinematic)
                {
                    if(!recentlyHitAgents.Contains(p))
                    {
                        p.Damage(this);
                        StartCoroutine(RecentlyHit(p));
                    }
                    
                    gc.audioHandler.Play(p, "Singe");

                    p.movement.KnockBackSameForEveryone(go, 75, this);

                    AgentCollisions.Add(p);

                    // A burning door swings open for the agent that touched it.
                    if (objectReal != null)
                    {
                        if (objectReal.objectName == "Door")
                        {
                            Door doorReal = (Door)objectReal;

                            doorReal.OpenDoor(p);
                        }
                    }

                    StartCoroutine(AgentCollisionTimer(p));

                    AddTimesDamaged(p);
                }
            }
            catch
            {
                Debug.LogError("Fire OnTriggerEnter Error in Agent 2: " + p);
            }
        }

        if (other.CompareTag("ObjectRealSprite") && !destroying)
        {

        }

        if (other.CompareTag("ItemImage") && !destroying)
        {
            Item r = other.transform.parent.GetComponent<Item>();

            try
            {
                if (gc.serverPlayer)
                {
                    // A catchable item with no fire gets its own fire and is destroyed after a
                    // second. One already burning from a different fire is only scheduled for
                    // destruction.
                    if (r.invItem.canCatchFire && !r.destroying && r.fire == null)
                    {
                        Fire f = gc.spawnerMain.SpawnFire(this, r.go, r.tr.position, true);

                        StartCoroutine(r.DestroyInSecond());
                    }
                    else if (r.invItem.canCatchFire && !r.destroying && r.fire != this)
                    {
                        StartCoroutine(r.DestroyInSecond());
                    }
                }
            }
            catch
            {
                Debug.LogError("Fire OnTriggerEnter Error in Item: " + r);
            }
        }
    }

    /// <summary>
    /// On the server the synced count rises, and the second hit puts the fire out; for example 0
    /// becomes 1 on the first contact, then 2 triggers DestroyMe. Clients cannot write SyncVars, so
    /// they send a command through the agent's objectMult with this fire's network id.
    /// </summary>
    public void AddTimesDamaged(Agent myAgent)
    {
        if (gc.serverPlayer)
        {
            NetworktimesDamaged = timesDamaged + 1;

            if (timesDamaged >= 2 && !neverGoOut)
            {
                DestroyMe();
            }
        }
        else
        {
            myAgent.objectMult.CallCmdFireAddTimesDamaged(objectNetID);
        }
    }

    /// <summary>
    /// Ends the 0.05 s single-contact window opened in OnTriggerEnter2D.
    /// </summary>
    IEnumerator AgentCollisionTimer(Agent myAgent)
    {
        yield return new WaitForSeconds(0.05f);

        AgentCollisions.Remove(myAgent);
    }

    /// <summary>
    /// Advances by Time.deltaTime, so it expects one call per frame. The server does the countdown,
    /// spreading and removal. A client runs DestroyMe once after the synced destroying flag
    /// arrives, and otherwise keeps the fire on its burning object.
    /// </summary>
    public void UpdateFire()
    {
        if (gc.serverPlayer)
        {
            // Unless noObject is set, a fire that lost its burning object ends at once, and the
            // zeroed timeLeft skips the countdown below.
            if (!hasBurningObject && !noObject)
            {
                timeLeft = 0;

                if (!destroying)
                {
                    try
                    {
                        DestroyMe();
                    }
                    catch
                    {
                        Debug.LogError("Fire DestroyMe Error 1: " + this);
                    }
                }
            }

            if (timeLeft > 0)
            {
                timeLeft -= Time.deltaTime;
                timeToOilSpread -= Time.deltaTime;

                // Spreading happens once per fire, at the 5-second mark. fireHasSpread is set even
                // when generation 6 or more blocks the spread.
                if (timeLeft <= 5f && !fireHasSpread && canSpread)
                {
                    try
                    {
                        if (generation < 6 && gc.serverPlayer)
                        {
                            StartCoroutine(FireSpread());
                        }

                        fireHasSpread = true;
                    }
                    catch
                    {
                        Debug.LogError("Fire Spread Error 1: " + this);
                    }
                }

                if (timeLeft <= 5 && neverGoOut)
                {
                    timeLeft = 10;
                }

                // Example: with oilFireTime 2 the fire is refilled twice at 5 s, so it burns about
                // 10 + 5 + 5 = 20 s.
                if (timeLeft <= 5 && oilFireTime > 0)
                {
                    oilFireTime -= 1;
                    timeLeft = 10;
                }

                if (timeLeft <= 0 && !destroying)
                {
                    try
                    {
                        DestroyMe();
                    }
                    catch
                    {
                        Debug.LogError("Fire DestroyMe Error 2: " + this);
                    }
                }
                else if (timeToOilSpread <= 0 && !hasSpreadOil)
                {
                    try
                    {
                        timeToOilSpread = timeToOilSpreadBase;
                        FireSpreadOil();
                        hasSpreadOil = true;
                    }
                    catch
                    {
                        Debug.LogError("Fire Spread Error 2: " + this);
                    }
                }
            }
        }
        else if(!clientDestroyed && destroying)
        {
            try
            {
                // Set first so that an exception in DestroyMe does not cause a retry every frame.
                clientDestroyed = true;

                DestroyMe();
            }
            catch
            {
                Debug.LogError("Fire DestroyMe Error 3: " + this);
            }
        }
        else if (!gc.serverPlayer && !destroying)
        {
            if (burningObject != null)
            {
                try
                {
                    if (burningObjectAgent || burningObjectItem)
                    {
                        // Agents and items carry the fire 0.1 units below their position, while
                        // other objects carry it at their exact position.
                        tr.position = new Vector3(burningObject.transform.position.x, burningObject.transform.position.y - 0.1f,
                        burningObject.transform.position.z);
                    }
                    else
                    {
                        tr.position = burningObject.transform.position;
                    }                    
                }
                catch
                {
                    Debug.LogError("Fire Transform Error: " + this + " - " + burningObject);
                }
            }
        }
    }

    //UNet stuff
    void UNetVersion()
    {
    }

    /// <summary>
    /// Each SyncVar setter marks its own dirty bit: 2048, 4096, 8192 or 16384. The same masks must
    /// appear in OnSerialize and OnDeserialize.
    /// </summary>
    public NetworkInstanceId NetworkburningObjectID
    {
        get
        {
            return burningObjectID;
        }
        [param: In]
        set
        {
            SetSyncVar(value, ref burningObjectID, 2048U);
        }
    }

    public bool Networkdestroying
    {
        get
        {
            return destroying;
        }
        [param: In]
        set
        {
            SetSyncVar(value, ref destroying, 4096U);
        }
    }

    public int NetworktimesDamaged
    {
        get
        {
            return timesDamaged;
        }
        [param: In]
        set
        {
            SetSyncVar(value, ref timesDamaged, 8192U);
        }
    }

    public Vector3 NetworkfireParticlesPosition
    {
        get
        {
            return fireParticlesPosition;
        }
        [param: In]
        set
        {
            SetSyncVar(value, ref fireParticlesPosition, 16384U);
        }
    }

    /// <summary>
    /// A full write sends all four values with no mask. A delta write sends the dirty mask once,
    /// before the first changed value, then each changed value in the same fixed order. When
    /// nothing changed, the mask is still written so the reader always finds one. Returns true if
    /// this class or the base wrote changes.
    /// </summary>
    public override bool OnSerialize(NetworkWriter writer, bool forceAll)
    {
        bool result;

        bool flag = base.OnSerialize(writer, forceAll);

        if (forceAll)
        {
            writer.Write(burningObjectID);
            writer.Write(destroying);
            writer.WritePackedUInt32((uint)timesDamaged);
            writer.Write(fireParticlesPosition);
            return true;
        }

        result = false;

        if ((syncVarDirtyBits & 2048U) != 0U)
        {
            if (!result)
            {
                writer.WritePackedUInt32(syncVarDirtyBits);
                result = true;
            }

            writer.Write(burningObjectID);
        }

        if ((syncVarDirtyBits & 4096U) != 0U)
        {
            if (!result)
            {
                writer.WritePackedUInt32(syncVarDirtyBits);
                result = true;
            }

            writer.Write(destroying);
        }

        if ((syncVarDirtyBits & 8192U) != 0U)
        {
            if (!result)
            {
                writer.WritePackedUInt32(syncVarDirtyBits);
                result = true;
            }

            writer.WritePackedUInt32((uint)timesDamaged);
        }

        if ((syncVarDirtyBits & 16384U) != 0U)
        {
            if (!result)
            {
                writer.WritePackedUInt32(syncVarDirtyBits);
                result = true;
            }

            writer.Write(fireParticlesPosition);
        }

        if (!result)
        {
            writer.WritePackedUInt32(syncVarDirtyBits);
        }

        return (result | flag);
    }

    /// <summary>
    /// Must read in exactly the order OnSerialize writes. Initial state has no mask, while delta
    /// updates start with the mask, and only the flagged values follow it.
    /// </summary>
    public override void OnDeserialize(NetworkReader reader, bool initialState)
    {
        base.OnDeserialize(reader, initialState);

        if (initialState)
        {
            burningObjectID = reader.ReadNetworkId();

            destroying = reader.ReadBoolean();

            timesDamaged = (int)reader.ReadPackedUInt32();

            fireParticlesPosition = reader.ReadVector3();

            return;
        }

        int num = (int)reader.ReadPackedUInt32();

        if ((num & 2048) != 0)
        {
            burningObjectID = reader.ReadNetworkId();
        }

        if ((num & 4096) != 0)
        {
            destroying = reader.ReadBoolean();
        }

        if ((num & 8192) != 0)
        {
            timesDamaged = (int)reader.ReadPackedUInt32();
        }

        if ((num & 16384) != 0)
        {
            fireParticlesPosition = reader.ReadVector3();
        }
    }
}
