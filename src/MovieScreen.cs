/*
 * Gives each movie screen piece a sprite that matches its neighboring screens and animates all
 * working screens together by swapping between two sprite IDs. After level setup starts, the
 * server picks the sprite and collider from which neighbors exist 0.64 units away on each side,
 * while clients take the two IDs from the synced starting sprite name. One static countdown,
 * advanced by at most one screen per frame and released through the countedDown flag in
 * ObjectLateUpdate, decides every 0.1 seconds when every functional screen changes frame. Making a
 * screen non-functional sends sitting agents from its chunk off to wander.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class MovieScreen : ObjectReal
{

    protected override void Awake()
    {
        base.Awake();
        this.SetVars();
    }

    public override void RecycleAwake()
    {
        base.RecycleAwake();
        this.SetVars();
    }

    /// <summary>
    /// The collider is disabled and bullets and melee pass through; hasUpdate and hasLateUpdate are
    /// set, and the animation uses both ObjectUpdate and ObjectLateUpdate.
    /// </summary>
    public void SetVars()
    {
        this.shiftTowardWalls = true;
        this.shiftAmountEW = 0.4f;
        this.shiftAmountN = 0.68f;
        this.shiftAmountS = 0.12f;
        this.Networkinteractable = false;
        this.NetworknoLight = true;
        this.NetworkdamageAccumulates = false;
        this.NetworkfireProof = true;
        this.noInterest = true;
        this.attachedToWall = true;
        this.NetworkcantMakeFollowersAttack = true;
        this.mouseable = false;
        this.bulletsCanPass = true;
        this.meleeCanPass = true;
        this.noWreckage = true;
        this.objectCollider.enabled = false;
        this.noInterest = true;
        this.NetworkdamageThreshold = 30;
        this.hasUpdate = true;
        this.hasLateUpdate = true;
        this.animates = true;
        this.doAnimate = true;
        this.isMovieScreen = true;
        this.powerBoxShutDown = true;
    }

    /// <summary>
    /// Clearing doAnimate stops ObjectUpdate from driving the animation until SetVars sets it again
    /// on reuse.
    /// </summary>
    public override void RevertAllVars()
    {
        base.RevertAllVars();
        this.doAnimate = false;
        this.animateSpriteID = 0;
        this.animateSpriteID2 = 0;
        this.isFirstAnimator = false;
    }

    protected override void Start()
    {
        base.Start();
        base.StartCoroutine(this.StartLate());
    }

    /// <summary>
    /// Waits each frame until loadLevel reports startedSetupMore before choosing sprites.
    /// </summary>
    private IEnumerator StartLate()
    {
        while (!this.gc.loadLevel.startedSetupMore)
        {
            yield return null;
        }
        if (this.gc.serverPlayer)
        {
            this.SetMovieScreenSprite();
        }
        else
        {
            this.SetMovieScreenSpriteClient();
        }
        // Marks this screen as first animator only when no screen already holds that mark, so the
        // first screen to reach this check claims it.
        bool firstScreen = true;
        for (int i = 0; i < this.gc.objectRealList.Count; i++)
        {
            if (this.gc.objectRealList[i].isMovieScreen && this.gc.objectRealList[i])
            {
                MovieScreen movieScreen = (MovieScreen)this.gc.objectRealList[i];
                if (movieScreen.isFirstAnimator)
                {
                    firstScreen = false;
                    break;
                }
            }
        }
        if (firstScreen)
        {
            this.isFirstAnimator = true;
        }
        yield break;
    }

    /// <summary>
    /// Acts only on the first change from functional: sitting agents that started in the same chunk
    /// switch their default goal to WanderFar. Once functional is false, AnimationSequence leaves
    /// this screen out of the sprite swaps.
    /// </summary>
    public override void MakeNonFunctional(PlayfieldObject damagerObject)
    {
        base.MakeNonFunctional(damagerObject);
        if (this.functional)
        {
            this.Networkfunctional = false;
            for (int i = 0; i < this.gc.agentList.Count; i++)
            {
                Agent agent = this.gc.agentList[i];
                if (agent.startingChunk == this.startingChunk && agent.defaultGoalCode == goalType.Sit)
                {
                    agent.SetDefaultGoal("WanderFar");
                }
            }
        }
    }

    /// <summary>
    /// Waits for loadCompleteEarly, then sets the sprite the same way the server does in StartLate.
    /// </summary>
    private IEnumerator SetMovieScreenDelay()
    {
        while (!this.gc.loadCompleteEarly)
        {
            yield return null;
        }
        this.SetMovieScreenSprite();
        yield break;
    }

    /// <summary>
    /// Destroyed by a single hit of at least damageThreshold, which SetVars sets to 30.
    /// </summary>
    public override void DamagedObject(PlayfieldObject damagerObject, float damageAmount)
    {
        base.DamagedObject(damagerObject, damageAmount);
        if (damageAmount >= this.damageThreshold)
        {
            this.DestroyMe(damagerObject);
        }
    }

    /// <summary>
    /// Server-side choice in this order: screens both east and west give the middle horizontal
    /// piece, both north and south the middle vertical piece, then a single neighbor east, west,
    /// north or south picks the matching end. Example: a screen only at x+0.64 gets
    /// MovieScreenEWEndW. With no neighbor no branch runs.
    /// </summary>
    public void SetMovieScreenSprite()
    {
        if (this.gc.tileInfo.IsOverlappingObjectSprite(new Vector2(this.tr.position.x + 0.64f, this.tr.position.y), "ObjectRealSprite", "MovieScreen") && this.gc.tileInfo.IsOverlappingObjectSprite(new Vector2(this.tr.position.x - 0.64f, this.tr.position.y), "ObjectRealSprite", "MovieScreen"))
        {
            this.SetObjectSprite("MovieScreenEW");
            this.objectCollider.offset = new Vector2(0f, 0.02f);
            this.objectCollider.size = new Vector2(0.64f, 0.12f);
            this.animateSpriteID = this.spr.GetSpriteIdByName("MovieScreenEW");
            this.animateSpriteID2 = this.spr.GetSpriteIdByName("MovieScreenEW2");
        }
        else if (this.gc.tileInfo.IsOverlappingObjectSprite(new Vector2(this.tr.position.x, this.tr.position.y + 0.64f), "ObjectRealSprite", "MovieScreen") && this.gc.tileInfo.IsOverlappingObjectSprite(new Vector2(this.tr.position.x, this.tr.position.y - 0.64f), "ObjectRealSprite", "MovieScreen"))
        {
            this.SetObjectSprite("MovieScreenNS");
            this.objectCollider.offset = new Vector2(0f, 0f);
            this.objectCollider.size = new Vector2(0.36f, 0.64f);
            this.animateSpriteID = this.spr.GetSpriteIdByName("MovieScreenNS");
            this.animateSpriteID2 = this.spr.GetSpriteIdByName("MovieScreenNS2");
        }
        else if (this.gc.tileInfo.IsOverlappingObjectSprite(new Vector2(this.tr.position.x + 0.64f, this.tr.position.y), "ObjectRealSprite", "MovieScreen"))
        {
            this.SetObjectSprite("MovieScreenEWEndW");
            this.objectCollider.offset = new Vector2(0f, 0.02f);
            this.objectCollider.size = new Vector2(0.64f, 0.12f);
            this.animateSpriteID = this.spr.GetSpriteIdByName("MovieScreenEWEndW");
            this.animateSpriteID2 = this.spr.GetSpriteIdByName("MovieScreenEWEndW2");
        }
        else if (this.gc.tileInfo.IsOverlappingObjectSprite(new Vector2(this.tr.position.x - 0.64f, this.tr.position.y), "ObjectRealSprite", "MovieScreen"))
        {
            this.SetObjectSprite("MovieScreenEWEndE");
            this.objectCollider.offset = new Vector2(0f, 0.02f);
            this.objectCollider.size = new Vector2(0.64f, 0.12f);
            this.animateSpriteID = this.spr.GetSpriteIdByName("MovieScreenEWEndE");
            this.animateSpriteID2 = this.spr.GetSpriteIdByName("MovieScreenEWEndE2");
        }
        else if (this.gc.tileInfo.IsOverlappingObjectSprite(new Vector2(this.tr.position.x, this.tr.position.y + 0.64f), "ObjectRealSprite", "MovieScreen"))
        {
            this.SetObjectSprite("MovieScreenNSEndS");
            this.objectCollider.offset = new Vector2(0f, 0.12f);
            this.objectCollider.size = new Vector2(0.36f, 0.32f);
            this.animateSpriteID = this.spr.GetSpriteIdByName("MovieScreenNSEndS");
            this.animateSpriteID2 = this.spr.GetSpriteIdByName("MovieScreenNSEndS2");
        }
        else if (this.gc.tileInfo.IsOverlappingObjectSprite(new Vector2(this.tr.position.x, this.tr.position.y - 0.64f), "ObjectRealSprite", "MovieScreen"))
        {
            this.SetObjectSprite("MovieScreenNSEndN");
            this.objectCollider.offset = new Vector2(0f, -0.1f);
            this.objectCollider.size = new Vector2(0.36f, 0.36f);
            this.animateSpriteID = this.spr.GetSpriteIdByName("MovieScreenNSEndN");
            this.animateSpriteID2 = this.spr.GetSpriteIdByName("MovieScreenNSEndN2");
        }
        // The collider offset and size are stored through the networked starting fields, also when
        // no branch ran and the collider keeps its current values.
        this.NetworkstartingBoxColliderOffset = this.objectCollider.offset;
        this.NetworkstartingBoxColliderSize = this.objectCollider.size;
    }

    /// <summary>
    /// Clients only set the two animation IDs, read from the startingObjectSprite the server chose.
    /// An unmatched name leaves both IDs unchanged.
    /// </summary>
    public void SetMovieScreenSpriteClient()
    {
        if (this.startingObjectSprite == "MovieScreenEW")
        {
            this.animateSpriteID = this.spr.GetSpriteIdByName("MovieScreenEW");
            this.animateSpriteID2 = this.spr.GetSpriteIdByName("MovieScreenEW2");
            return;
        }
        if (this.startingObjectSprite == "MovieScreenNS")
        {
            this.animateSpriteID = this.spr.GetSpriteIdByName("MovieScreenNS");
            this.animateSpriteID2 = this.spr.GetSpriteIdByName("MovieScreenNS2");
            return;
        }
        if (this.startingObjectSprite == "MovieScreenEWEndW")
        {
            this.animateSpriteID = this.spr.GetSpriteIdByName("MovieScreenEWEndW");
            this.animateSpriteID2 = this.spr.GetSpriteIdByName("MovieScreenEWEndW2");
            return;
        }
        if (this.startingObjectSprite == "MovieScreenEWEndE")
        {
            this.animateSpriteID = this.spr.GetSpriteIdByName("MovieScreenEWEndE");
            this.animateSpriteID2 = this.spr.GetSpriteIdByName("MovieScreenEWEndE2");
            return;
        }
        if (this.startingObjectSprite == "MovieScreenNSEndS")
        {
            this.animateSpriteID = this.spr.GetSpriteIdByName("MovieScreenNSEndS");
            this.animateSpriteID2 = this.spr.GetSpriteIdByName("MovieScreenNSEndS2");
            return;
        }
        if (this.startingObjectSprite == "MovieScreenNSEndN")
        {
            this.animateSpriteID = this.spr.GetSpriteIdByName("MovieScreenNSEndN");
            this.animateSpriteID2 = this.spr.GetSpriteIdByName("MovieScreenNSEndN2");
        }
    }

    public override void DestroyMe3()
    {
    }

    /// <summary>
    /// Advances the shared countdown when this screen is live, on camera, in place and no other
    /// screen has counted this frame, so only one screen subtracts deltaTime per frame. Example:
    /// from 0.1 with deltaTime 0.016 the countdown reaches -0.012 on the seventh counted frame and
    /// flips the frame.
    /// </summary>
    public void AnimationSequence()
    {
        if (!this.destroying && this.activeObject && !this.notInOriginalLocation && this.spawnedShadow && this.onCamera && !MovieScreen.movieScreenAnimationCountedDown)
        {
            MovieScreen.movieScreenAnimationCountdown -= Time.deltaTime;
            MovieScreen.movieScreenAnimationCountedDown = true;
            if (MovieScreen.movieScreenAnimationCountdown <= 0f)
            {
                // Frame 1 is reached only from frame 0 on a functional screen; every other case
                // goes to 0, and the frame this screen holds decides what all screens show.
                if (this.animationFrame == 0 && this.functional)
                {
                    this.animationFrame = 1;
                }
                else
                {
                    this.animationFrame = 0;
                }
                MovieScreen.movieScreenAnimationCountdown = 0.1f;
                List<ObjectReal> list = this.gc.objectRealList;
                // Each functional screen shows its own first ID on frame 1 and its second ID
                // otherwise, so pieces of different shapes stay in step.
                for (int i = 0; i < list.Count; i++)
                {
                    ObjectReal objectReal = list[i];
                    if (objectReal.isMovieScreen && objectReal.functional)
                    {
                        MovieScreen movieScreen = (MovieScreen)objectReal;
                        if (this.animationFrame == 1)
                        {
                            objectReal.ChangeSpriteByID(movieScreen.animateSpriteID);
                        }
                        else
                        {
                            objectReal.ChangeSpriteByID(movieScreen.animateSpriteID2);
                        }
                    }
                }
            }
        }
    }

    public override void ObjectUpdate()
    {
        if (this.doAnimate)
        {
            this.AnimationSequence();
        }
    }

    /// <summary>
    /// Clears the flag after the frame's updates so one screen can count down again next frame.
    /// </summary>
    public override void ObjectLateUpdate()
    {
        base.ObjectLateUpdate();
        MovieScreen.movieScreenAnimationCountedDown = false;
    }

    /// <summary>
    /// Adds no fields of its own to the network data.
    /// </summary>
    public override bool OnSerialize(NetworkWriter writer, bool forceAll)
    {
        bool result = base.OnSerialize(writer, forceAll);
        return false || result;
    }

    public override void OnDeserialize(NetworkReader reader, bool initialState)
    {
        base.OnDeserialize(reader, initialState);
    }

    private void UNetVersion()
    {
    }

    /// <summary>
    /// Set in SetVars and cleared in RevertAllVars; gates AnimationSequence in ObjectUpdate.
    /// </summary>
    public bool doAnimate;

    public int animateSpriteID;

    public int animateSpriteID2;

    public bool isFirstAnimator;

    /// <summary>
    /// Seconds until the next frame flip, shared by all screens.
    /// </summary>
    public static float movieScreenAnimationCountdown;

    public static bool movieScreenAnimationCountedDown;

    private int animationFrame;
}
