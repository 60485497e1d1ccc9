/*
 * Moves, rotates and pushes a 2D object through its Rigidbody2D and Transform, and answers
 * line-of-sight, shot-line and aim-target questions for it with raycasts and linecasts. Awake
 * caches the sibling components and one 100-slot hit buffer, and every RaycastNonAlloc query here
 * reuses that buffer, so a query's hits are only valid until the next query runs. Most knockback
 * methods follow the same steps: record the knocker, scale the strength, rotate briefly to get a
 * direction, apply a clamped impulse, restore the rotation, then switch to bouncy physics; the
 * KnockBackAfter coroutine later restores normal or ice settings. PlayerMovement and DizzyMovement
 * turn input into forces and write the agent's walking and jump fields. LateUpdateMovement stores
 * prevPosition, which KnockBackItem reads from another object's Movement.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public partial class Movement : MonoBehaviour
{
    /// <summary>
    /// Shared game controller, fetched once in Awake; the multiplayer flags, player input arrays
    /// and object lists used below are read through it.
    /// </summary>
    private GameController gc;
    /// <summary>
    /// Material put back on the circle collider by KnockBackAfter when a knockback ends.
    /// </summary>
    public PhysicsMaterial2D normalPhysics;
    /// <summary>
    /// Material put on the circle collider by BouncyPhysics for the length of a knockback.
    /// </summary>
    public PhysicsMaterial2D bouncyPhysics;
    /// <summary>
    /// Object that MoveNormal turns toward; it is not assigned anywhere in this class.
    /// </summary>
    private GameObject objectTarget;
    private PlayfieldObject playfieldObject;
    private Agent agent;
    private PathfindingAI pathfindingAI;
    private Rigidbody2D rb;
    private Transform tr;
    private CircleCollider2D myCircleCollider;
    /// <summary>
    /// General mask for the cone-based raycasts in FindAimTarget, HasLOSPosition, HasLOSObject and
    /// HasShotLine; the hits are then filtered by tag to decide what blocks.
    /// </summary>
    public LayerMask myLayerMask;
    /// <summary>
    /// Mask used by HasLOSObject when includeItemsCanPass is set, and by HasLOSCombat.
    /// </summary>
    public LayerMask myLayerMaskItemsCanPass;
    /// <summary>
    /// Mask for the linecast checks, where any hit at all counts as blocked.
    /// </summary>
    public LayerMask myLayerMaskEfficient;
    public LayerMask myLayerMaskShotLine;
    public LayerMask myLayerMaskAimTarget;
    /// <summary>
    /// Mask used by HasLOSObjectInteract.
    /// </summary>
    public LayerMask myLayerMaskAllObjects;
    /// <summary>
    /// Mask for the "IncludingObjects" linecast checks.
    /// </summary>
    public LayerMask myLayerMaskAllObjectsAndDoors;
    /// <summary>
    /// Mask used by HasShotLineGlassWall.
    /// </summary>
    public LayerMask myLayerMaskGlassWall;
    /// <summary>
    /// Shared hit buffer. RaycastNonAlloc writes at most its length (100) hits and returns that
    /// count, so hits past the hundredth are not seen.
    /// </summary>
    private RaycastHit2D[] hitsAlloc;
    /// <summary>
    /// Scratch field that each hit loop overwrites with the collider it is currently checking.
    /// </summary>
    private Collider2D myCollider;
    /// <summary>
    /// Tags compared with CompareTag in the hit loops to sort colliders into walls, objects, agent
    /// sprites and danger detectors.
    /// </summary>
    private string tagWall = "Wall";
    private string tagObjectReal = "ObjectReal";
    private string tagAgentSprite = "AgentSprite";
    private string tagDangerDetector = "DangerDetector";
    public bool isAgent;
    /// <summary>
    /// Static, so it is shared by every Movement instance. Spill keeps the last five angles it
    /// chose here so that consecutive spills don't fly off at the same angle.
    /// </summary>
    public static List<int> recentlySpilledAngles = new List<int>();
    /// <summary>
    /// Position at the end of the last LateUpdateMovement call; KnockBackItem reads it from the
    /// other object's Movement.
    /// </summary>
    public Vector2 prevPosition;
    /// <summary>
    /// Set by KnockBackBump and cleared 0.2 s later by KnockBackBumpWait; the repeat-push loop in
    /// KnockBackBumpWait2 also stops once it is false.
    /// </summary>
    public bool knockBackBumpedRecently;
    /// <summary>
    /// Set by ContinueBumping and cleared at the end of each KnockBackBump; the repeat-push loop
    /// runs only while it is true.
    /// </summary>
    private bool continueBumping;
    /// <summary>
    /// Handles kept so that starting a new coroutine of the same kind can stop the one still
    /// running first.
    /// </summary>
    private Coroutine knockBackBumpWait2Coroutine;
    private Coroutine knockBackAfterCoroutine;
    /// <summary>
    /// Dizzy walking state: calls left before a new direction is picked, and the current x and y
    /// steps (-1, 0 or 1).
    /// </summary>
    public float dizzyCountdown;
    public float EWDizzyDir;
    public float NSDizzyDir;
    /// <summary>
    /// Runs before Start. isAgent is true only when an Agent component is on the same GameObject;
    /// the methods that read agent need that component.
    /// </summary>
    void Awake()
    {
        gc = GameController.gameController;
        rb = GetComponent<Rigidbody2D>();
        tr = transform;
        myCircleCollider = GetComponent<CircleCollider2D>();
        hitsAlloc = new RaycastHit2D[100];
        playfieldObject = GetComponent<PlayfieldObject>();
        agent = GetComponent<Agent>();
        if (agent != null)
        {
            isAgent = true;
        }
    }
    /// <summary>
    /// Empty Unity Start callback.
    /// </summary>
    void Start()
    {
    }
    /// <summary>
    /// Faces objectTarget through the rigidbody rotation, then moves forward at a fixed 30 units
    /// per second scaled by the frame time.
    /// </summary>
    public void MoveNormal(int speed, tk2dCamera myCamera)
    {
        RotateToObject(objectTarget);
        MoveForwardAtSpeed(30);
    }
    /// <summary>
    /// Writes the Transform directly, so the object jumps to the new spot right away.
    /// </summary>
    public void SetPositionTransform(int x, int y)
    {
        Vector2 wantedPosition = new Vector2(x, y);
        tr.position = wantedPosition;
    }
    /// <summary>
    /// Goes through Rigidbody2D.MovePosition, which moves the body during the next physics step.
    /// </summary>
    public void SetPositionRigidBody(int x, int y)
    {
        Vector2 wantedPosition = new Vector2(x, y);
        rb.MovePosition(wantedPosition);
    }
    /// <summary>
    /// Copies only x and y from the other object and keeps this object's own z depth.
    /// </summary>
    public void SetPositionToObject(GameObject otherObject)
    {
        tr.position = new Vector3(otherObject.transform.position.x, otherObject.transform.position.y, tr.position.z);
    }
    /// <summary>
    /// Converts the mouse screen position to a world point, then forces z to -1.
    /// </summary>
    public void SetPositionToMouse(tk2dCamera myCamera)
    {
        tr.position = myCamera.ScreenCamera.ScreenToWorldPoint(Input.mousePosition);
        Vector3 newVector;
        newVector = new Vector3(tr.position.x, tr.position.y, -1.0f);
        tr.position = newVector;
    }
    /// <summary>
    /// Both positions become Vector2, so z is ignored and the distance is measured in the XY plane
    /// only.
    /// </summary>
    public float GetDistance(GameObject object1, GameObject object2)
    {
        return Vector2.Distance(object1.transform.position, object2.transform.position);
    }
    /// <summary>
    /// Distance in the XY plane from object1 to the mouse cursor's world position.
    /// </summary>
    public float GetDistanceMouse(GameObject object1, tk2dCamera myCamera)
    {
        return Vector2.Distance(object1.transform.position, myCamera.ScreenCamera.ScreenToWorldPoint(Input.mousePosition));
    }
    /// <summary>
    /// Moves along the local +y axis of the current z angle: at z = 0 it moves toward +y, and at z
    /// = 90 toward -x. MovePosition applies the step at the next physics step.
    /// </summary>
    public void MoveForwardRBExact(float distance)
    {
        Vector3 cirPosE = Quaternion.AngleAxis(tr.eulerAngles.z, Vector3.forward) * Vector3.up;
        Vector2 addedForceE = cirPosE.normalized * distance;
        rb.MovePosition(rb.position + addedForceE);
    }
    /// <summary>
    /// Same as MoveForwardRBExact but along local +x (at z = 0 it moves toward +x). This is the
    /// axis that RotateToObject and the other unoffset rotate methods point at a target.
    /// </summary>
    public void MoveForwardRBExactOffset(float distance)
    {
        Vector3 cirPosE = Quaternion.AngleAxis(tr.eulerAngles.z, Vector3.forward) * Vector3.right;
        Vector2 addedForceE = cirPosE.normalized * distance;
        rb.MovePosition(rb.position + addedForceE);
    }
    /// <summary>
    /// Translates the Transform along its own up axis, without going through the rigidbody.
    /// </summary>
    public void MoveForwardTransform(float distance)
    {
        tr.Translate(Vector2.up * distance, Space.Self);
    }
    /// <summary>
    /// Moves speed units per second along local +y; Time.deltaTime turns that into this frame's
    /// step.
    /// </summary>
    public void MoveForwardAtSpeed(int speed)
    {
        Vector3 cirPosE = Quaternion.AngleAxis(tr.eulerAngles.z, Vector3.forward) * Vector3.up;
        Vector2 addedForceE = cirPosE.normalized * speed;
        rb.MovePosition(rb.position + addedForceE * Time.deltaTime);
    }
    /// <summary>
    /// The GameObject overloads read otherObject.transform without a null check, so the caller must
    /// pass an existing object.
    /// </summary>
    public void RotateToObject(GameObject otherObject)
    {
        RotateToObject(otherObject.transform);
    }
    public void RotateToObjectTr(GameObject otherObject)
    {
        RotateToObjectTr(otherObject.transform);
    }
    /// <summary>
    /// The PlayfieldObject overloads return without rotating when they are given null.
    /// </summary>
    public void RotateToObject(PlayfieldObject otherObject)
    {
        if (otherObject == null)
        {
            return;
        }
        RotateToObject(otherObject.tr);
    }
    public void RotateToObjectTr(PlayfieldObject otherObject)
    {
        if (otherObject == null)
        {
            return;
        }
        RotateToObjectTr(otherObject.tr);
    }
    /// <summary>
    /// Sets rb.rotation so that local +x points at the target. For a target offset by (0, 2),
    /// Atan2(2, 0) is 90 degrees. The Tr variant below writes the Transform instead of the body.
    /// </summary>
    public void RotateToObject(Transform otherObjectTr)
    {
        Vector3 dir = otherObjectTr.position - tr.position;
        dir.Normalize();
        float angle = Mathf.Atan2(dir.y, dir.x) * 180 / Mathf.PI;
        rb.rotation = angle;
    }
    public void RotateToObjectTr(Transform otherObjectTr)
    {
        Vector3 dir = otherObjectTr.position - tr.position;
        dir.Normalize();
        float angle = Mathf.Atan2(dir.y, dir.x) * 180 / Mathf.PI;
        tr.rotation = Quaternion.Euler(0, 0, angle);
    }
    /// <summary>
    /// Subtracts 90 so that local +y points at the target: a target straight to the right gives
    /// Atan2 = 0 and a rotation of -90, and up turned by -90 is +x.
    /// </summary>
    public void RotateToObjectOffset(GameObject otherObject)
    {
        Vector3 dir = otherObject.transform.position - tr.position;
        dir.Normalize();
        float angle = Mathf.Atan2(dir.y, dir.x) * 180 / Mathf.PI;
        rb.rotation = angle - 90;
    }
    public void RotateToObjectOffsetTr(GameObject otherObject)
    {
        Vector3 dir = otherObject.transform.position - tr.position;
        dir.Normalize();
        float angle = Mathf.Atan2(dir.y, dir.x) * 180 / Mathf.PI;
        tr.rotation = Quaternion.Euler(0, 0, angle - 90);
    }
    /// <summary>
    /// Measures the direction between the two agents' curPosLateUpdate values rather than their
    /// transforms, so this object must have an Agent.
    /// </summary>
    public void RotateToAgent(Agent otherAgent)
    {
        Vector3 dir = (Vector3)otherAgent.curPosLateUpdate - (Vector3)agent.curPosLateUpdate;
        dir.Normalize();
        float angle = Mathf.Atan2(dir.y, dir.x) * 180 / Mathf.PI;
        rb.rotation = angle;
    }
    public void RotateToAgentTr(Agent otherAgent)
    {
        Vector3 dir = (Vector3)otherAgent.curPosLateUpdate - (Vector3)agent.curPosLateUpdate;
        dir.Normalize();
        float angle = Mathf.Atan2(dir.y, dir.x) * 180 / Mathf.PI;
        tr.rotation = Quaternion.Euler(0, 0, angle);
    }
    /// <summary>
    /// Subtracting 270 is the same as adding 90, so local +y points away from the other object: a
    /// target to the right gives 90 degrees, and up turned by 90 is -x.
    /// </summary>
    public void RotateAwayObjectOffset(GameObject otherObject)
    {
        Vector3 dir = otherObject.transform.position - tr.position;
        dir.Normalize();
        float angle = Mathf.Atan2(dir.y, dir.x) * 180 / Mathf.PI;
        rb.rotation = angle - 270;
    }
    public void RotateAwayObjectOffsetTr(GameObject otherObject)
    {
        Vector3 dir = otherObject.transform.position - tr.position;
        dir.Normalize();
        float angle = Mathf.Atan2(dir.y, dir.x) * 180 / Mathf.PI;
        tr.rotation = Quaternion.Euler(0, 0, angle - 270);
    }
    /// <summary>
    /// Position versions of the rotate methods; the plain ones point local +x at pos, and the
    /// Offset ones point local +y at it.
    /// </summary>
    public void RotateToPosition(Vector3 pos)
    {
        Vector3 dir = pos - tr.position;
        dir.Normalize();
        float angle = Mathf.Atan2(dir.y, dir.x) * 180 / Mathf.PI;
        rb.rotation = angle;
    }
    public void RotateToPositionTr(Vector3 pos)
    {
        Vector3 dir = pos - tr.position;
        dir.Normalize();
        float angle = Mathf.Atan2(dir.y, dir.x) * 180 / Mathf.PI;
        tr.rotation = Quaternion.Euler(0, 0, angle);
    }
    public void RotateToPositionOffset(Vector3 pos)
    {
        Vector3 dir = pos - tr.position;
        dir.Normalize();
        float angle = Mathf.Atan2(dir.y, dir.x) * 180 / Mathf.PI;
        rb.rotation = angle - 90;
    }
    public void RotateToPositionOffsetTr(Vector3 pos)
    {
        Vector3 dir = pos - tr.position;
        dir.Normalize();
        float angle = Mathf.Atan2(dir.y, dir.x) * 180 / Mathf.PI;
        tr.rotation = Quaternion.Euler(0, 0, angle - 90);
    }
    /// <summary>
    /// Applies the -90 offset, so local +y faces the cursor.
    /// </summary>
    public void RotateToMouse(tk2dCamera myCamera)
    {
        Vector3 dir = myCamera.ScreenCamera.ScreenToWorldPoint(Input.mousePosition) - tr.position;
        dir.Normalize();
        float angle = Mathf.Atan2(dir.y, dir.x) * 180 / Mathf.PI;
        rb.rotation = angle - 90;
    }
    public void RotateToMouseTr(tk2dCamera myCamera)
    {
        Vector3 dir = myCamera.ScreenCamera.ScreenToWorldPoint(Input.mousePosition) - tr.position;
        dir.Normalize();
        float angle = Mathf.Atan2(dir.y, dir.x) * 180 / Mathf.PI;
        tr.rotation = Quaternion.Euler(0, 0, angle - 90);
    }
    /// <summary>
    /// Applies no offset, so local +x faces the cursor. StartChargingForward uses this one, and
    /// PlayerMovement's charge then pushes along local +x.
    /// </summary>
    public void RotateToMouseOffset(tk2dCamera myCamera)
    {
        Vector3 dir = myCamera.ScreenCamera.ScreenToWorldPoint(Input.mousePosition) - tr.position;
        dir.Normalize();
        float angle = Mathf.Atan2(dir.y, dir.x) * 180 / Mathf.PI;
        rb.rotation = angle;
    }
    public void RotateToMouseTrOffset(tk2dCamera myCamera)
    {
        Vector3 dir = myCamera.ScreenCamera.ScreenToWorldPoint(Input.mousePosition) - tr.position;
        dir.Normalize();
        float angle = Mathf.Atan2(dir.y, dir.x) * 180 / Mathf.PI;
        tr.rotation = Quaternion.Euler(0, 0, angle);
    }
    /// <summary>
    /// MoveRotation turns the body during the physics step, whereas RotateToAngleTransform sets the
    /// Transform at once.
    /// </summary>
    public void RotateToAngle(float angle)
    {
        rb.MoveRotation(angle);
    }
    public void RotateToAngleTransform(float angle)
    {
        tr.rotation = Quaternion.Euler(0, 0, angle);
    }
    /// <summary>
    /// Turns the Transform so that local +y faces where the shot should go. For an Agent-tagged
    /// target it leads the shot: it solves for the time t at which a bullet of speed c, fired now,
    /// meets a target moving at velocity (a, b). Other targets are aimed at where they stand.
    /// </summary>
    public void AutoAim(Agent myAgent, PlayfieldObject target, Bullet bullet)
    {
        Vector2 shotPos;
        if (target.CompareTag("Agent"))
        {
            float a = target.rb.velocity.x;
            float b = target.rb.velocity.y;
            float c = bullet.speed;
            float asquareStart = (a * a);
            if (float.IsNaN(asquareStart))
            {
                asquareStart = 0f;
            }
            float bsquareStart = (b * b);
            if (float.IsNaN(bsquareStart))
            {
                bsquareStart = 0f;
            }
            float csquareStart = (c * c);
            if (float.IsNaN(csquareStart))
            {
                csquareStart = 0f;
            }
            // These terms form (a²+b²−c²)t² + 2(P·V)t + |P|² = 0, where P is the target's offset
            // from the shooter. Example: a target at offset (10, 0) standing still, with a bullet
            // speed of 20, gives A = -400, B = 0 and |P|² = 100.
            float A = asquareStart + bsquareStart - csquareStart;
            float B = 2 * (a * (target.tr.position.x - myAgent.tr.position.x) + b * (target.tr.position.y - myAgent.tr.position.y));
            float C = ((target.tr.position.x - myAgent.tr.position.x) * (target.tr.position.x - myAgent.tr.position.x));
            if (float.IsNaN(C))
            {
                C = 0f;
            }
            float D = ((target.tr.position.y - myAgent.tr.position.y) * (target.tr.position.y - myAgent.tr.position.y));
            if (float.IsNaN(D))
            {
                D = 0f;
            }
            float disForObject = C + D;
            float bsquareSecond = (B * B);
            if (float.IsNaN(bsquareSecond))
            {
                bsquareSecond = 0f;
            }
            // Discriminant of the quadratic. When it is negative, no intercept exists and the
            // rotation is left unchanged. In the example it is 0 − 4·(−400)·100 = 160000.
            float innerThing = bsquareSecond - 4 * A * disForObject;
            if (innerThing >= 0)
            {
                float insideSqrt = (Mathf.Sqrt(innerThing));
                if (float.IsNaN(insideSqrt))
                {
                    insideSqrt = 0f;
                }
                // The two roots. In the example, sqrt gives 400, so the roots are (0+400)/(−800) =
                // −0.5 and (0−400)/(−800) = 0.5.
                float outsideStuff = (-B + insideSqrt) / (2 * A);
                float outsideStuff2 = (-B - insideSqrt) / (2 * A);
                //time value
                float minusStuff = 0;
                //smallest
                if (outsideStuff < outsideStuff2 && outsideStuff > 0)
                {
                    minusStuff = outsideStuff;
                }
                else if (outsideStuff2 < outsideStuff && outsideStuff2 > 0)
                {
                    minusStuff = outsideStuff2;
                }
                else if (outsideStuff > 0)
                {
                    minusStuff = outsideStuff;
                }
                else if (outsideStuff2 > 0)
                {
                    minusStuff = outsideStuff2;
                }
                // Aim point = current target position + velocity·t. The stationary example leaves
                // it at the target itself.
                float aLoc = minusStuff * a;
                float newX = aLoc + target.tr.position.x;
                float bLoc = minusStuff * b;
                float newY = bLoc + target.tr.position.y;
                shotPos = new Vector2(newX, newY);
                Vector3 tempDir = new Vector3(shotPos.x, shotPos.y, tr.position.z) - tr.position;
                tempDir.Normalize();
                // Rotates only when there is line of sight to the aim point, or when this machine
                // is neither the server nor this agent's local player; in that case it rotates
                // regardless.
                if (myAgent.movement.HasLOSPosition(shotPos, "Normal", myAgent, target) || (!gc.serverPlayer && !myAgent.localPlayer))
                {
                    float angle = Mathf.Atan2(tempDir.y, tempDir.x) * 180 / Mathf.PI;
                    tr.rotation = Quaternion.Euler(0, 0, angle - 90);
                }
            }
        }
        else
        {
            // Targets without the Agent tag get no lead. The rotation still needs line of sight.
            shotPos = new Vector2(target.tr.position.x, target.tr.position.y);
            Vector3 tempDir = new Vector3(shotPos.x, shotPos.y, tr.position.z) - tr.position;
            tempDir.Normalize();
            if (myAgent.movement.HasLOSPosition(shotPos, "Normal", myAgent, target))
            {
                float angle = Mathf.Atan2(tempDir.y, tempDir.x) * 180 / Mathf.PI;
                tr.rotation = Quaternion.Euler(0, 0, angle - 90);
            }
        }
        shotPos = Vector2.zero;
    }
    /// <summary>
    /// Collects candidates inside a distance limit and a cone around the current aim direction that
    /// have no blocker in front of them. These are living, visible agents that are hostile, annoyed
    /// or neutral toward this agent, plus quest or auto-aim objects when the weapon deals damage.
    /// It then picks one by relationship and angle, or returns null.
    /// </summary>
    public PlayfieldObject FindAimTarget()
    {
        List<PlayfieldObject> objectsInRangeAndAngle = new List<PlayfieldObject>();
        // Full cone width in degrees. Melee weapons reach 4 units, or 6 units with a 90-degree
        // cone during a special lunge. Anything whose item type isn't "WeaponProjectile" reaches
        // 13.44.
        float aimAngle = 45;
        float aimRange = 0;
        Vector3 dir = Vector3.zero;
        bool isMelee = false;
        if (agent.agentInvDatabase.equippedWeapon.itemType != "WeaponProjectile")
        {
            isMelee = true;
            aimRange = 4f;
            if (agent.melee.specialLunge)
            {
                aimAngle += 45;
                aimRange += 2f;
            }
        }
        if (!isMelee)
        {
            aimRange = 13.44f;
        }
        // Chooses the aim direction: the mouse for keyboard play without trackpad mode, the target
        // when a controller player attacks toward it, and otherwise the agent's own facing.
        if (agent.controllerType == "Keyboard")
        {
            if (!gc.sessionDataBig.trackpadMode)
            {
                dir = agent.agentCamera.actualCamera.ScreenCamera.ScreenToWorldPoint(Input.mousePosition) - tr.position;
                dir.Normalize();
            }
            else
            {
                // Sets the helper child 0.32 along its local x, reads its world position as a
                // point ahead of the agent, then puts it back at zero. The reset has to come after
                // the read, or the helper stays offset.
                agent.agentHelperTr.localPosition = new Vector3(0.32f, 0, 0);
                dir = agent.agentHelperTr.position - tr.position;
                dir.Normalize();
                agent.agentHelperTr.localPosition = Vector3.zero;
            }
        }
        else
        {
            if (agent.target.AttackTowardTarget())
            {
                dir = agent.target.tr.position - tr.position;
                dir.Normalize();
            }
            else
            {
                agent.agentHelperTr.localPosition = new Vector3(0.32f, 0, 0);
                dir = agent.agentHelperTr.position - tr.position;
                dir.Normalize();
                agent.agentHelperTr.localPosition = Vector3.zero;
            }
        }

        Agent tempAgent = null;
        List<Agent> brainAgentList = gc.activeBrainAgentList;
        for (int i = 0; i < brainAgentList.Count; i++)
        {
            tempAgent = brainAgentList[i];
            // The target's relationship toward this agent is read before the self check, and it is
            // reused in the filter below and in the melee condition.
            relStatus tempRel = tempAgent.relationships.GetRelCode(agent);
            if (tempAgent != agent)
            {
                if (tempAgent.brain.active && !tempAgent.dead && !tempAgent.objectMultExtra.hidden)
                {
                    if (tempRel == relStatus.Hostile || tempRel == relStatus.Annoyed || tempRel == relStatus.Neutral)
                    {
                        if (!tempAgent.ghost && !tempAgent.hologram && !tempAgent.invisible && !tempAgent.disappeared)
                        {
                            float dis = Vector2.Distance(agent.tr.position, tempAgent.tr.position);
                            if (dis < aimRange)
                            {
                                GameObject myGameObject = tempAgent.go;
                                // In multiplayer, remote player agents are matched by their first
                                // child's first child instead of the root object. The raycast hits
                                // below are compared against that object.
                                if (gc.multiplayerMode)
                                {
                                    if (myGameObject.CompareTag("Agent"))
                                    {
                                        if ((gc.serverPlayer && tempAgent.isPlayer != 0 && !tempAgent.localPlayer) || (!gc.serverPlayer && !tempAgent.localPlayer))
                                        {
                                            myGameObject = myGameObject.transform.GetChild(0).transform.GetChild(0).gameObject;
                                        }
                                    }
                                }
                                Vector2 direction = tempAgent.tr.position - tr.position;
                                float angle = Vector2.Angle(direction, dir);
                                //distance normalized from 60f->40f
                                float distanceOffset = Mathf.Clamp((1f / dis) * 60f, 0f, 40f);
                                if (angle < (aimAngle + distanceOffset) * 0.5f)
                                {
                                    // First pass: find the nearest blocker along the ray. Blockers
                                    // are walls; doors, view blockers, and objects with a damage
                                    // threshold of at least 15 that bullets can't pass; and living
                                    // non-hostile agents other than the shooter and the candidate.
                                    // Distances are measured to each collider's transform
                                    // position, not to the hit point.
                                    int hits = Physics2D.RaycastNonAlloc(tr.position, direction.normalized, hitsAlloc, agent.LOSRange, myLayerMask);
                                    float closestBlockedDistance = 1000000f;
                                    for (int i2 = 0; i2 < hits; i2++)
                                    {
                                        RaycastHit2D hit = hitsAlloc[i2];
                                        myCollider = hit.collider;

                                        if (myCollider.CompareTag(tagWall))
                                        {
                                            if (Vector2.Distance(tr.position, hit.collider.transform.position) < closestBlockedDistance)
                                            {
                                                closestBlockedDistance = Vector2.Distance(tr.position, hit.collider.transform.position);
                                            }
                                        }
                                        else if (myCollider.CompareTag(tagObjectReal))
                                        {
                                            ObjectReal tempObject = hit.collider.GetComponent<ObjectReal>();
                                            if (tempObject.objectName == "Door" || tempObject.blocksView || (tempObject.damageThreshold >= 15 && !tempObject.bulletsCanPass))
                                            {
                                                if (Vector2.Distance(tr.position, hit.collider.transform.position) < closestBlockedDistance)
                                                {
                                                    closestBlockedDistance = Vector2.Distance(tr.position, hit.collider.transform.position);
                                                }
                                            }
                                        }
                                        else if (myCollider.CompareTag(tagAgentSprite))
                                        {
                                            Agent tempAgentt = hit.collider.transform.GetComponent<ObjectSprite>().agent;
                                            if (tempAgentt.relationships.GetRelCode(agent) != relStatus.Hostile)
                                            {
                                                if (agent != tempAgentt)
                                                {
                                                    if (tempAgentt != tempAgent)
                                                    {
                                                        if (!tempAgentt.dead)
                                                        {
                                                            if (Vector2.Distance(tr.position, hit.collider.transform.position) < closestBlockedDistance)
                                                            {
                                                                closestBlockedDistance = Vector2.Distance(tr.position, hit.collider.transform.position);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    // Second pass: the candidate counts only if its own collider's
                                    // centre is nearer than the nearest blocker.
                                    for (int i2 = 0; i2 < hits; i2++)
                                    {
                                        RaycastHit2D hit = hitsAlloc[i2];
                                        if (hit.collider.gameObject == myGameObject)
                                        {
                                            if (Vector2.Distance(tr.position, hit.collider.transform.position) < closestBlockedDistance)
                                            {
                                                if (!isMelee || tempRel == relStatus.Hostile || tempRel == relStatus.Annoyed || tempRel == relStatus.Neutral)
                                                {
                                                    // The angle and distance are stored on the candidate
                                                    // itself so that the selection loop below can
                                                    // compare them.
                                                    objectsInRangeAndAngle.Add(tempAgent);
                                                    tempAgent.aimAtAngle = angle;
                                                    tempAgent.aimAtDistance = dis;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        // Objects are considered only when the equipped weapon does damage, and only those flagged
        // for a quest or for auto-aim. Their range is a fixed 13.44 even for melee weapons.
        bool weaponDestructive = !agent.agentInvDatabase.equippedWeapon.doesNoDamage;
        ObjectReal tempObjectReal = null;
        if (weaponDestructive)
        {
            List<ObjectReal> objectsList = gc.objectRealList;
            for (int i = 0; i < objectsList.Count; i++)
            {
                tempObjectReal = objectsList[i];
                if (tempObjectReal.destroyForQuest != null || tempObjectReal.attractAutoAim)
                {
                    if (isAgent && tempObjectReal != null)
                    {
                        float dis = Vector2.Distance(agent.tr.position, tempObjectReal.tr.position);
                        if (dis < 13.44f)
                        {
                            GameObject myGameObject = tempObjectReal.go;
                            Vector2 direction = (Vector2)tempObjectReal.transform.position - (Vector2)tr.position;
                            float angle = Vector2.Angle(direction, dir);
                            float distanceOffset = Mathf.Clamp((1f / dis) * 60f, 0f, 40f);
                            if (angle < (aimAngle + distanceOffset) * 0.5f)
                            {
                                int hits = Physics2D.RaycastNonAlloc(tr.position, direction.normalized, hitsAlloc, agent.LOSRange, myLayerMask);
                                float closestBlockedDistance = 1000000f;
                                for (int i2 = 0; i2 < hits; i2++)
                                {
                                    RaycastHit2D hit = hitsAlloc[i2];
                                    myCollider = hit.collider;

                                    if (myCollider.CompareTag(tagWall))
                                    {
                                        if (Vector2.Distance(tr.position, hit.collider.transform.position) < closestBlockedDistance)
                                        {
                                            closestBlockedDistance = Vector2.Distance(tr.position, hit.collider.transform.position);
                                        }
                                    }
                                    else if (myCollider.CompareTag(tagObjectReal))
                                    {
                                        ObjectReal tempObject = hit.collider.GetComponent<ObjectReal>();
                                        if (tempObject.objectName == "Door" || tempObject.blocksView || (tempObject.damageThreshold >= 15 && !tempObject.bulletsCanPass))
                                        {
                                            // The candidate object is not counted as its own
                                            // blocker, because it may itself be a door or have a
                                            // high damage threshold.
                                            if (tempObject != tempObjectReal)
                                            {
                                                if (Vector2.Distance(tr.position, hit.collider.transform.position) < closestBlockedDistance)
                                                {
                                                    closestBlockedDistance = Vector2.Distance(tr.position, hit.collider.transform.position);
                                                }
                                            }
                                        }
                                    }
                                    else if (myCollider.CompareTag(tagAgentSprite))
                                    {
                                        Agent hitAgent = hit.collider.transform.GetComponent<ObjectSprite>().agent;
                                        if (hitAgent.relationships.GetRelCode(agent) != relStatus.Hostile)
                                        {
                                            if (agent != hitAgent)
                                            {
                                                if (!hitAgent.dead)
                                                {
                                                    if (Vector2.Distance(tr.position, hit.collider.transform.position) < closestBlockedDistance)
                                                    {
                                                        closestBlockedDistance = Vector2.Distance(tr.position, hit.collider.transform.position);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                for (int i2 = 0; i2 < hits; i2++)
                                {
                                    RaycastHit2D hit = hitsAlloc[i2];
                                    if (hit.collider.gameObject == myGameObject)
                                    {
                                        if (Vector2.Distance(tr.position, hit.collider.transform.position) < closestBlockedDistance)
                                        {
                                            objectsInRangeAndAngle.Add(tempObjectReal);
                                            tempObjectReal.aimAtAngle = angle;
                                            tempObjectReal.aimAtDistance = dis;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        // Selection. Hostile agents, including agents with killForQuest, replace the pick whenever
        // their angle is smaller than the best hostile angle so far. Non-hostile agents compete
        // only while no hostile has been seen and no object was picked. The result is whatever was
        // assigned last.
        if (objectsInRangeAndAngle.Count > 0)
        {
            relStatus anyRelation = relStatus.Neutral;
            float mostTarget = 10000f;
            float hostileTarget = 10000f;
            float closestTarget = 10000f;
            bool prioritizeClosest = false;
            PlayfieldObject bestAimTarget = null;
            for (int i = 0; i < objectsInRangeAndAngle.Count; i++)
            {
                PlayfieldObject tempObject = objectsInRangeAndAngle[i];
                if (tempObject.CompareTag("Agent"))
                {
                    Agent candidateAgent = (Agent)tempObject;
                    relStatus tempRel = candidateAgent.relationships.GetRelCode(agent);
                    if (tempRel == relStatus.Hostile)
                    {
                        anyRelation = relStatus.Hostile;
                    }
                    else if (candidateAgent.killForQuest != null)
                    {
                        anyRelation = relStatus.Hostile;
                        tempRel = relStatus.Hostile;
                    }
                    else if (tempRel == relStatus.Annoyed && anyRelation == relStatus.Neutral)
                    {
                        anyRelation = relStatus.Annoyed;
                    }
                    if (tempRel == relStatus.Hostile)
                    {
                        if (tempObject.aimAtAngle < hostileTarget)
                        {
                            hostileTarget = candidateAgent.aimAtAngle;
                            bestAimTarget = candidateAgent;
                            prioritizeClosest = false;
                        }
                    }
                    else if (tempRel != relStatus.Hostile && anyRelation != relStatus.Hostile && !prioritizeClosest)
                    {
                        if (tempObject.aimAtAngle < closestTarget)
                        {
                            closestTarget = candidateAgent.aimAtAngle;
                            bestAimTarget = candidateAgent;
                            prioritizeClosest = false;
                        }
                    }
                }
                else if (tempObject.CompareTag("ObjectReal"))
                {
                    ObjectReal tempObjectReal2 = (ObjectReal)tempObject;

                    // Objects always enter the list after agents. The first object that passes
                    // this check replaces any agent pick, and later objects replace it only with a
                    // smaller angle. Once a hostile has been seen, objects that are only flagged
                    // for auto-aim are skipped here.
                    if (anyRelation != relStatus.Hostile || tempObjectReal2.destroyForQuest != null || tempObjectReal2.objectAgent != null || tempObjectReal2.aimAtObject)
                    {
                        if (tempObject.aimAtAngle < mostTarget)
                        {
                            mostTarget = tempObject.aimAtAngle;
                            bestAimTarget = tempObject;
                            prioritizeClosest = true;
                        }
                    }
                }
            }
            return bestAimTarget;
        }

        return null;
    }
    /// <summary>
    /// Impulse along local +y with strength·5 clamped to 5..50: strength 4 gives 20, and strength
    /// 0.5 is raised to 5.
    /// </summary>
    public void Throw(float strength)
    {
        Vector3 cirPos = Quaternion.AngleAxis(tr.eulerAngles.z, Vector3.forward) * Vector3.up;
        Vector2 addedForce = cirPos.normalized;
        rb.AddForce(addedForce * Mathf.Clamp(strength * 5.0f, 5f, 50f), ForceMode2D.Impulse);
        StartCoroutine(Testtt());
    }
    private IEnumerator Testtt()
    {
        yield return null;
    }
    /// <summary>
    /// Pushes the object by an impulse in a direction chosen from its surroundings, then restores
    /// the rotation, so only the small position nudge and the push remain.
    /// </summary>
    public void Spill(float strength, GameObject towardObject, GameObject awayObject)
    {
        Quaternion oldRot = tr.rotation;
        int randomAngleForItem = 0;
        // Draws angles 0..359 until one is not among the last five spills. With at most five
        // excluded values, the loop ends.
        do
        {
            randomAngleForItem = UnityEngine.Random.Range(0, 360);
        }
        while (recentlySpilledAngles.Contains(randomAngleForItem));

        // Keeps the shared list at five entries by dropping the oldest.
        recentlySpilledAngles.Add(randomAngleForItem);
        if (recentlySpilledAngles.Count > 5)
        {
            recentlySpilledAngles.RemoveAt(0);
        }

        // With neither a toward nor an away object, the push uses the random angle.
        if (towardObject == null && awayObject == null)
        {
            RotateToAngleTransform(randomAngleForItem);
        }
        else
        {
            if (towardObject != null)
            {
                // RotateToObjectOffsetTr sets the transform rotation, which the nudge and the force
                // below read.
                RotateToObjectOffsetTr(towardObject);
                // Nudges the Transform 0.16 along the new local +y, toward the object, before the
                // push.
                MoveForwardTransform(0.16f);
            }
            else if (awayObject != null)
            {
                GameObject tempObject = awayObject;
                // Away from a melee swing, the object starts from the melee container's rotation
                // minus 90. A bullet or item passes on its own rotation, and anything else uses
                // the random angle.
                if (awayObject.name.Contains("Melee"))
                {
                    tr.rotation = awayObject.GetComponent<Melee>().meleeContainerTr.rotation;
                    tr.eulerAngles = new Vector3(tr.eulerAngles.x, tr.eulerAngles.y, tr.eulerAngles.z - 90);
                }
                else if (tempObject.name.Contains("Bullet") && tempObject != null)
                {
                    tr.rotation = tempObject.transform.rotation;
                }
                else if (awayObject.CompareTag("Item"))
                {
                    tr.rotation = tempObject.transform.rotation;
                }
                else
                {
                    RotateToAngleTransform(randomAngleForItem);
                }
                // Scatters the direction randomly within ±90 degrees of the chosen one and
                // replaces the caller's strength with a random integer from 50 to 119.
                RotateToAngleTransform(UnityEngine.Random.Range(tr.eulerAngles.z - 90f, tr.eulerAngles.z + 90f));
                MoveForwardTransform(0.16f);
                strength = UnityEngine.Random.Range(50, 120);
            }
        }
        Vector3 cirPos = Quaternion.AngleAxis(tr.eulerAngles.z, Vector3.forward) * Vector3.up;
        Vector2 addedForce = cirPos.normalized;
        // Impulse of strength·0.05 along local +y: strength 100 gives 5.
        rb.AddForce(addedForce * strength * 5 * 0.01f, ForceMode2D.Impulse);
        tr.rotation = oldRot;
    }
    /// <summary>
    /// Scales knockback by the agent's traits and clamps it to 0..360. Traits are checked in order,
    /// so KnockbackMore wins over the two Less traits. Agents that are dead but not just died, and
    /// non-agents, get only the clamp. Example with 300: More gives 450, clamped to 360; Less gives
    /// 200; Less2 gives 150.
    /// </summary>
    public float FindKnockBackStrength(float strength)
    {
        int maxStrength = 360;
        if (agent == null)
        {
            return Mathf.Clamp(strength, 0, maxStrength);
        }

        bool justDiedFalse = false;
        if (agent.dead && !agent.justDied)
        {
            justDiedFalse = true;
        }

        if (agent.statusEffects.hasTrait("KnockbackMore") && !justDiedFalse)
        {
            return Mathf.Clamp(strength * 1.5f, 0, maxStrength);
        }
        else if (agent.statusEffects.hasTrait("KnockbackLess") && !justDiedFalse)
        {
            return Mathf.Clamp(strength / 1.5f, 0, maxStrength);
        }
        else if (agent.statusEffects.hasTrait("KnockbackLess2") && !justDiedFalse)
        {
            return Mathf.Clamp(strength / 2.0f, 0, maxStrength);
        }
        return Mathf.Clamp(strength, 0, maxStrength);
    }
    /// <summary>
    /// Does anything only in multiplayer, where it sets recentlyKnockedBack to 2. Clients set it
    /// for every knock. The server sets it for a null knocker, a bullet, an explosion, or a remote
    /// player agent.
    /// </summary>
    public void SetRecentlyKnockedBack(PlayfieldObject knockerObject)
    {
        if (gc.multiplayerMode)
        {
            if (gc.serverPlayer)
            {
                if (knockerObject != null)
                {
                    Agent knockerObjectAgent = null;
                    if (knockerObject.playfieldObjectType == "Agent")
                    {
                        knockerObjectAgent = (Agent)knockerObject;
                        if (knockerObjectAgent != null && knockerObjectAgent.isPlayer != 0 && !knockerObjectAgent.localPlayer)
                        {
                            playfieldObject.recentlyKnockedBack = 2;
                        }
                    }
                    else if (knockerObject.playfieldObjectType == "Bullet")
                    {
                        playfieldObject.recentlyKnockedBack = 2;
                    }
                    else if (knockerObject.playfieldObjectType == "Explosion")
                    {
                        playfieldObject.recentlyKnockedBack = 2;
                    }
                }
                else
                {
                    playfieldObject.recentlyKnockedBack = 2;
                }
            }
            else
            {
                playfieldObject.recentlyKnockedBack = 2;
            }
        }
    }
    /// <summary>
    /// Pushes this object directly away from otherObject. It faces the other object so that local
    /// +x points at it, then takes the negated +x as the push direction. It restores the saved body
    /// rotation afterward.
    /// </summary>
    public void KnockBack(GameObject otherObject, float strength, PlayfieldObject knockerObject)
    {
        if (isAgent)
        {
            agent.knockBackFrom = agent.tr.position;
        }
        SetRecentlyKnockedBack(knockerObject);
        playfieldObject.knockedByObject = knockerObject;

        // Trait scaling happens before the impulse clamp below, so a strength of 400 becomes 360,
        // then 18, then 15.
        strength = FindKnockBackStrength(strength);

        float oldRot = rb.rotation;
        RotateToObject(otherObject);
        Vector3 cirPos = Quaternion.AngleAxis(tr.eulerAngles.z, Vector3.forward) * Vector3.right;
        try
        {
            // Reads back the angle that RotateToObject just wrote to the body. The Transform-based
            // value stays only if this read throws.
            cirPos = Quaternion.AngleAxis(rb.rotation, Vector3.forward) * Vector3.right;
        }
        catch
        {

        }
        Vector2 addedForce = -cirPos.normalized;
        // Normal mass and drag are set before the impulse, so the push acts on them; BouncyPhysics
        // then switches to bouncy settings for the slide.
        SetPhysics("Normal");

        // Impulse of strength·0.05 clamped to 0..15: strength 200 gives 10.
        rb.AddForce(addedForce * Mathf.Clamp(strength * 5 * 0.01f, 0f, 15f), ForceMode2D.Impulse);
        rb.rotation = oldRot;
        BouncyPhysics(strength);
    }
    /// <summary>
    /// Same as KnockBack but without FindKnockBackStrength, so traits don't change the strength and
    /// it isn't clamped to 360; the impulse is still clamped to 15.
    /// </summary>
    public void KnockBackSameForEveryone(GameObject otherObject, float strength, PlayfieldObject knockerObject)
    {
        if (isAgent)
        {
            agent.knockBackFrom = agent.tr.position;
        }
        SetRecentlyKnockedBack(knockerObject);
        playfieldObject.knockedByObject = knockerObject;

        float oldRot = rb.rotation;
        RotateToObject(otherObject);
        Vector3 cirPos = Quaternion.AngleAxis(tr.eulerAngles.z, Vector3.forward) * Vector3.right;
        try
        {
            cirPos = Quaternion.AngleAxis(rb.rotation, Vector3.forward) * Vector3.right;
        }
        catch
        {

        }
        Vector2 addedForce = -cirPos.normalized;
        SetPhysics("Normal");

        rb.AddForce(addedForce * Mathf.Clamp(strength * 5 * 0.01f, 0f, 15f), ForceMode2D.Impulse);
        rb.rotation = oldRot;
        BouncyPhysics(strength);
    }
    /// <summary>
    /// Pushes away from otherObject like KnockBack, but it neither changes physics nor starts the
    /// bouncy phase. It saves and restores the Transform rotation rather than the body's.
    /// </summary>
    public void KnockBackCharge(GameObject otherObject, float strength, PlayfieldObject knockerObject)
    {
        if (isAgent)
        {
            agent.knockBackFrom = agent.tr.position;
        }
        SetRecentlyKnockedBack(knockerObject);
        playfieldObject.knockedByObject = knockerObject;
        strength = FindKnockBackStrength(strength);

        Quaternion oldRot = tr.rotation;
        RotateToObject(otherObject);
        Vector3 cirPos = Quaternion.AngleAxis(rb.rotation, Vector3.forward) * Vector3.right;
        Vector2 addedForce = -cirPos.normalized;
        rb.AddForce(addedForce * Mathf.Clamp(strength * 5 * 0.01f, 0f, 15f), ForceMode2D.Impulse);
        tr.rotation = oldRot;
    }
    /// <summary>
    /// Pushes along the local +y axis of the given euler angles. Right turned by z−90 is the
    /// negation of up turned by z, and the minus sign flips it back.
    /// </summary>
    public void KnockBackRocket(Vector3 rot, float strength, PlayfieldObject knockerObject)
    {
        if (isAgent)
        {
            agent.knockBackFrom = agent.tr.position;
        }
        SetRecentlyKnockedBack(knockerObject);
        playfieldObject.knockedByObject = knockerObject;
        strength = FindKnockBackStrength(strength);

        Quaternion oldRot = tr.rotation;
        tr.rotation = Quaternion.Euler(rot.x, rot.y, rot.z - 90);
        Vector3 cirPos = Quaternion.AngleAxis(tr.eulerAngles.z, Vector3.forward) * Vector3.right;
        Vector2 addedForce = -cirPos.normalized;
        SetPhysics("Normal");
        rb.AddForce(addedForce * Mathf.Clamp(strength * 5 * 0.01f, 0f, 15f), ForceMode2D.Impulse);
        tr.rotation = oldRot;
        BouncyPhysics(strength);
    }
    /// <summary>
    /// Pushes this object away from where otherObject was at its last LateUpdateMovement, scaled by
    /// strength with no clamp. Example: if the other object was at (1, 0), this one is at (1.5, 0),
    /// and strength is 10, the push is (5, 0). otherObject must carry a Movement.
    /// </summary>
    public void KnockBackItem(GameObject otherObject, float strength, PlayfieldObject knockerObject)
    {
        if (isAgent)
        {
            agent.knockBackFrom = agent.tr.position;
        }
        SetRecentlyKnockedBack(knockerObject);
        playfieldObject.knockedByObject = knockerObject;
        strength = FindKnockBackStrength(strength);

        Movement tempMovement = otherObject.GetComponent<Movement>();
        Vector2 addedForce = new Vector2(-(tempMovement.prevPosition.x - tr.position.x) * strength, -(tempMovement.prevPosition.y - tr.position.y) * strength);
        SetPhysics("Normal");
        rb.AddForce(addedForce, ForceMode2D.Impulse);
        BouncyPhysics(strength);
    }
    /// <summary>
    /// Pushes away from otherObject with strength·0.05 and no clamp. It doesn't set
    /// recentlyKnockedBack or change the physics settings, and it restores the body rotation
    /// afterward.
    /// </summary>
    public void KnockBackBump(PlayfieldObject otherObject, float strength, PlayfieldObject knockerObject)
    {
        knockBackBumpedRecently = true;
        playfieldObject.knockedByObject = knockerObject;
        strength = FindKnockBackStrength(strength);

        float oldRot = rb.rotation;
        RotateToObject(otherObject);
        Vector3 cirPos = Quaternion.AngleAxis(rb.rotation, Vector3.forward) * Vector3.right;
        Vector2 addedForce = -cirPos.normalized;
        Vector2 addedForceF = addedForce * strength * 5 * 0.01f;
        rb.AddForce(addedForceF, ForceMode2D.Impulse);
        rb.rotation = oldRot;
        // Each call starts a new 0.2 s timer that clears knockBackBumpedRecently.
        StartCoroutine(KnockBackBumpWait());
        if (knockBackBumpWait2Coroutine != null)
        {
            StopCoroutine(knockBackBumpWait2Coroutine);
        }
        // StartCoroutine runs the loop's first check at once, before continueBumping is cleared on
        // the next line, so that check sees the value from before this call. The later checks, one
        // per fixed step, need ContinueBumping to have been called since then. The loop ends at
        // the first failed check.
        knockBackBumpWait2Coroutine = StartCoroutine(KnockBackBumpWait2(addedForceF));
        continueBumping = false;
    }
    public void ContinueBumping()
    {
        continueBumping = true;
    }
    private IEnumerator KnockBackBumpWait()
    {
        yield return new WaitForSeconds(0.2f);
        knockBackBumpedRecently = false;
    }
    /// <summary>
    /// Repeats the same impulse once per physics step while both flags stay true.
    /// </summary>
    private IEnumerator KnockBackBumpWait2(Vector2 myForce)
    {
        while (knockBackBumpedRecently && continueBumping)
        {
            rb.AddForce(myForce, ForceMode2D.Impulse);
            yield return new WaitForFixedUpdate();
        }
    }
    /// <summary>
    /// Pushes along the bullet's local +y, or along its local +x when offset is true, because
    /// subtracting 90 from the angle turns up into right.
    /// </summary>
    public void KnockBackBullet(GameObject otherObject, float strength, bool offset, PlayfieldObject knockerObject)
    {
        Quaternion rot = otherObject.transform.rotation;
        KnockBackBullet(rot, strength, offset, knockerObject);
    }
    public void KnockBackBullet(Quaternion rot, float strength, bool offset, PlayfieldObject knockerObject)
    {
        if (isAgent)
        {
            agent.knockBackFrom = agent.tr.position;
        }
        SetRecentlyKnockedBack(knockerObject);
        playfieldObject.knockedByObject = knockerObject;
        strength = FindKnockBackStrength(strength);

        Quaternion oldRot = tr.rotation;
        tr.rotation = rot;
        float newZAngle;

        if (!offset)
        {
            newZAngle = tr.eulerAngles.z;
        }
        else
        {
            newZAngle = tr.eulerAngles.z - 90;
        }

        Vector3 cirPos = Quaternion.AngleAxis(newZAngle, Vector3.forward) * Vector3.up;
        Vector2 addedForce = cirPos.normalized;

        // Agents get their delayed restore from BouncyPhysics below. Other objects start
        // KnockBackAfter here, because BouncyPhysics acts only on Agent-tagged objects.
        if (isAgent)
        {
            SetPhysics("Normal");
        }
        else
        {
            SetPhysics("Normal");
            if (knockBackAfterCoroutine != null)
            {
                StopCoroutine(knockBackAfterCoroutine);
            }
            knockBackAfterCoroutine = StartCoroutine(KnockBackAfter(strength));
        }
        rb.AddForce(addedForce * Mathf.Clamp(strength * 5 * 0.01f, 0f, 15f), ForceMode2D.Impulse);
        tr.rotation = oldRot;
        BouncyPhysics(strength);
    }
    public void KnockBackSpecificAngleFromPoint(GameObject otherObject, float strength, float specificAngle, PlayfieldObject knockerObject)
    {
        Quaternion rot = otherObject.transform.rotation;
        KnockBackSpecificAngleFromPoint(rot, strength, specificAngle, knockerObject);
    }
    /// <summary>
    /// Pushes along up turned by the given rotation's z plus specificAngle: with z = 0 and
    /// specificAngle 90, the push is toward -x.
    /// </summary>
    public void KnockBackSpecificAngleFromPoint(Quaternion rot, float strength, float specificAngle, PlayfieldObject knockerObject)
    {
        if (isAgent)
        {
            agent.knockBackFrom = agent.tr.position;
        }
        SetRecentlyKnockedBack(knockerObject);
        playfieldObject.knockedByObject = knockerObject;
        strength = FindKnockBackStrength(strength);

        Quaternion oldRot = tr.rotation;
        tr.rotation = rot;
        float newZAngle;
        newZAngle = tr.eulerAngles.z + specificAngle;

        Vector3 cirPos = Quaternion.AngleAxis(newZAngle, Vector3.forward) * Vector3.up;
        Vector2 addedForce = cirPos.normalized;

        SetPhysics("Normal");
        rb.AddForce(addedForce * Mathf.Clamp(strength * 5 * 0.01f, 0f, 15f), ForceMode2D.Impulse);
        tr.rotation = oldRot;

        BouncyPhysics(strength);
    }
    /// <summary>
    /// Pushes along the given rotation's +y, or its +x when offset is true. It records
    /// knockBackFrom for agents, but it doesn't scale the strength, set knock flags or change
    /// physics.
    /// </summary>
    public void KnockForward(Quaternion rot, float strength, bool offset)
    {
        if (isAgent)
        {
            agent.knockBackFrom = agent.tr.position;
        }
        Quaternion oldRot = tr.rotation;
        tr.rotation = rot;
        float newZAngle;
        if (!offset)
        {
            newZAngle = tr.eulerAngles.z;
        }
        else
        {
            newZAngle = tr.eulerAngles.z - 90;
        }

        Vector3 cirPos = Quaternion.AngleAxis(newZAngle, Vector3.forward) * Vector3.up;
        Vector2 addedForce = cirPos.normalized;
        rb.AddForce(addedForce * Mathf.Clamp(strength * 5 * 0.01f, 0f, 15f), ForceMode2D.Impulse);
        tr.rotation = oldRot;
    }
    /// <summary>
    /// Acts only on Agent-tagged objects. It marks the agent bouncy, swaps in the bouncy material,
    /// and turns the collider off and on again, leaving it off if the agent has disappeared. It
    /// then restarts the KnockBackAfter timer with this strength.
    /// </summary>
    public void BouncyPhysics(float strength)
    {
        if (CompareTag("Agent"))
        {
            agent.bouncy = true;
            myCircleCollider.sharedMaterial = bouncyPhysics;
            myCircleCollider.enabled = false;
            if (!agent.disappeared)
            {
                myCircleCollider.enabled = true;
            }
            SetPhysics("Bouncy");

            if (knockBackAfterCoroutine != null)
            {
                StopCoroutine(knockBackAfterCoroutine);
            }
            knockBackAfterCoroutine = StartCoroutine(KnockBackAfter(strength));
        }
    }
    /// <summary>
    /// Undoes the knockback physics. Items wait one frame, then return to ice or normal settings.
    /// Agents wait strength/300 seconds clamped to 0.2..0.5 (strength 90 gives 0.3, and 360 gives
    /// 0.5). They then drop bouncy, request a new path, return to discrete collision unless arena
    /// fighting, and restore the normal material and settings.
    /// </summary>
    IEnumerator KnockBackAfter(float strength)
    {
        if (this.playfieldObject.playfieldObjectItem != null)
        {
            yield return null;
            if (playfieldObject.playfieldObjectItem.onIce)
            {
                SetPhysics("Ice");
            }
            else
            {
                SetPhysics("Normal");
            }
            knockBackAfterCoroutine = null;
        }
        else
        {
            yield return new WaitForSeconds(Mathf.Clamp(strength / 300f, 0.2f, 0.5f));
            agent.bouncy = false;
            agent.pathfindingAI.rePath = true;
            if (!agent.arenaFighting)
            {
                agent.rb.collisionDetectionMode = CollisionDetectionMode2D.Discrete;
            }
            myCircleCollider.sharedMaterial = normalPhysics;
            if (agent.onIce)
            {
                SetPhysics("Ice");
            }
            else
            {
                SetPhysics("Normal");
            }
            // Clearing the handle here means a later knockback has no running restore to stop.
            knockBackAfterCoroutine = null;
            // && binds before ||, so this tests for a remote player agent on the server, or any
            // non-local agent on a client. Those agents get their collider turned off 0.3 s later;
            // the others get it toggled back on unless they have disappeared.
            if (gc.serverPlayer && !agent.localPlayer && agent.isPlayer != 0 || (!gc.serverPlayer && !agent.localPlayer))
            {
                yield return new WaitForSeconds(0.3f);
                myCircleCollider.enabled = false;
            }
            else
            {
                myCircleCollider.enabled = false;
                if (!agent.disappeared)
                {
                    myCircleCollider.enabled = true;
                }
            }
        }
    }
    /// <summary>
    /// "Normal" and "Ice" change mass and drag only for agents and items. "Bouncy" applies to any
    /// object, and any other string leaves the body unchanged.
    /// </summary>
    public void SetPhysics(string physicsType)
    {
        if (physicsType == "Normal")
        {
            if (playfieldObject.playfieldObjectAgent != null)
            {
                rb.mass = 0.5f;
                rb.drag = 10;
            }
            else if (playfieldObject.playfieldObjectItem != null)
            {
                rb.mass = 1f;
                rb.drag = 5;
            }
        }
        else if (physicsType == "Bouncy")
        {
            rb.mass = 1.25f;
            rb.drag = 3.75f;
        }
        else if (physicsType == "Ice")
        {
            if (playfieldObject.playfieldObjectAgent != null)
            {
                rb.mass = 2.5f;
                rb.drag = 0.7f;
            }
            else if (playfieldObject.playfieldObjectItem != null)
            {
                rb.mass = 5f;
                rb.drag = 0.35f;
            }
        }
    }
    public bool HasLOSPosition(Vector3 otherPos, string LOSType)
    {
        return HasLOSPosition(otherPos, LOSType, null, null);
    }
    /// <summary>
    /// True when otherPos lies inside the cone around local +x and nothing blocks it nearer than
    /// otherPos. An LOSType other than "Normal" or "360" keeps the agent's own cone. Passing
    /// originalAgent skips the cone test.
    /// </summary>
    public bool HasLOSPosition(Vector3 otherPos, string LOSType, Agent originalAgent, PlayfieldObject aimAtObject)
    {
        float myLOSCone = agent.LOSCone;
        if (LOSType == "Normal")
        {
            myLOSCone = agent.LOSCone;
        }
        else if (LOSType == "360")
        {
            myLOSCone = 360.0f;
        }
        Vector2 direction = otherPos - tr.position;
        float angle = Vector2.Angle(direction, tr.right);
        if (angle < (myLOSCone * 0.5f) || myLOSCone == 360 || originalAgent != null)
        {
            int hits = Physics2D.RaycastNonAlloc(tr.position, direction.normalized, hitsAlloc, agent.LOSRange, myLayerMask);
            float closestBlockedDistance = 1000000f;
            //2d line of sight
            for (int i = 0; i < hits; i++)
            {
                RaycastHit2D hit = hitsAlloc[i];
                myCollider = hit.collider;
                if (myCollider.CompareTag(tagWall))
                {
                    if (Vector2.Distance(tr.position, hit.collider.transform.position) < closestBlockedDistance)
                    {
                        closestBlockedDistance = Vector2.Distance(tr.position, hit.collider.transform.position);
                    }
                }
                else if (myCollider.CompareTag(tagObjectReal))
                {
                    ObjectReal tempObject = hit.collider.GetComponent<ObjectReal>();
                    // Here only doors and view blockers stop the line; damage thresholds are not
                    // checked.
                    if (tempObject.objectName == "Door" || tempObject.blocksView)
                    {
                        if (Vector2.Distance(tr.position, hit.collider.transform.position) < closestBlockedDistance)
                        {
                            closestBlockedDistance = Vector2.Distance(tr.position, hit.collider.transform.position);
                        }
                    }
                }
                // Agents block only when aimAtObject is given. Then any living agent that doesn't
                // hold the "Hateful" relationship toward this one blocks, unless it is
                // originalAgent or the target itself.
                if (aimAtObject != null)
                {
                    if (myCollider.CompareTag(tagAgentSprite))
                    {
                        Agent tempAgent = hit.collider.transform.GetComponent<ObjectSprite>().agent;
                        if (tempAgent.relationships.GetRel(agent) != "Hateful")
                        {
                            if (originalAgent != tempAgent)
                            {
                                if (tempAgent != aimAtObject)
                                {
                                    if (!tempAgent.dead)
                                    {
                                        if (Vector2.Distance(tr.position, hit.collider.transform.position) < closestBlockedDistance)
                                        {
                                            closestBlockedDistance = Vector2.Distance(tr.position, hit.collider.transform.position);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

            }

            // Compares against collider centres: the position is visible if it is nearer than the
            // nearest blocker's transform position.
            if (Vector2.Distance(tr.position, otherPos) < closestBlockedDistance)
            {
                return true;
            }
        }
        return false;
    }
    public bool HasLOSObject(PlayfieldObject playfieldObject, string LOSType)
    {
        return HasLOSObject(playfieldObject, LOSType, false, false);
    }
    public bool HasLOSObject(PlayfieldObject playfieldObject, string LOSType, bool includeItemsCanPass)
    {
        return HasLOSObject(playfieldObject, LOSType, includeItemsCanPass, false);
    }
    /// <summary>
    /// The parameter playfieldObject hides the field of the same name, so in this method it means
    /// the target. The cone is 225 degrees for "Behind", 360 for "360", and the agent's own cone
    /// otherwise.
    /// </summary>
    public bool HasLOSObject(PlayfieldObject playfieldObject, string LOSType, bool includeItemsCanPass, bool includeSolidWindows)
    {
        GameObject otherGameObject = playfieldObject.gameObject;
        if (gc.multiplayerMode)
        {
            if (otherGameObject.CompareTag("Agent"))
            {
                if ((gc.serverPlayer && playfieldObject.playfieldObjectAgent.isPlayer != 0 && !playfieldObject.playfieldObjectAgent.localPlayer) || (!gc.serverPlayer && !playfieldObject.playfieldObjectAgent.localPlayer))
                {
                    otherGameObject = otherGameObject.transform.GetChild(0).transform.GetChild(0).gameObject;
                }
            }
        }
        float myLOSCone = agent.LOSCone;

        if (LOSType == "360")
        {
            myLOSCone = 360.0f;
        }
        else if (LOSType == "Normal")
        {
            myLOSCone = agent.LOSCone;
        }
        else if (LOSType == "Behind")
        {
            myLOSCone = 225.0f;
        }
        Vector2 direction = playfieldObject.tr.position - tr.position;
        float angle = Vector2.Angle(direction, tr.right);
        if (angle < (myLOSCone * 0.5f) || myLOSCone == 360)
        {
            int hits = 0;
            // includeItemsCanPass switches the mask, and it makes every ObjectReal hit a blocker.
            if (!includeItemsCanPass)
            {
                hits = Physics2D.RaycastNonAlloc(tr.position, direction.normalized, hitsAlloc, agent.LOSRange, myLayerMask);
            }
            else
            {
                hits = Physics2D.RaycastNonAlloc(tr.position, direction.normalized, hitsAlloc, agent.LOSRange, myLayerMaskItemsCanPass);
            }
            float closestBlockedDistance = 1000000f;
            //2d line of sight
            for (int i = 0; i < hits; i++)
            {
                RaycastHit2D hit = hitsAlloc[i];
                myCollider = hit.collider;
                if (myCollider.CompareTag(tagWall))
                {
                    if (Vector2.Distance(tr.position, myCollider.transform.position) < closestBlockedDistance)
                    {
                        closestBlockedDistance = Vector2.Distance(tr.position, myCollider.transform.position);
                    }
                }
                else if (myCollider.CompareTag(tagObjectReal))
                {
                    ObjectReal tempObject = myCollider.GetComponent<ObjectReal>();
                    // Doors and view blockers count only when objectAgent is null; when
                    // includeItemsCanPass is set, any object counts.
                    if ((tempObject.objectName == "Door" && tempObject.objectAgent == null) || ((tempObject.blocksView && tempObject.objectAgent == null) || includeItemsCanPass))
                    {
                        if (Vector2.Distance(tr.position, myCollider.transform.position) < closestBlockedDistance)
                        {
                            closestBlockedDistance = Vector2.Distance(tr.position, myCollider.transform.position);
                        }
                    }
                    // With includeSolidWindows, unbroken windows also block.
                    if (includeSolidWindows && tempObject.objectName == "Window")
                    {
                        Window tempWindow = (Window)tempObject;
                        if (!tempWindow.broken && Vector2.Distance(tr.position, myCollider.transform.position) < closestBlockedDistance)
                        {
                            closestBlockedDistance = Vector2.Distance(tr.position, myCollider.transform.position);
                        }
                    }
                }
            }

            // The target is seen if one of its own hits is nearer than the nearest blocker's
            // centre.
            for (int i = 0; i < hits; i++)
            {
                RaycastHit2D hit = hitsAlloc[i];
                if (hit.collider.gameObject == otherGameObject)
                {
                    if (Vector2.Distance(tr.position, hit.collider.transform.position) < closestBlockedDistance)
                    {
                        return true;
                    }
                }
            }

        }
        return false;
    }
    /// <summary>
    /// Has no cone test. Only Wall-tagged colliders without an ObjectReal component block. The
    /// direction is taken from otherGameObject before any multiplayer swap, and the swap test reads
    /// this object's own playfieldObjectAgent.
    /// </summary>
    public bool HasLOSObjectInteract(GameObject otherGameObject)
    {
        Vector2 direction = otherGameObject.transform.position - tr.position;
        if (gc.multiplayerMode)
        {
            if (otherGameObject.CompareTag("Agent"))
            {
                if ((gc.serverPlayer && playfieldObject.playfieldObjectAgent.isPlayer != 0 && !playfieldObject.playfieldObjectAgent.localPlayer) || (!gc.serverPlayer && !playfieldObject.playfieldObjectAgent.localPlayer))
                {
                    otherGameObject = otherGameObject.transform.GetChild(0).transform.GetChild(0).gameObject;
                }
            }
        }
        float angle = Vector2.Angle(direction, tr.right);

        int hits = 0;
        hits = Physics2D.RaycastNonAlloc(tr.position, direction.normalized, hitsAlloc, agent.LOSRange, myLayerMaskAllObjects);
        float closestBlockedDistance = 1000000;
        //2d line of sight
        for (int i = 0; i < hits; i++)
        {
            RaycastHit2D hit = hitsAlloc[i];
            myCollider = hit.collider;
            if (myCollider.CompareTag(tagWall))
            {
                ObjectReal tempObjectReal = myCollider.GetComponent<ObjectReal>();
                if (tempObjectReal == null)
                {
                    if (Vector2.Distance(tr.position, myCollider.transform.position) < closestBlockedDistance)
                    {
                        closestBlockedDistance = Vector2.Distance(tr.position, myCollider.transform.position);
                    }
                }
            }
        }
        for (int i = 0; i < hits; i++)
        {
            RaycastHit2D hit = hitsAlloc[i];
            if (hit.collider.gameObject == otherGameObject)
            {
                if (Vector2.Distance(tr.position, hit.collider.transform.position) < closestBlockedDistance)
                {
                    return true;
                }

            }
        }
        return false;
    }
    /// <summary>
    /// The linecast checks count any collider on the mask between the two points as blocking, with
    /// no distance comparison or tag filter.
    /// </summary>
    public bool HasLOSObject360(PlayfieldObject playfieldObject)
    {
        if (Physics2D.Linecast(tr.position, playfieldObject.tr.position, myLayerMaskEfficient))
        {
            return false;
        }
        else
        {
            return true;
        }
    }
    /// <summary>
    /// Uses the agents' cached curPosition values instead of their transforms.
    /// </summary>
    public bool HasLOSAgent360(Agent otherAgent)
    {
        if (Physics2D.Linecast(agent.curPosition, otherAgent.curPosition, myLayerMaskEfficient))
        {
            return false;
        }
        else
        {
            return true;
        }
    }
    /// <summary>
    /// Measures the cone from agent.curRightAngle rather than from tr.right.
    /// </summary>
    public bool HasLOSObjectNormal(PlayfieldObject playfieldObject)
    {
        Vector2 direction = playfieldObject.tr.position - tr.position;
        float angle = Vector2.Angle(direction, agent.curRightAngle);
        if (angle < (agent.LOSCone * 0.5f))
        {
            if (Physics2D.Linecast(tr.position, playfieldObject.tr.position, myLayerMaskEfficient))
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        return false;
    }
    public bool HasLOSAgent(Agent otherAgent)
    {
        Vector2 direction = otherAgent.curPosition - agent.curPosition;
        float angle = Vector2.Angle(direction, agent.curRightAngle);
        if (angle < (agent.LOSCone * 0.5f))
        {
            if (Physics2D.Linecast(agent.curPosition, otherAgent.curPosition, myLayerMaskEfficient))
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Uses the wider objects-and-doors mask.
    /// </summary>
    public bool HasLOSObject360IncludingObjects(PlayfieldObject playfieldObject)
    {
        if (Physics2D.Linecast(tr.position, playfieldObject.tr.position, myLayerMaskAllObjectsAndDoors))
        {
            return false;
        }
        else
        {
            return true;
        }
    }
    /// <summary>
    /// A 225-degree cone accepts up to 112.5 degrees either side of local +x, so only a 135-degree
    /// wedge behind the object is excluded.
    /// </summary>
    public bool HasLOSObjectBehind(PlayfieldObject playfieldObject)
    {
        Vector2 direction = playfieldObject.tr.position - tr.position;
        float angle = Vector2.Angle(direction, tr.right);
        if (angle < (225.0f * 0.5f))
        {
            if (Physics2D.Linecast(tr.position, playfieldObject.tr.position, myLayerMaskEfficient))
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Uses the agent's own cone with the items-can-pass mask.
    /// </summary>
    public bool HasLOSCombat(PlayfieldObject playfieldObject) //For melee combat
    {
        Vector2 direction = playfieldObject.tr.position - tr.position;
        float angle = Vector2.Angle(direction, tr.right);
        if (angle < (agent.LOSCone * 0.5f))
        {
            if (Physics2D.Linecast(tr.position, playfieldObject.tr.position, myLayerMaskItemsCanPass))
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        return false;
    }
    public bool HasLOSPosition360(Vector3 otherPos)
    {

        if (Physics2D.Linecast(tr.position, otherPos, myLayerMaskEfficient))
        {
            return false;
        }
        else
        {
            return true;
        }
    }
    /// <summary>
    /// Position check with the objects-and-doors mask and no cone.
    /// </summary>
    public bool HasLOSPosition360IncludingObjects(Vector3 otherPos)
    {

        if (Physics2D.Linecast(tr.position, otherPos, myLayerMaskAllObjectsAndDoors))
        {
            return false;
        }
        else
        {
            return true;
        }
    }
    /// <summary>
    /// Cone test around tr.right, then a linecast with the efficient mask.
    /// </summary>
    public bool HasLOSPositionNormal(Vector3 otherPos)
    {
        Vector2 direction = otherPos - tr.position;
        float angle = Vector2.Angle(direction, tr.right);
        if (angle < (agent.LOSCone * 0.5f))
        {
            if (Physics2D.Linecast(tr.position, otherPos, myLayerMaskEfficient))
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Blocked only when all four probes hit: ±0.32 in x, +0.4 and −0.32 in y, with z set to 0. If
    /// any one probe is clear, the result is true.
    /// </summary>
    public bool HasLOSPosition360FourDirection(Vector3 otherPos)
    {

        if (Physics2D.Linecast(tr.position, new Vector3(otherPos.x + 0.32f, otherPos.y, 0), myLayerMaskEfficient) && Physics2D.Linecast(tr.position, new Vector3(otherPos.x - 0.32f, otherPos.y, 0), myLayerMaskEfficient) && Physics2D.Linecast(tr.position, new Vector3(otherPos.x, otherPos.y + 0.4f, 0), myLayerMaskEfficient) && Physics2D.Linecast(tr.position, new Vector3(otherPos.x, otherPos.y - 0.32f, 0), myLayerMaskEfficient))
        {
            return false;
        }
        else
        {
            return true;
        }
    }
    /// <summary>
    /// True when a ray from this object toward the target's curPosition reaches the target's
    /// collider before the nearest blocker.
    /// </summary>
    public bool HasShotLine(PlayfieldObject playfieldObject)
    {
        GameObject otherGameObject = playfieldObject.gameObject;
        if (gc.multiplayerMode)
        {
            if (otherGameObject.CompareTag("Agent"))
            {
                if ((gc.serverPlayer && playfieldObject.playfieldObjectAgent.isPlayer != 0 && !playfieldObject.playfieldObjectAgent.localPlayer) || (!gc.serverPlayer && !playfieldObject.playfieldObjectAgent.localPlayer))
                {
                    otherGameObject = otherGameObject.transform.GetChild(0).transform.GetChild(0).gameObject;
                }
            }
        }
        Vector2 raycastStart = tr.position;
        Vector2 direction = playfieldObject.curPosition - raycastStart;
        int hits = 0;
        hits = Physics2D.RaycastNonAlloc(raycastStart, direction.normalized, hitsAlloc, agent.LOSRange, myLayerMask);
        float closestBlockedDistance = 1000000;
        //2d line of sight
        for (int i = 0; i < hits; i++)
        {
            RaycastHit2D hit = hitsAlloc[i];
            myCollider = hit.collider;
            if (myCollider.CompareTag(tagWall))
            {
                float dis = Vector2.Distance(raycastStart, hit.collider.transform.position);
                if (dis < closestBlockedDistance)
                {
                    closestBlockedDistance = dis;
                }
            }
            else if (myCollider.CompareTag(tagObjectReal))
            {
                ObjectReal tempObject = hit.collider.GetComponent<ObjectReal>();
                // Doors, view blockers, and objects with a damage threshold of at least 15 that
                // bullets can't pass all block, but only when they have no object agent.
                if (((tempObject.objectName == "Door" || tempObject.blocksView) && !tempObject.hasObjectAgent) || (tempObject.damageThreshold >= 15 && !tempObject.hasObjectAgent && !tempObject.bulletsCanPass))
                {
                    float dis = Vector2.Distance(raycastStart, hit.collider.transform.position);
                    if (dis < closestBlockedDistance)
                    {
                        closestBlockedDistance = dis;
                    }
                }

            }
            else if (myCollider.CompareTag(tagAgentSprite))
            {
                Agent tempAgent = hit.collider.transform.GetComponent<ObjectSprite>().agent;
                // Uses this agent's relationship toward the hit agent, and compares agentID to
                // skip itself.
                if (agent.relationships.GetRelCode(tempAgent) != relStatus.Hostile)
                {
                    if (agent.agentID != tempAgent.agentID)
                    {
                        if (Vector2.Distance(raycastStart, hit.collider.transform.position) < closestBlockedDistance)
                        {
                            closestBlockedDistance = Vector2.Distance(raycastStart, hit.collider.transform.position);
                        }
                    }
                }
            }
            else if (myCollider.CompareTag(tagDangerDetector))
            {
                Agent tempAgent = hit.collider.transform.parent.GetComponent<Agent>();
                if (agent.relationships.GetRelCode(tempAgent) != relStatus.Hostile)
                {
                    if (agent.agentID != tempAgent.agentID && !tempAgent.dead)
                    {
                        float dis = Vector2.Distance(raycastStart, hit.collider.transform.position);
                        if (dis < closestBlockedDistance)
                        {
                            if (agent.DontHitAlignedCheck(tempAgent))
                            {
                                closestBlockedDistance = dis;
                            }
                        }
                    }
                }
            }
        }
        for (int i = 0; i < hits; i++)
        {
            RaycastHit2D hit = hitsAlloc[i];
            if (hit.collider.gameObject == otherGameObject)
            {
                if (Vector2.Distance(raycastStart, hit.collider.transform.position) < closestBlockedDistance)
                {
                    return true;
                }

            }
        }
        return false;
    }
    public bool HasShotLineGlassWall(PlayfieldObject playfieldObject)
    {
        return HasShotLineGlassWall(playfieldObject, 0);
    }
    /// <summary>
    /// Checks only glass. The ray reaches up to the agent's LOSRange, or 10 units for non-agents.
    /// It returns false as soon as it finds a Wall whose name contains "Glass" and whose centre is
    /// nearer than the target; other walls are ignored.
    /// </summary>
    public bool HasShotLineGlassWall(PlayfieldObject playfieldObject, float yOffset)
    {
        GameObject otherGameObject = playfieldObject.gameObject;
        if (gc.multiplayerMode)
        {
            if (otherGameObject.CompareTag("Agent"))
            {
                if ((gc.serverPlayer && playfieldObject.playfieldObjectAgent.isPlayer != 0 && !playfieldObject.playfieldObjectAgent.localPlayer) || (!gc.serverPlayer && !playfieldObject.playfieldObjectAgent.localPlayer))
                {
                    otherGameObject = otherGameObject.transform.GetChild(0).transform.GetChild(0).gameObject;
                }
            }
        }
        Vector2 raycastStart = tr.position;
        Vector2 direction = playfieldObject.curPosition - raycastStart;
        float distanceOfRay = 10f;
        if (isAgent)
        {
            distanceOfRay = agent.LOSRange;
        }
        int hits = Physics2D.RaycastNonAlloc(raycastStart, direction.normalized, hitsAlloc, distanceOfRay, myLayerMaskGlassWall);
        // Starts at the target's distance: curPosition in single player, or the possibly swapped
        // object's transform in multiplayer.
        float closestBlockedDistance = 0;
        if (gc.multiplayerMode)
        {
            closestBlockedDistance = Vector2.Distance(raycastStart, otherGameObject.transform.position);
        }
        else
        {
            closestBlockedDistance = Vector2.Distance(raycastStart, playfieldObject.curPosition);
        }

        //2d line of sight
        for (int i = 0; i < hits; i++)
        {
            RaycastHit2D hit = hitsAlloc[i];
            myCollider = hit.collider;
            if (myCollider.CompareTag(tagWall))
            {
                if (Vector2.Distance(raycastStart, hit.collider.transform.position) < closestBlockedDistance && myCollider.name.Contains("Glass"))
                {
                    closestBlockedDistance = Vector2.Distance(raycastStart, hit.collider.transform.position);
                    return false;
                }
            }
        }
        return true;
    }
    /// <summary>
    /// Strict axis-aligned box 24 units wide and 15 tall, centred on this object.
    /// </summary>
    public bool InVisionBounds(PlayfieldObject playfieldObject)
    {
        Vector2 location = tr.position;
        Vector2 otherObjLocation = playfieldObject.tr.position;
        if (location.x - 12.0f < otherObjLocation.x && location.x + 12.0f > otherObjLocation.x && location.y - 7.5f < otherObjLocation.y && location.y + 7.5f > otherObjLocation.y)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Square of ±13.44 around the agent's cached curPosX and curPosY, with strict bounds.
    /// </summary>
    public bool InVisionBoundsAgent(Agent otherAgent)
    {
        if (agent.curPosX - 13.44f < otherAgent.curPosX && agent.curPosX + 13.44f > otherAgent.curPosX && agent.curPosY - 13.44f < otherAgent.curPosY && agent.curPosY + 13.44f > otherAgent.curPosY)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Same ±13.44 square test for a raw position.
    /// </summary>
    public bool InVisionBoundsPos(Vector3 myPos)
    {
        if (agent.curPosX - 13.44f < myPos.x && agent.curPosX + 13.44f > myPos.x && agent.curPosY - 13.44f < myPos.y && agent.curPosY + 13.44f > myPos.y)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Clears both destination kinds at once; a zero vector together with a false flag means there
    /// is no destination.
    /// </summary>
    public void PathStop()
    {
        agent.finalDestPosition = Vector3.zero;
        agent.previousFinalDestPosition = Vector3.zero;
        agent.finalDestObject = null;
        agent.blockedByDoor = null;
        agent.isBlockedByDoor = false;
        agent.hasFinalDestPosition = false;
        agent.hasFinalDestObject = false;
    }
    /// <summary>
    /// For AI agents on the server, it first terminates the top goal, then removes its subgoals,
    /// then clears the goal list. It then moves the wall-destroy detector 0.24 ahead with radius
    /// 0.24, or radius 0.64 when the sprite's x scale is exactly 3.
    /// </summary>
    public void StartChargingForward()
    {
        if (agent.isPlayer == 0 && gc.serverPlayer)
        {
            if (agent.brain.Goals.Count > 0)
            {
                agent.brain.Goals[0].Terminate();
            }
            if (agent.brain.Goals.Count > 0)
            {
                agent.brain.RemoveAllSubgoals(agent.brain.Goals[0]);
            }
            agent.brain.Goals.Clear();
        }

        agent.chargingForward = true;

        agent.wallDestroyDetector.transform.localPosition = new Vector3(0.24f, 0, 0);
        agent.wallDestroyDetector.circleCollider.radius = 0.24f;
        Vector3 curScale = agent.agentSpriteTransform.localScale;
        if (curScale.x == 3)
        {
            agent.wallDestroyDetector.circleCollider.radius = 0.64f;
        }
        bool attackTowardTarget = false;
        if (agent.isPlayer != 0 && agent.target.AttackTowardTarget())
        {
            attackTowardTarget = true;
        }

        // Faces the charge direction with local +x. Keyboard play faces the mouse. A controller
        // player attacking toward the target takes the target's z plus 90. Otherwise the eight-way
        // playerDir is used, and an unknown value gives 0, which is east.
        if (agent.controllerType == "Keyboard")
        {
            agent.movement.RotateToMouseOffset(agent.agentCamera.actualCamera);
        }
        else if (attackTowardTarget)
        {
            agent.rb.rotation = agent.target.transform.eulerAngles.z + 90;
        }
        else
        {
            int directionRot = 0;

            if (agent.playerDir == "N")
            {
                directionRot = 90;
            }
            else if (agent.playerDir == "NE")
            {
                directionRot = 45;
            }
            else if (agent.playerDir == "E")
            {
                directionRot = 0;
            }
            else if (agent.playerDir == "SE")
            {
                directionRot = 315;
            }
            else if (agent.playerDir == "S")
            {
                directionRot = 270;
            }
            else if (agent.playerDir == "SW")
            {
                directionRot = 225;
            }
            else if (agent.playerDir == "W")
            {
                directionRot = 180;
            }
            else if (agent.playerDir == "NW")
            {
                directionRot = 135;
            }

            agent.rb.rotation = directionRot;
        }
        // Local players get the "Charge" gameplay button locked (value 1) until
        // StopChargingForward unlocks it.
        if (agent.isPlayer > 0 && agent.localPlayer)
        {
            gc.playerControl.SetCantPressGameplayButtons("Charge", 1, agent.isPlayer - 1);
        }
    }
    /// <summary>
    /// Does nothing unless a charge is active. It puts the detector back at the centre with radius
    /// 0.96 (0.64 for scale-3 sprites), forgets the destroyed objects, unlocks the button, stops
    /// the sound, sets layer 20 and starts the detector's revert coroutine.
    /// </summary>
    public void StopChargingForward()
    {
        if (agent.chargingForward)
        {
            agent.chargingForward = false;
            agent.wallDestroyDetector.transform.localPosition = new Vector3(0f, 0, 0);
            agent.wallDestroyDetector.circleCollider.radius = 0.96f;
            agent.wallDestroyDetector.destroyedObjects.Clear();
            Vector3 curScale2 = agent.agentSpriteTransform.localScale;
            if (curScale2.x == 3)
            {
                agent.wallDestroyDetector.circleCollider.radius = 0.64f;
            }
            if (agent.isPlayer > 0 && agent.localPlayer)
            {
                gc.playerControl.SetCantPressGameplayButtons("Charge", 0, agent.isPlayer - 1);
            }
            gc.audioHandler.Stop(agent, "ChargePrepare");
            agent.go.layer = 20;
            agent.wallDestroyDetector.DisableIfPossible();
            StartCoroutine(agent.wallDestroyDetector.RevertWallDestroyDetector());
        }
    }
    /// <summary>
    /// Counts down once per call, and picks a new direction every 30 to 89 calls, with each axis
    /// being -1, 0 or 1. When both are 0, no force is added and the facing eases toward angle 0.
    /// </summary>
    public void DizzyMovement()
    {
        Vector2 move = new Vector2(0f, 0f);

        dizzyCountdown -= 1;

        if (dizzyCountdown <= 0)
        {
            dizzyCountdown = UnityEngine.Random.Range(30, 90);
            EWDizzyDir = gc.Choose<float>(0, 1, -1);
            NSDizzyDir = gc.Choose<float>(0, 1, -1);
        }

        move = new Vector2(EWDizzyDir, NSDizzyDir);

        if (!agent.walking)
        {
            agent.walking = true;
        }

        rb.AddForce(move.normalized * agent.GetCurSpeed());

        float angle = Mathf.Atan2(move.normalized.y, move.normalized.x) * 180 / Mathf.PI;
        Quaternion toRotation = Quaternion.Euler(0, 0, angle);
        // Slerp by deltaTime·15 covers about a quarter of the remaining turn per frame at 60
        // frames per second.
        tr.rotation = Quaternion.Slerp(tr.rotation, toRotation, Time.deltaTime * 15.0f);
    }
    /// <summary>
    /// Called per frame for a player agent. walking is cleared first and set again only when input
    /// is present. A jump in progress skips all input handling.
    /// </summary>
    public void PlayerMovement()
    {
        Vector2 move = Vector2.zero;
        if (agent.walking)
        {
            agent.walking = false;
        }
        // While charging, the agent is pushed along local +x (up turned by z−90), at 84 with
        // superSpecialAbility and 54 otherwise. The direction is stored as chargeDirection.
        if (agent.chargingForward)
        {
            float newZAngle;
            newZAngle = tr.eulerAngles.z - 90;

            Vector3 cirPos = Quaternion.AngleAxis(newZAngle, Vector3.forward) * Vector3.up;
            Vector2 addedForce = cirPos.normalized;
            if (!agent.superSpecialAbility)
            {
                rb.AddForce(addedForce * 54f);
            }
            else
            {
                rb.AddForce(addedForce * 84f);
            }
            agent.chargeDirection = addedForce;
        }
        // During a jump, bouncing or an attack animation zeroes the jump speed. The jump keeps
        // pushing along its stored direction, and the method returns before reading input.
        if (agent.jumped)
        {
            if (agent.bouncy || agent.melee.attackAnimPlaying)
            {
                agent.jumpSpeed = 0f;
            }
            rb.AddForce(agent.jumpDirection * agent.jumpSpeed);
            return;
        }
        // Controller input is read only with every menu closed, and zeroed while buttons are
        // locked. The arrays are indexed by isPlayer−1, so isPlayer must be at least 1.
        if (agent.controllerType != "Keyboard")
        {
            if ((!agent.mainGUI.openedInventory && !agent.worldSpaceGUI.openedObjectButtons && !agent.worldSpaceGUI.openedUseOn && !agent.mainGUI.openedQuestSheet && !agent.mainGUI.openedCharacterSheet && !agent.mainGUI.openedBigImage && !gc.mainGUI.openedCharacterSelect && !agent.mainGUI.openedScrollingMenu && !agent.mainGUI.openedScrollingMenuPersonal && !agent.mainGUI.openedCharacterCreation))
            {
                float moveX = gc.playerControl.heldAxisX[agent.isPlayer - 1];
                float moveY = gc.playerControl.heldAxisY[agent.isPlayer - 1];

                if (!gc.playerControl.cantPressButtons && gc.playerControl.cantPressGameplayButtonsP[agent.isPlayer - 1] == 0 && gc.playerControl.cantPressGameplayButtonsPB[agent.isPlayer - 1] == 0)
                {
                    move = new Vector2(moveX, moveY);
                }
                else
                {
                    move = Vector2.zero;
                }

                if (move != Vector2.zero && !agent.walking)
                {
                    agent.walking = true;
                }

                // Snaps the stick to an axis within ±15 degrees of it: (0.2, 1) is about 78.7
                // degrees and becomes (0, 1). Diagonals outside those windows pass through
                // unchanged.
                if (move != Vector2.zero)
                {
                    float angle = Mathf.Atan2(move.normalized.y, move.normalized.x) * 180 / Mathf.PI;
                    if (angle >= 75 && angle <= 105)
                    {
                        move = new Vector2(0f, 1f);
                    }
                    else if (angle >= -105 && angle <= -75)
                    {
                        move = new Vector2(0f, -1f);
                    }
                    else if (angle >= -15 && angle <= 15)
                    {
                        move = new Vector2(1f, 0f);
                    }
                    else if (angle >= 165 || angle <= -165)
                    {
                        move = new Vector2(-1f, 0f);
                    }
                }
            }
        }
        else if (agent.controllerType == "Keyboard" && !agent.worldSpaceGUI.openedObjectButtons && !gc.mainGUI.openedCharacterSelect && !agent.mainGUI.openedScrollingMenu && !agent.mainGUI.openedScrollingMenuPersonal && !agent.mainGUI.openedCharacterCreation && !agent.mainGUI.openedInventory && !agent.worldSpaceGUI.openedObjectButtons && !agent.worldSpaceGUI.openedUseOn && !agent.mainGUI.openedQuestSheet && !agent.mainGUI.openedCharacterSheet && !agent.mainGUI.openedBigImage && !gc.mainGUI.openedCharacterSelect && !agent.mainGUI.openedScrollingMenu && !agent.mainGUI.openedScrollingMenuPersonal && !agent.mainGUI.openedCharacterCreation && !gc.playerControl.cantPressButtons && gc.playerControl.cantPressGameplayButtonsP[agent.isPlayer - 1] == 0 && gc.playerControl.cantPressGameplayButtonsPB[agent.isPlayer - 1] == 0)
        {
            // Opposite keys cancel. walking is set only when exactly one key is held on some axis,
            // so holding just left and right together doesn't count as walking.
            int timesAdded = 0;
            int timesAdded2 = 0;

            if (gc.playerControl.heldLeftK[0])
            {
                move = move - Vector2.right;
                timesAdded++;
            }
            if (gc.playerControl.heldRightK[0])
            {
                move = move + Vector2.right;
                timesAdded++;
            }
            if (gc.playerControl.heldUpK[0])
            {
                move = move + Vector2.up;
                timesAdded2++;
            }
            if (gc.playerControl.heldDownK[0])
            {
                move = move - Vector2.up;
                timesAdded2++;
            }
            if (timesAdded == 1 || timesAdded2 == 1)
            {
                if (!agent.walking)
                {
                    agent.walking = true;
                }
            }
        }
        // Confusion reverses the input.
        if (agent.confused)
        {
            move = new Vector2(-move.x, -move.y);
        }
        // Records what the next jump will use: a charge gives speed 54 along chargeDirection;
        // walking gives the move direction and the current speed.
        if (agent.chargingForward && !agent.jumped)
        {
            agent.jumpSpeed = 54f;
            agent.jumpDirection = agent.chargeDirection;
            agent.jumpEuler = agent.tr.eulerAngles;
        }
        else if (agent.walking && !agent.jumped)
        {
            agent.jumpDirection = move;
            if (agent.bouncy || agent.melee.attackAnimPlaying)
            {
                agent.jumpSpeed = 0f;
            }
            else
            {
                // underWater is turned off through NetworkunderWater while GetCurSpeed is read,
                // then turned back on, so the jump speed is read with underWater off.
                bool underWaterTrue = agent.underWater;
                if (underWaterTrue)
                {
                    agent.NetworkunderWater = false;
                }
                agent.jumpSpeed = agent.GetCurSpeed();
                if (underWaterTrue)
                {
                    agent.NetworkunderWater = true;
                }

            }
            agent.jumpEuler = agent.tr.eulerAngles;
        }
        // The walking force needs both melee.canMove and a nonzero direction.
        if (agent.melee.canMove && move.normalized != Vector2.zero)
        {
            rb.AddForce(move.normalized * agent.GetCurSpeed());
        }

        // Walking ends any charge. The body eases toward the move angle with LerpAngle, which
        // turns the short way round. It doesn't turn while the agent attacks toward a target with
        // the gun shown.
        if (agent.walking)
        {
            StopChargingForward();
            float angle = Mathf.Atan2(move.normalized.y, move.normalized.x) * 180 / Mathf.PI;
            Quaternion toRotation = Quaternion.Euler(0, 0, angle);

            if (!agent.target.AttackTowardTarget() || !agent.gun.meshRenderer.enabled)
            {
                rb.rotation = Mathf.LerpAngle(rb.rotation, angle, Time.deltaTime * 15.0f);
            }
        }
    }
    /// <summary>
    /// Maps an angle in 0..360 to a compass name using 45-degree sectors centred on each direction:
    /// 100 gives "N", and 350 gives "E". Negative values also fall into "E", and NaN returns an
    /// empty string.
    /// </summary>
    public string FindAngle8Dir(float myAngle)
    {
        string returnString = string.Empty;
        if (myAngle < 22.5f || myAngle >= 337.5f)
        {
            //0
            returnString = "E";
        }
        else if (myAngle >= 22.5f && myAngle < 67.5f)
        {
            //45
            returnString = "NE";
        }
        else if (myAngle >= 67.5f && myAngle < 112.5f)
        {
            //90
            returnString = "N";
        }
        else if (myAngle >= 112.5f && myAngle < 157.5f)
        {
            //135
            returnString = "NW";
        }
        else if (myAngle >= 157.5f && myAngle < 202.5f)
        {
            //180
            returnString = "W";
        }
        else if (myAngle >= 202.5f && myAngle < 247.5f)
        {
            //225
            returnString = "SW";
        }
        else if (myAngle >= 247.5f && myAngle < 292.5f)
        {
            //270
            returnString = "S";
        }
        else if (myAngle >= 292.5f && myAngle < 337.5f)
        {
            //315
            returnString = "SE";
        }
        return returnString;
    }
    /// <summary>
    /// Byte codes run clockwise from 1 = "N" to 8 = "NW"; any other value returns an empty string.
    /// </summary>
    public string FindAngleFromByte(byte myAngle)
    {
        string returnString = string.Empty;
        if (myAngle == 1)
        {
            //90
            returnString = "N";
        }
        else if (myAngle == 2)
        {
            //45
            returnString = "NE";
        }
        else if (myAngle == 3)
        {
            //0
            returnString = "E";
        }
        else if (myAngle == 4)
        {
            //315
            returnString = "SE";
        }
        else if (myAngle == 5)
        {
            //270
            returnString = "S";
        }
        else if (myAngle == 6)
        {
            //225
            returnString = "SW";
        }
        else if (myAngle == 7)
        {
            //180
            returnString = "W";
        }
        else if (myAngle == 8)
        {
            //135
            returnString = "NW";
        }

        return returnString;
    }
    /// <summary>
    /// Same codes as angles; any other value returns 0, the same as code 3. For example, code 6
    /// gives 225.
    /// </summary>
    public float FindRotationFromByte(byte myAngle)
    {
        float returnFloat = 0;
        if (myAngle == 1)
        {
            returnFloat = 90;
        }
        else if (myAngle == 2)
        {
            returnFloat = 45;
        }
        else if (myAngle == 3)
        {
            returnFloat = 0;
        }
        else if (myAngle == 4)
        {
            returnFloat = 315;
        }
        else if (myAngle == 5)
        {
            returnFloat = 270;
        }
        else if (myAngle == 6)
        {
            returnFloat = 225;
        }
        else if (myAngle == 7)
        {
            returnFloat = 180;
        }
        else if (myAngle == 8)
        {
            returnFloat = 135;
        }

        return returnFloat;
    }

    /// <summary>
    /// Inverse of FindAngleFromByte: "SW" gives 6. An unknown name gives 0, which no decoder here
    /// maps to a direction.
    /// </summary>
    public byte FindByteFromPlayerDir(string playerDir)
    {
        byte returnByte = 0;

        switch (playerDir)
        {
            case "N":
                returnByte = 1;
                break;
            case "NE":
                returnByte = 2;
                break;
            case "E":
                returnByte = 3;
                break;
            case "SE":
                returnByte = 4;
                break;
            case "S":
                returnByte = 5;
                break;
            case "SW":
                returnByte = 6;
                break;
            case "W":
                returnByte = 7;
                break;
            case "NW":
                returnByte = 8;
                break;
            default:
                break;
        }


        return returnByte;
    }
    /// <summary>
    /// Name to angle, matching FindRotationFromByte: "SW" gives 225. An unknown name gives 0, the
    /// same as "E".
    /// </summary>
    public float FindAngleFromDirReverse(string myDir)
    {
        float returnFloat = 0;

        switch (myDir)
        {
            case "N":
                returnFloat = 90;
                break;
            case "NE":
                returnFloat = 45;
                break;
            case "E":
                returnFloat = 0;
                break;
            case "SE":
                returnFloat = 315;
                break;
            case "S":
                returnFloat = 270;
                break;
            case "SW":
                returnFloat = 225;
                break;
            case "W":
                returnFloat = 180;
                break;
            case "NW":
                returnFloat = 135;
                break;
            default:
                break;
        }

        return returnFloat;
    }
    /// <summary>
    /// Snaps the angle to the nearest of the eight 45-degree steps, writes it to the body and
    /// returns it: 100 gives 90.
    /// </summary>
    public float RotateToAngle8Dir(float myAngle)
    {
        float rotation = 0;
        if (myAngle < 22.5f || myAngle >= 337.5f)
        {
            rotation = 0;
        }
        else if (myAngle >= 22.5f && myAngle < 67.5f)
        {
            rotation = 45;
        }
        else if (myAngle >= 67.5f && myAngle < 112.5f)
        {
            rotation = 90;
        }
        else if (myAngle >= 112.5f && myAngle < 157.5f)
        {
            rotation = 135;
        }
        else if (myAngle >= 157.5f && myAngle < 202.5f)
        {
            rotation = 180;
        }
        else if (myAngle >= 202.5f && myAngle < 247.5f)
        {
            rotation = 225;
        }
        else if (myAngle >= 247.5f && myAngle < 292.5f)
        {
            rotation = 270;
        }
        else if (myAngle >= 292.5f && myAngle < 337.5f)
        {
            rotation = 315;
        }
        rb.rotation = rotation;
        return rotation;
    }
    /// <summary>
    /// Stores this frame's final position, which KnockBackItem later uses as the point an item was
    /// moving from.
    /// </summary>
    public void LateUpdateMovement()
    {
        prevPosition = (Vector2)tr.position;
    }
}
