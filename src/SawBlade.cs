/*
 * A wall-mounted saw hazard that, on level theme 1 only, finds the nearest blocker along its
 * facing direction, lays a track up to it and then slides back and forth between synced limits,
 * reversing whenever it passes a limit or strikes a wall or solid object. Awake and RecycleAwake
 * apply defaults through SetVars; Start launches StartLate, which waits for level setup, measures
 * the run, sets the limits and, on the server, builds a Danger area and pathing tags. ObjectUpdate
 * moves the blade each frame, holds agents that would cross its line, and drives a two-sprite
 * animation. All contact goes through MyCollision, which damages agents and items and flips
 * movementDirection. The six SyncVar fields reach clients through OnSerialize and OnDeserialize.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Pathfinding;
using UnityEngine;
using UnityEngine.Networking;
using Random = UnityEngine.Random;
using UnityEngine.SceneManagement;

public class SawBlade : ObjectReal
{

    /// <summary>
    /// Current travel direction, one of "N", "S", "E" or "W"; it starts as the facing direction and
    /// flips on every culprit collision in MyCollision.
    /// </summary>
    public string movementDirection;
    public bool agentsCanMove;
    /// <summary>
    /// Blocker found by the wall search in StartLate; the track and danger sizes are measured to
    /// it, and if it stays null StartLate removes the object.
    /// </summary>
    private GameObject myBlocker;
    /// <summary>
    /// Child transform found in Awake; because it moves with the blade, ObjectUpdate pins it back
    /// to sawBladeTrackOriginalPos every frame.
    /// </summary>
    private Transform sawBladeTrack;
    /// <summary>
    /// On clients ObjectUpdate does nothing until this is set by the first "StartMoving" object
    /// action.
    /// </summary>
    public bool clientCanStartMoving;
    /// <summary>
    /// Both helper positions are recorded at the end of SetupDanger, before the danger and pathing
    /// helper are moved onto the blade.
    /// </summary>
    public Vector3 pathingHelperOriginalPos;
    public Vector3 dangerHelperOriginalPos;

    /// <summary>
    /// Written by the server once level setup has begun; the wall search and the client
    /// "StartMoving" snap both use it.
    /// </summary>
    [SyncVar]
    public Vector3 originalPosition;
    [SyncVar]
    public Vector3 sawBladeTrackOriginalPos;
    /// <summary>
    /// Travel bounds written in StartLate; only the pair on the blade's own axis is computed from
    /// the wall search, and ObjectUpdate reverses the blade when its position passes the bound for
    /// its current direction.
    /// </summary>
    [SyncVar]
    public float northLimit;
    [SyncVar]
    public float southLimit;
    [SyncVar]
    public float eastLimit;
    [SyncVar]
    public float westLimit;

    /// <summary>
    /// Static, so it is shared by every saw blade, and SetVars replaces it with a new list whenever
    /// any blade sets its vars; an agent stays listed for 0.3 seconds after a hit, during which no
    /// blade damages it again.
    /// </summary>
    public static List<Agent> recentlyHitAgents;
    public bool doAnimate;
    public int animateSpriteID;
    public int animateSpriteID2;

    /// <summary>
    /// Wall search state for StartLate: foundWall ends the loop and stepCount counts 0.64-unit
    /// steps, later capped at 6 for the track scale.
    /// </summary>
    bool foundWall;
    int stepCount;
    /// <summary>
    /// Set once StartLate has passed the level setup wait; ObjectUpdate does nothing until then.
    /// </summary>
    bool startedLate;
    float animationCountdown;
    int animationFrame;

    public SawBlade()
    {
    }

    /// <summary>
    /// Defaults shared by fresh and recycled objects, called from both Awake and RecycleAwake.
    /// </summary>
    public void SetVars()
    {
        shiftTowardWalls = true;
        faceAwayFromWalls = true;
        fourDirection= true;

        Networkinteractable = false;
        hazardType = "NoFlee";
        NetworkfireProof = true;
        NetworkhazardDamage = 10;
        damageOnTouch = true;
        NetworkdamageThreshold = 30;
        noInterest = true;
        agentsCanMove = true;
        startedLate = false;
        movingObject = true;
        movementDirection = "S";
        usingObjectColliderChild = true;
        animates = true;

        // Only the server writes synced values; clients receive them through OnDeserialize.
        if (gc.serverPlayer)
        {
            NetworkeastLimit = 99999;
            NetworknorthLimit = 99999;
        }

        recentlyHitAgents = new List<Agent>();
        specialCaseAmbient = true;
        ambientAudio = "SawBladeRun";
        hasUpdate = true;
        powerBoxShutDown = true;
    }

    /// <summary>
    /// Clears per-instance state for reuse; startedLate is not reset here but SetVars clears it
    /// again on RecycleAwake.
    /// </summary>
    public override void RevertAllVars()
    {
        base.RevertAllVars();
        movementDirection = string.Empty;
        agentsCanMove = false;
        Vector3 myVec = Vector3.zero;
        myBlocker = null;
        pathingHelperOriginalPos = Vector3.zero;
        dangerHelperOriginalPos = Vector3.zero;
        NetworksawBladeTrackOriginalPos = Vector3.zero;
        clientCanStartMoving = false;
        NetworknorthLimit = 0;
        NetworksouthLimit = 0;
        NetworkeastLimit = 0;
        NetworkwestLimit = 0;
        doAnimate = false;
        animateSpriteID = 0;
        animateSpriteID2 = 0;
        foundWall = false;
        stepCount = 0;
    }

    /// <summary>
    /// SetVars must run after base.Awake; the object expects children named DangerHelper,
    /// PathingHelper, ObjectColliderChild and SawBladeTrack, and GetComponent on a missing child
    /// would throw.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        SetVars();
        dangerHelper = tr.Find("DangerHelper").GetComponent<PlayfieldObject>();
        pathingHelper = tr.Find("PathingHelper").GetComponent<PlayfieldObject>();
        objectCollider = tr.Find("ObjectColliderChild").GetComponent<BoxCollider2D>();
        // The collider's size, offset and enabled state are saved before SetupDanger narrows the
        // collider.
        originalBoxColliderSize = objectCollider.size;
        originalBoxColliderOffset = objectCollider.offset;
        originalBoxColliderActive = objectCollider.enabled;
        sawBladeTrack = tr.Find("SawBladeTrack").transform;
    }

    public override void RecycleAwake()
    {
        base.RecycleAwake();
        SetVars();
    }

    protected override void Start()
    {
        base.Start();

        // The blade exists only in level theme 1; anywhere else it is named and removed before any
        // setup runs.
        if (gc.levelTheme != 1)
        {
            NetworkobjectName = "SawBlade";
            RemoveMe();
            return;
        }

        StartCoroutine(StartLate());
    }

    /// <summary>
    /// Runs as a coroutine so the wall search sees the level's blockers: it yields each frame until
    /// loadLevel reports startedSetupMore.
    /// </summary>
    IEnumerator StartLate()
    {
        while (!gc.loadLevel.startedSetupMore)
        {
            yield return null;
        }
        startedLate = true;


        if (gc.serverPlayer)
            NetworkoriginalPosition = tr.position;
        // Maps the facing direction to a body rotation: N 0, S 180, E 270, W 90 degrees; for
        // horizontal runs the danger helper is also turned 90 degrees.
        float rot = 0f;
        switch (direction)
        {
            case "N":
                rot = 0f;
                break;
            case "S":
                rot = 180f;
                break;
            case "E":
                rot = 270f;
                dangerHelper.tr.rotation = Quaternion.Euler(0, 0, 90f);
                break;
            case "W":
                rot = 90f;
                dangerHelper.tr.rotation = Quaternion.Euler(0, 0, 90f);
                break;
        }
        movementDirection = direction;

        tr.rotation = Quaternion.Euler(0, 0, rot);
        // Keeps the sprite upright however the body is rotated.
        spr.transform.rotation = Quaternion.Euler(0, 0, 0);

        Vector2 wallPoint = Vector2.zero;

        // Steps one 0.64-unit tile at a time from originalPosition until a blocker overlaps the
        // probe point, up to 100 steps; for E at x = 10 with a wall on the third step, wallPoint.x
        // is 10 + 3 * 0.64 = 11.92.
        while (!foundWall && stepCount < 100)
        {
            stepCount++;

            wallPoint = Vector2.zero;

            if (direction == "E")
            {
                wallPoint = new Vector2(originalPosition.x + (stepCount * .64f), originalPosition.y);
            }
            else if (direction == "W")
            {
                wallPoint = new Vector2(originalPosition.x - (stepCount * .64f), originalPosition.y);
            }
            else if (direction == "N")
            {
                // The north probe is raised a further 0.08 above the tile step.
                wallPoint = new Vector2(originalPosition.x, (originalPosition.y) + (stepCount * .64f) + .08f);
            }
            else if (direction == "S")
            {
                wallPoint = new Vector2(originalPosition.x, (originalPosition.y) - (stepCount * .64f));
            }

            myBlocker = gc.tileInfo.IsOverlappingBlocker(wallPoint);
            if (myBlocker != null)
            {
                foundWall = true;
            }
        }
        // The cap limits only the track's drawn length; the travel limits below use wallPoint and
        // are not capped.
        if (stepCount > 6)
            stepCount = 6;

        // Limits stop the blade one tile short of the wall and at its start point; in the example
        // above eastLimit becomes 11.92 - 0.64 = 11.28 and westLimit 10.
        if (direction == "E")
        {
            NetworkeastLimit = wallPoint.x;
            NetworkwestLimit = originalPosition.x;
            NetworkeastLimit -= .64f;

        }
        else if (direction == "W")
        {
            NetworkwestLimit = wallPoint.x;
            NetworkeastLimit = originalPosition.x;
            NetworkwestLimit += .64f;
        }
        else if (direction == "N")
        {
            NetworknorthLimit = wallPoint.y;
            NetworksouthLimit = originalPosition.y;
            NetworknorthLimit -= .64f;
        }
        else if (direction == "S")
        {
            NetworksouthLimit = wallPoint.y;
            NetworknorthLimit = originalPosition.y;
            NetworksouthLimit += .64f;
        }


        // Track height is stepCount + 1 tiles; three steps give a scale of 4.
        sawBladeTrack.localScale = new Vector3(1, stepCount + 1, 1);
        sawBladeTrack.GetComponent<tk2dSprite>().SetSprite("SawBladeTrack");
        // If 100 steps found no blocker, the error is logged and the blade is removed before any
        // danger is set up.
        if (myBlocker == null)
        {
            Debug.LogError("Couldn't find Blocker for SawBlade");
            RemoveMe();
            yield break;
        }

        // The track is centred midway between the blade and the blocker, shifted by 0.64 on
        // vertical runs and by 0.32 and 0.08 on horizontal runs.
        if (direction == "N")
        {
            sawBladeTrack.position = new Vector3(tr.position.x, (tr.position.y + myBlocker.transform.position.y) / 2 - .64f, (sawBladeTrack.transform.position.z));
        }
        if (direction == "S")
        {
            sawBladeTrack.position = new Vector3(tr.position.x, (tr.position.y + myBlocker.transform.position.y) / 2 + .64f, (sawBladeTrack.transform.position.z));
        }
        else if (direction == "E")
        {
            sawBladeTrack.position = new Vector3(((tr.position.x + myBlocker.transform.position.x) / 2) - .32f, tr.position.y - (.08f), (sawBladeTrack.transform.position.z));
        }
        else if (direction == "W")
        {
            sawBladeTrack.position = new Vector3(((tr.position.x + myBlocker.transform.position.x) / 2) + .32f, tr.position.y - (.08f), (sawBladeTrack.transform.position.z));
        }
        // Synced so clients pin the track to the same place in ObjectUpdate.
        if (gc.serverPlayer)
            NetworksawBladeTrackOriginalPos = sawBladeTrack.position;


        if (gc.serverPlayer)
            SetupDanger();

        StartCoroutine(WaitToStartAmbientAudio());
        StartCoroutine(SetAnimationFrames());
    }

    /// <summary>
    /// Waits until direction is set, then picks sprite pairs: N and S use "SawBlade" and
    /// "SawBlade2", E and W use "SawBladeE" and "SawBladeE2".
    /// </summary>
    IEnumerator SetAnimationFrames()
    {
        while (direction == string.Empty)
        {
            yield return null;
        }
        string dir = string.Empty;
        if (direction == "E" || direction == "W")
        {
            dir = "E";
        }
        animateSpriteID = spr.GetSpriteIdByName("SawBlade" + dir);
        animateSpriteID2 = spr.GetSpriteIdByName("SawBlade" + dir + "2");
    }

    /// <summary>
    /// Server-only setup that needs myBlocker: spawns a Danger at the danger helper and stretches
    /// the pathing helper's box over the whole run, centred on the blade-to-blocker midpoint.
    /// </summary>
    public void SetupDanger()
    {


        Danger danger = gc.spawnerMain.SpawnDanger(dangerHelper, "FireSpewer", "Varied");
        pathingHelper.GetComponent<BoxCollider2D>().size = new Vector2(1, Vector2.Distance(tr.position, myBlocker.transform.position));
        pathingHelper.GetComponent<BoxCollider2D>().transform.position = new Vector2((tr.position.x + myBlocker.transform.position.x) / 2, (tr.position.y + myBlocker.transform.position.y) / 2);

        // The per-direction sizes set here are overwritten by the fixed sizes below; only the
        // positions chosen here remain.
        if (direction == "N")
        {
            danger.GetComponent<BoxCollider2D>().size = new Vector2(3, Vector2.Distance(tr.position, myBlocker.transform.position) - (.32f));
            danger.GetComponent<BoxCollider2D>().transform.position = new Vector2((tr.position.x + myBlocker.transform.position.x) / 2, ((tr.position.y + myBlocker.transform.position.y) / 2) - .16f);
        }
        else if (direction == "S")
        {
            danger.GetComponent<BoxCollider2D>().size = new Vector2(3, Vector2.Distance(tr.position, myBlocker.transform.position) - (.64f));
            danger.GetComponent<BoxCollider2D>().transform.position = new Vector2((tr.position.x + myBlocker.transform.position.x) / 2, ((tr.position.y + myBlocker.transform.position.y) / 2) + .32f);
        }
        else if (direction == "E")
        {

            danger.GetComponent<BoxCollider2D>().size = new Vector2(Vector2.Distance(tr.position, myBlocker.transform.position) - (.32f), 3);
            danger.GetComponent<BoxCollider2D>().transform.position = new Vector2(((tr.position.x + myBlocker.transform.position.x) / 2) - .16f, (tr.position.y + myBlocker.transform.position.y) / 2);
        }
        else if (direction == "W")
        {
            danger.GetComponent<BoxCollider2D>().size = new Vector2(Vector2.Distance(tr.position, myBlocker.transform.position) - (.32f), 3);
            danger.GetComponent<BoxCollider2D>().transform.position = new Vector2(((tr.position.x + myBlocker.transform.position.x) / 2) + .16f, (tr.position.y + myBlocker.transform.position.y) / 2);
        }

        // The danger box becomes a fixed 3 by 1.5 (vertical runs) or 1.5 by 3 (horizontal runs),
        // and the blade's own collider is narrowed to 0.1 by 0.4 with an offset per axis.
        if (direction == "N" || direction == "S")
        {
            danger.GetComponent<BoxCollider2D>().size = new Vector2(3, 1.5f);
            objectCollider.size = new Vector2(.1f, .4f);
            objectCollider.offset = new Vector2(0, -.04f);
        }
        else
        {
            danger.GetComponent<BoxCollider2D>().size = new Vector2(1.5f, 3);
            objectCollider.size = new Vector2(.1f, .4f);
            objectCollider.offset = new Vector2(.06f, 0);
        }


        // UpdateDanger sets a 100000 penalty and starts its coroutine; the lines after it apply
        // zero penalty and tag 0 under the danger, refresh tile penalties there, then tag the
        // pathing helper's area with 7.
        UpdateDanger();
        danger.noFlee = true;
        danger.GetComponent<GraphUpdateScene>().penaltyDelta = 0;
        danger.GetComponent<GraphUpdateScene>().Apply();
        gc.tileInfo.RefreshPenalties(dangerHelper.danger.tr.position);
        danger.GetComponent<GraphUpdateScene>().setTag = 0;
        danger.GetComponent<GraphUpdateScene>().Apply();
        pathingHelper.GetComponent<GraphUpdateScene>().setTag = 7;
        pathingHelper.GetComponent<GraphUpdateScene>().Apply();

        // Helper positions are stored first, then the danger and pathing helper move onto the
        // blade, with danger.curPosition kept equal to the danger's new position.
        pathingHelperOriginalPos = pathingHelper.transform.position;
        dangerHelperOriginalPos = dangerHelper.transform.position;

        danger.tr.position = tr.position;
        danger.curPosition = danger.tr.position;
        pathingHelper.tr.position = tr.position;


    }

    /// <summary>
    /// Server only: releases every agent in the danger area from hold and run, clears the graph
    /// penalty, refreshes tile penalties and destroys the danger.
    /// </summary>
    public void DangerOff()
    {
        if (gc.serverPlayer)
        {
            List<Collider2D> myList = dangerHelper.danger.colliderList;
            for (int i = 0; i < myList.Count; i++)
            {
                Collider2D c = myList[i];
                if (c != null && c.CompareTag("AgentSprite"))
                {
                    Agent agent = c.GetComponent<ObjectSprite>().agent;
                    agent.SetTempDontMove(false);
                    agent.SetTempRun(false, 0);
                }
            }
            dangerHelper.danger.GetComponent<GraphUpdateScene>().penaltyDelta = 0;
            dangerHelper.danger.GetComponent<GraphUpdateScene>().Apply();
            gc.tileInfo.RefreshPenalties(dangerHelper.danger.tr.position);
            dangerHelper.danger.DestroyMe(false);
        }
    }

    void UpdateDanger()
    {
        dangerHelper.danger.GetComponent<GraphUpdateScene>().penaltyDelta = 100000;
        StartCoroutine(gc.spawnerMain.UpdateDangerAfterLoad(dangerHelper.danger));
    }


    /// <summary>
    /// Decides whether an agent inside the danger area must hold still; agents flagged
    /// dontStopForDanger, ghosts and agents near a non-functional blade never stop.
    /// </summary>
    public bool MustStop(Agent myAgent)
    {
        if (myAgent.dontStopForDanger)
            return false;
        if (!functional || myAgent.ghost)
            return false;

        // Positions the agent's helper transform, whose side of the blade is compared with the
        // agent's own side below.
        SetMustStopAgentHelperPos(myAgent, direction);

        Vector3 helperPos = myAgent.agentHelperTr.position;
        Vector3 agentPos = myAgent.tr.position;

        curPosition = tr.position;
        // Stops an agent only if it is more than 0.5 from the blade's line and its helper lies on
        // the other side; with the blade at x = 5, an agent at 4.3 with helper at 5.6 must stop,
        // while an agent at 4.7 is inside the 0.5 band and does not.
        if (direction == "N" || direction == "S")
        {
            if ((curPosition.x) - (agentPos.x) > .5f || (curPosition.x) - (agentPos.x) < -.5f)
            {
                if (helperPos.x > curPosition.x && agentPos.x < curPosition.x)
                {
                    return true;
                }
                if (helperPos.x < curPosition.x && agentPos.x > curPosition.x)
                {
                    return true;
                }
            }
        }
        else
        {
            if ((curPosition.y) - (agentPos.y) > .5f || (curPosition.y) - (agentPos.y) < -.5f)
            {
                if (helperPos.y > curPosition.y && agentPos.y < curPosition.y)
                {
                    return true;
                }
                if (helperPos.y < curPosition.y && agentPos.y > curPosition.y)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Flags every agent whose pathing value is 1 to rebuild its path.
    /// </summary>
    public void ChangePathing()
    {
        for (int i = 0; i < gc.agentList.Count; i++)
        {
            if (gc.agentList[i].pathing == 1)
            {
                gc.agentList[i].pathfindingAI.rePath = true;
            }
        }
    }

    public override void Interact(Agent agent)
    {
        base.Interact(agent);
    }



    /// <summary>
    /// "StartMoving" acts only the first time: it lets a client's ObjectUpdate run and snaps the
    /// blade to originalPosition, and later copies are ignored.
    /// </summary>
    public override void ObjectAction(string myAction, string extraString, float extraFloat, Agent causerAgent, PlayfieldObject extraObject)
    {
        base.ObjectAction(myAction, extraString, extraFloat, causerAgent, extraObject);

        if (!noMoreObjectActions)
        {
            switch (myAction)
            {

                case "StartMoving":
                    {
                        if (!clientCanStartMoving)
                        {
                            clientCanStartMoving = true;
                            tr.position = originalPosition;
                        }
                    }
                    break;
            }
        }
        // Cleared after each call so the next action is handled.
        noMoreObjectActions = false;
    }

    public override void ObjectCollide(PlayfieldObject collidingObject, bool isTrigger)
    {
        base.ObjectCollide(collidingObject, isTrigger);
        MyCollision(collidingObject);
    }

    /// <summary>
    /// Any wall contact is passed on as a null collider, which MyCollision treats as a reason to
    /// reverse.
    /// </summary>
    public override void ObjectCollideWall(GameObject collidingObject, bool isTrigger)
    {
        base.ObjectCollideWall(collidingObject, isTrigger);
        MyCollision(null);
    }

    /// <summary>
    /// A null collider (wall or passed limit) or a solid ObjectReal that is neither notRealObject
    /// nor on the floor reverses the blade; agents and items are damaged but do not reverse it.
    /// </summary>
    public void MyCollision(PlayfieldObject collidingObject)
    {

        if (!functional)
            return;

        bool culprit = false;

        if (collidingObject == null)
        {
            culprit = true;
        }
        else if (collidingObject.CompareTag("ObjectReal"))
        {
            ObjectReal real = (ObjectReal)collidingObject;
            if (!real.notRealObject && !real.OnFloor)
            {
                culprit = true;
            }
        }
        else if (collidingObject.CompareTag("Agent"))
        {
            Agent agent = (Agent)collidingObject;

            // Each player's agent is hit only on its own machine: the server skips remote players,
            // and a client handles only its local agent.
            if (gc.serverPlayer && agent.isPlayer > 0 && !agent.localPlayer)
                return;
            if (!gc.serverPlayer && !agent.localPlayer)
                return;

            if (recentlyHitAgents.Contains(agent))
            {
                return;
            }
            // Object agents, disappeared agents and ghosts take no hit; a hit agent is damaged,
            // knocked back with force 115 and listed in recentlyHitAgents for 0.3 seconds.
            if (!agent.objectAgent && !agent.disappeared && !agent.ghost)
            {
                agent.Damage(this);
                agent.movement.KnockBack(gameObject, 115f, this);
                gc.audioHandler.Play(agent, "SawBladeHit");
                StartCoroutine(RecentlyHit(agent));
            }
        }
        else if (collidingObject.CompareTag("Item"))
        {
            Item item = (Item)collidingObject;

            // Items are damaged and knocked back only on the server.
            if (!gc.serverPlayer)
                return;
            item.Damage(this);
            item.movement.KnockBack(gameObject, 115f, this);
            gc.audioHandler.Play(item, "BulletHitWall");
        }

        if (culprit)
        {
            if (movementDirection == "N")
            {
                movementDirection = "S";
            }
            else if (movementDirection == "S")
            {
                movementDirection = "N";
            }
            else if (movementDirection == "E")
            {
                movementDirection = "W";
            }
            else if (movementDirection == "W")
            {
                movementDirection = "E";
            }

            // In multiplayer the server sends "StartMoving" each time the blade turns N or E; a
            // client acts only on the first.
            if (gc.serverPlayer && gc.multiplayerMode &&
                (movementDirection == "N" || movementDirection == "E"))
            {
                gc.playerAgent.objectMult.ObjectAction(objectNetID, "StartMoving");
            }
        }

    }

    IEnumerator RecentlyHit(Agent myAgent)
    {
        recentlyHitAgents.Add(myAgent);
        yield return new WaitForSeconds(.3f);
        recentlyHitAgents.Remove(myAgent);
    }

    /// <summary>
    /// Any single hit at or above damageThreshold (30 from SetVars) destroys the blade.
    /// </summary>
    public override void DamagedObject(PlayfieldObject damagerObject, float damageAmount)
    {
        base.DamagedObject(damagerObject, damageAmount);
        if (damageAmount >= damageThreshold)
            DestroyMe(damagerObject);
    }

    /// <summary>
    /// Swaps sprites every 0.1 seconds while active, on camera and shadowed; a non-functional blade
    /// always takes the else branch, so it stays on the first sprite.
    /// </summary>
    public void AnimationSequence()
    {
        if (!destroying && activeObject && spawnedShadow && onCamera)
        {
            animationCountdown -= Time.deltaTime;
            if (animationCountdown <= 0)
            {
                if (animationFrame == 0 && functional)
                {
                    ChangeSpriteByID(animateSpriteID2);
                    animationFrame = 1;
                }
                else
                {
                    ChangeSpriteByID(animateSpriteID);
                    animationFrame = 0;
                }

                animationCountdown = .1f;
            }
        }
    }

    public void ToggleFunctional()
    {
        if (functional)
            MakeNonFunctional(null);
        else
            MakeFunctional();
    }

    /// <summary>
    /// Acts only if the blade is still non-functional after the base call: sets functional, resumes
    /// body simulation and restarts the ambient audio.
    /// </summary>
    public override void MakeFunctional()
    {
        base.MakeFunctional();
        if (functional == false)
        {
            Networkfunctional = true;
            SimulateRb(true, true);
            StartCoroutine(WaitToStartAmbientAudio());
        }
    }

    /// <summary>
    /// Acts only if still functional after the base call: clears functional, stops the running
    /// sound and sleeps the body if there is one.
    /// </summary>
    public override void MakeNonFunctional(PlayfieldObject damagerObject)
    {
        base.MakeNonFunctional(damagerObject);
        if (functional)
        {
            Networkfunctional = false;

            gc.audioHandler.Stop(this, "SawBladeRun");
            if (rb != null)
                SimulateRb(false, true);
        }
    }

    /// <summary>
    /// changeStatus records isSimulated in simulatedRb, which ObjectUpdate checks; the sprite's
    /// body is simulated by the active and destroy state, not by isSimulated.
    /// </summary>
    public override void SimulateRb(bool isSimulated, bool changeStatus)
    {
        if (changeStatus)
            simulatedRb = isSimulated;
        if (!isSimulated && rb != null)
            rb.Sleep();

        if (activeObject && !destroying && !destroyed)
        {
            objectSprite.rb.simulated = true;

        }
        else
        {
            objectSprite.rb.simulated = false;
            objectSprite.rb.Sleep();
        }
    }

    /// <summary>
    /// Clients wait for the first "StartMoving"; everyone waits for StartLate and stops once
    /// destroying.
    /// </summary>
    public override void ObjectUpdate()
    {
        if (!gc.serverPlayer && !clientCanStartMoving)
            return;
        if (destroyed || destroying || !startedLate)
            return;
        if (activeObject)
        {
            if (functional)
            {
                // Simulation is turned back on whenever a functional blade finds it off.
                if (!simulatedRb)
                    SimulateRb(true, true);
                Vector3 tempTr = tr.position;
                float pos = 0;
                // Moves 3 units per second; the limit check runs before the move, so on the frame
                // the limit is passed the blade still steps the old way and reverses from the next
                // frame.
                switch (movementDirection)
                {
                    case "N":
                        if (tempTr.y > northLimit)
                        {
                            MyCollision(null);
                        }
                        pos = tempTr.y + (Time.deltaTime * 3);
                        // Depth is -2 plus a thousandth of the y position, so at y = 5 z is
                        // -1.995.
                        tr.position = new Vector3(tempTr.x, pos, -2 + (pos * 100 / 100000));
                        break;
                    case "S":
                        if (tempTr.y < southLimit)
                        {
                            MyCollision(null);
                        }
                        pos = tempTr.y - (Time.deltaTime * 3);
                        tr.position = new Vector3(tempTr.x, pos, -2 + (pos * 100 / 100000));
                        break;
                    case "E":
                        if (tempTr.x > eastLimit)
                        {
                            MyCollision(null);
                        }
                        pos = tempTr.x + (Time.deltaTime * 3);
                        tr.position = new Vector3(pos, tempTr.y, -2 + (tempTr.y * 100 / 100000));
                        break;
                    case "W":
                        if (tempTr.x < westLimit)
                        {
                            MyCollision(null);
                        }
                        pos = tempTr.x - (Time.deltaTime * 3);
                        tr.position = new Vector3(pos, tempTr.y, -2 + (tempTr.y * 100 / 100000));
                        break;
                }
            }

            // Undoes the track's movement with its parent blade.
            sawBladeTrack.position = sawBladeTrackOriginalPos;
        }

        // Server only: each agent sprite in the danger area is held or released every frame by
        // MustStop.
        if (gc.serverPlayer && !destroyed && !destroying)
        {
            if (dangerHelper != null)
            {

                List<Collider2D> myList = dangerHelper.danger.colliderList;
                for (int i = 0; i < myList.Count; i++)
                {
                    Collider2D c = myList[i];
                    if (c != null && c.CompareTag("AgentSprite"))
                    {
                        Agent agent = c.GetComponent<ObjectSprite>().agent;
                        if (MustStop(agent))
                        {
                            agent.SetTempDontMove(true);
                        }
                        else
                        {
                            agent.SetTempDontMove(false);
                        }
                    }

                }
            }
            agentsCanMove = false;
        }


        if (!destroyed && !destroying)
        {
            AnimationSequence();
        }

    }

    /// <summary>
    /// After the base destroy, physics simulation is turned off and recorded.
    /// </summary>
    public override void DestroyMe(PlayfieldObject damagerObject)
    {
        base.DestroyMe(damagerObject);
        SimulateRb(false, true);
    }


    #region UNETWEAVING

    void UNetVersion()
    {
    }

    /// <summary>
    /// Each synced property writes through SetSyncVar with its own dirty bit; OnSerialize and
    /// OnDeserialize test the same masks.
    /// </summary>
    public Vector3 NetworkoriginalPosition
    {
        get
        {
            return originalPosition;
        }
        [param: In]
        set
        {
            SetSyncVar<Vector3>(value, ref originalPosition, 1048576u);
        }
    }

    public Vector3 NetworksawBladeTrackOriginalPos
    {
        get
        {
            return sawBladeTrackOriginalPos;
        }
        [param: In]
        set
        {
            SetSyncVar<Vector3>(value, ref sawBladeTrackOriginalPos, 2097152u);
        }
    }

    public float NetworknorthLimit
    {
        get
        {
            return northLimit;
        }
        [param: In]
        set
        {
            SetSyncVar<float>(value, ref northLimit, 4194304u);
        }
    }

    public float NetworksouthLimit
    {
        get
        {
            return southLimit;
        }
        [param: In]
        set
        {
            SetSyncVar<float>(value, ref southLimit, 8388608u);
        }
    }

    public float NetworkeastLimit
    {
        get
        {
            return eastLimit;
        }
        [param: In]
        set
        {
            SetSyncVar<float>(value, ref eastLimit, 16777216u);
        }
    }

    public float NetworkwestLimit
    {
        get
        {
            return westLimit;
        }
        [param: In]
        set
        {
            SetSyncVar<float>(value, ref westLimit, 33554432u);
        }
    }

    /// <summary>
    /// A full sync writes all six values in a fixed order; otherwise the dirty mask is written once
    /// before the first dirty value, then each dirty value in that same order.
    /// </summary>
    public override bool OnSerialize(NetworkWriter writer, bool forceAll)
    {
        bool flag = base.OnSerialize(writer, forceAll);

        if (forceAll)
        {
            writer.Write(originalPosition);
            writer.Write(sawBladeTrackOriginalPos);
            writer.Write(northLimit);
            writer.Write(southLimit);
            writer.Write(eastLimit);
            writer.Write(westLimit);
            return true;
        }
        bool flag2 = false;

        if ((syncVarDirtyBits & 1048576u) != 0u)
        {
            if (!flag2)
            {
                writer.WritePackedUInt32(syncVarDirtyBits);
                flag2 = true;
            }
            writer.Write(originalPosition);
        }

        if ((syncVarDirtyBits & 2097152u) != 0u)
        {
            if (!flag2)
            {
                writer.WritePackedUInt32(syncVarDirtyBits);
                flag2 = true;
            }
            writer.Write(sawBladeTrackOriginalPos);
        }

        if ((syncVarDirtyBits & 4194304u) != 0u)
        {
            if (!flag2)
            {
                writer.WritePackedUInt32(syncVarDirtyBits);
                flag2 = true;
            }
            writer.Write(northLimit);
        }

        if ((syncVarDirtyBits & 8388608u) != 0u)
        {
            if (!flag2)
            {
                writer.WritePackedUInt32(syncVarDirtyBits);
                flag2 = true;
            }
            writer.Write(southLimit);
        }
        if ((syncVarDirtyBits & 16777216u) != 0u)
        {
            if (!flag2)
            {
                writer.WritePackedUInt32(syncVarDirtyBits);
                flag2 = true;
            }
            writer.Write(eastLimit);
        }

        if ((syncVarDirtyBits & 33554432u) != 0u)
        {
            if (!flag2)
            {
                writer.WritePackedUInt32(syncVarDirtyBits);
                flag2 = true;
            }
            writer.Write(westLimit);
        }

        // The mask is written even when nothing here is dirty, so the reader always finds one.
        if (!flag2)
        {
            writer.WritePackedUInt32(syncVarDirtyBits);
        }

        return flag2 || flag;
    }

    /// <summary>
    /// Reads in the same order OnSerialize writes: all six values on the initial state, otherwise
    /// the mask followed by only the fields whose bits are set.
    /// </summary>
    public override void OnDeserialize(NetworkReader reader, bool initialState)
    {
        base.OnDeserialize(reader, initialState);

        if (initialState)
        {
            originalPosition = reader.ReadVector3();
            sawBladeTrackOriginalPos = reader.ReadVector3();
            northLimit = reader.ReadSingle();
            southLimit = reader.ReadSingle();
            eastLimit = reader.ReadSingle();
            westLimit = reader.ReadSingle();
            return;
        }

        int num = (int)reader.ReadPackedUInt32();

        if ((num & 1048576) != 0)
        {
            originalPosition = reader.ReadVector3();
        }

        if ((num & 2097152) != 0)
        {
            sawBladeTrackOriginalPos = reader.ReadVector3();
        }

        if ((num & 4194304) != 0)
        {
            northLimit = reader.ReadSingle();
        }

        if ((num & 8388608) != 0)
        {
            southLimit = reader.ReadSingle();
        }

        if ((num & 16777216) != 0)
        {
            eastLimit = reader.ReadSingle();
        }

        if ((num & 33554432) != 0)
        {
            westLimit = reader.ReadSingle();
        }
    }

    #endregion UNETWEAVING

}
