/*
 * A hackable, breakable television that flickers between two sprites and can be told to blare
 * attracting noise or to explode. Start launches a coroutine that waits for the wall-facing
 * direction and then picks the sprite pair, and ObjectUpdate drives the flicker from those IDs
 * each frame. Hacking from afar runs a timed operation that ends by showing buttons. Each button
 * acts directly on the server, or on a client sends an ObjectAction that the server repeats. In
 * the tutorial, blowing the television up also advances the tutorial and flags every computer's
 * tutorial door as opened.
 */
using UnityEngine;
using UnityEngine.Networking;
using Rewired;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
public class Television : ObjectReal
{
    public bool doAnimate;
    public int animateSpriteID;
    public int animateSpriteID2;
    /// <summary>
    /// True while a HighVolume run is active; it hides the volume button.
    /// </summary>
    bool isHighVolume;
    /// <summary>
    /// Seconds left until the next sprite swap, reset to 0.1 after each swap.
    /// </summary>
    float animationCountdown;
    /// <summary>
    /// 0 while the first sprite shows, 1 while the second sprite shows.
    /// </summary>
    int animationFrame;
    public void SetVars()
    {
        shiftTowardWalls = true;
        faceAwayFromWalls = true;
        fourDirection = true;
        shiftAmountEW = 0.2f;
        shiftAmountN = 0.36f;
        Networkinteractable = false;
        Networkhackable = true;
        pickUppable = true;
        NetworkdamageThreshold = 15;
        customShadow = true;
        electronic = true;
        animates = true;
        hasUpdate = true;
    }

    public override void RevertAllVars()
    {
        base.RevertAllVars();

        isHighVolume = false;
        doAnimate = false;
        animateSpriteID = 0;
        animateSpriteID2 = 0;
        // Stopping coroutines ends any pending SetAnimationFrames or HighVolume run, so a recycled
        // instance does not carry flicker or noise over from its previous use.
        StopAllCoroutines();
    }

    protected override void Awake()
    {
        base.Awake();

        SetVars();
    }

    public override void RecycleAwake()
    {
        base.RecycleAwake();

        SetVars();
    }

    protected override void Start()
    {
        base.Start();

        StartCoroutine(SetAnimationFrames());
    }

    IEnumerator SetAnimationFrames()
    {
        // Waits one frame at a time until a direction is assigned; if one never is, the television
        // never animates.
        while (direction == string.Empty)
        {
            yield return null;
        }

        // North-facing sets stay still. E and W use direction-suffixed sprites, such as
        // "TelevisionE" and "TelevisionE2", while S uses "Television" and "Television2".
        if (direction != "N")
        {
            doAnimate = true;
            string addToSprite = string.Empty;
            if (direction == "E" || direction == "W")
            {
                addToSprite = direction;
            }
            animateSpriteID = spr.GetSpriteIdByName("Television"+addToSprite);
            animateSpriteID2 = spr.GetSpriteIdByName("Television" + addToSprite + "2");
        }
    }

    public override void InteractFar(Agent agent)
    {
        base.InteractFar(agent);

        if (isBroken() == false)
        {
            // Hacking takes 2 seconds, after which FinishedOperating shows the buttons only if the
            // agent is still interacting from afar.
            StartCoroutine(Operating(interactingAgent, interactingAgent.interactingUsingItem, 2f, false, "Hacking"));
        }
    }

    public override void MakeNonFunctional(PlayfieldObject damagerObject)
    {
        base.MakeNonFunctional(damagerObject);

        // Only the first call while the television is functional switches it off and removes its
        // light.
        if (functional == true)
        {
            Networkfunctional = false;
            DestroyLightReal();
        }
    }

    public override void FinishedOperating()
    {
        if (interactingAgent.interactionHelper.interactingFar == true)
        {
            ShowObjectButtons();
        }
    }

    public override void DetermineButtons()
    {
        base.DetermineButtons();
        // The volume button is hidden while high volume runs and always in the tutorial, while the
        // blow-up button is always offered.
        if (isHighVolume == false && gc.levelType != "Tutorial")
        {
            buttons.Add("IncreaseVolume");
        }
        buttons.Add("BlowUpTelevision");
    }

    public override void PressedButton(string buttonText)
    {
        base.PressedButton(buttonText);
        switch (buttonText)
        {
            case "IncreaseVolume":
                IncreaseVolume();
                // Rebuilds the list through DetermineButtons, which checks isHighVolume again.
                RefreshButtons();
                break;
            case "BlowUpTelevision":
                BlowUpTelevision(interactingAgent);

                if (gc.levelType == "Tutorial")
                {
                    gc.tutorial.TargetSomething();

                    for (int i = 0; i < gc.objectRealList.Count; i++)
                    {
                        if (gc.objectRealList[i].objectName == "Computer")
                        {
                            Computer comp = gc.objectRealList[i].GetComponent<Computer>();
                            comp.openedTutorialDoor = true;
                        }
                    }
                }

                StopInteraction();
                break;
            default:
                StopInteraction();
                break;
        }
    }

    public override void ObjectAction(string myAction, string extraString, float extraFloat, Agent causerAgent, PlayfieldObject extraObject)
    {
        base.ObjectAction(myAction, extraString, extraFloat, causerAgent, extraObject);
        // A true noMoreObjectActions skips this class's handling for one call, and it is then
        // cleared so the next action runs normally.
        if (noMoreObjectActions == false)
        {
            switch (myAction)
            {
                case "IncreaseVolume":
                    IncreaseVolume();
                    break;
                case "BlowUpTelevision":
                    BlowUpTelevision(causerAgent);
                    break;
            }
        }
        noMoreObjectActions = false;
    }

    public void IncreaseVolume()
    {
        // Only the server makes the noise and the state indicator; a client forwards the request,
        // and the server runs this method again from ObjectAction.
        if (gc.serverPlayer)
        {
            StartCoroutine(HighVolume());

            gc.spawnerMain.SpawnStateIndicator(this, "HighVolumeRepeating");
        }
        else
        {
            interactingAgent.objectMult.ObjectAction(objectNetID, "IncreaseVolume");
        }
    }

    public void BlowUpTelevision(Agent causerAgent)
    {
        if (gc.serverPlayer)
        {
            bool serverOnlyExplosion = false;

            // When the causer is a player on another machine, the explosion gets the server-only
            // flag; local players and non-player causers get false.
            if (causerAgent != null && causerAgent.isPlayer > 0 && !causerAgent.localPlayer)
            {
                serverOnlyExplosion = true;
            }

            Explosion expl = gc.spawnerMain.SpawnExplosion(null, tr.position, "Normal", false, -1, false, serverOnlyExplosion);
            expl.realSource = this;
        }
        else
        {
            causerAgent.objectMult.ObjectAction(objectNetID, "BlowUpTelevision");
        }

        // This tutorial step runs on both the server branch and the client branch.
        if (gc.levelType == "Tutorial")
        {
            gc.tutorial.BlewUpTV();
        }
    }

    IEnumerator HighVolume()
    {
        isHighVolume = true;
        gc.audioHandler.Play(this, "HighVolume");

        // Four pulses one second apart, about 4 seconds in total. A pulse is skipped if the
        // television has broken or been destroyed, but the wait still runs.
        for (int i = 0; i < 4; i++)
        {
            if (functional && !destroyed)
            {
                float shiftX = 0;
                float shiftY = 0;

                string dir = direction;

                // The noise sits 0.32 units in the facing direction, so a set at (5, 5) facing S
                // makes noise at (5, 4.68) with radius 3.
                switch (dir)
                {
                    case "N":
                        shiftY = 0.32f;
                        break;
                    case "S":
                        shiftY = -0.32f;
                        break;
                    case "E":
                        shiftX = 0.32f;
                        break;
                    case "W":
                        shiftX = -0.32f;
                        break;
                }

                Noise heardNoise = gc.spawnerMain.SpawnNoise(new Vector3(tr.position.x + shiftX, tr.position.y + shiftY, tr.position.z), 3f, this, "Attract");
                heardNoise.distraction = true;
            }

            yield return new WaitForSeconds(1f);
        }

        // Ends the run by switching off the indicator spawned by IncreaseVolume and letting the
        // volume button show again.
        if (stateIndicator != null)
        {
            stateIndicator.StateIndicatorOff();
        }
        isHighVolume = false;
    }

    public override void DamagedObject(PlayfieldObject damagerObject, float damageAmount)
    {
        base.DamagedObject(damagerObject, damageAmount);

        if (damageAmount >= damageThreshold)
        {
            DestroyMe(damagerObject);
        }
    }

    public void AnimationSequence()
    {
        // While any of these conditions fails, the countdown is frozen.
        if (destroying == false && activeObject == true && notInOriginalLocation == false && spawnedShadow == true && onCamera == true)
        {
            animationCountdown -= Time.deltaTime;

            if (animationCountdown <= 0)
            {
                // Because every swap that is not to the second sprite returns to the first, a
                // broken set stays on the first sprite. A working one alternates every 0.1
                // seconds, about five full cycles a second.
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

                animationCountdown = 0.1f;
            }
        }
    }

    public override void ObjectUpdate()
    {
        if (doAnimate)
        {
            AnimationSequence();
        }
    }

    void UNetVersion()
    {
    }


    public override bool OnSerialize(NetworkWriter writer, bool forceAll)
    {
        bool wroteSyncVarValue = false;
        wroteSyncVarValue = base.OnSerialize(writer, forceAll);
        return wroteSyncVarValue;
    }
    public override void OnDeserialize(NetworkReader reader, bool initialState)
    {
        base.OnDeserialize(reader, initialState);
    }
}
