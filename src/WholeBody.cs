/*
 * Handles an agent falling to the ground and getting up, using gc and agent fields assigned
 * elsewhere.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WholeBody : MonoBehaviour
{
    public GameController gc;
    public Agent agent;

    public Item damagerItem;

    void Awake()
    {
    }

    public void FallOnGround()
    {
        // With no damaging item this is a plain landing. Otherwise it is a slip that deals damage
        // only on the local player's side, or on the server for non-player agents.
        if(damagerItem == null)
        {
            gc.audioHandler.Play(agent, "ChargeLand");
        }
        else
        {
            if (agent.localPlayer || (gc.serverPlayer && agent.isPlayer == 0))
            {
                agent.slippedOnBananaPeel = true;
                // otherDamageMode is set only for the duration of the Damage call.
                damagerItem.otherDamageMode = true;
                agent.Damage(damagerItem);
                damagerItem.otherDamageMode = false;
            }

            if(gc.tutorial)
            {
                gc.tutorial.BananaPeeledResistanceLeader(agent);
            }

            gc.audioHandler.Play(agent, "SlipLand");
        }
    }

    public void GetUpFromGround()
    {
        agent.Networktripped = false;
        agent.justGotUp = true;

        if (agent.isPlayer > 0)
        {
            if (agent.localPlayer)
            {
                // isPlayer counts from 1, so subtracting 1 gives the player index. The same call
                // is repeated one frame later by GetUpFromGround2.
                gc.playerControl.SetCantPressGameplayButtons("Trip", 0, agent.isPlayer - 1);

                StartCoroutine(GetUpFromGround2());
            }
        }
    }

    IEnumerator GetUpFromGround2()
    {
        yield return null;
        gc.playerControl.SetCantPressGameplayButtons("Trip", 0, agent.isPlayer - 1);
    }

    public void StopWholeBodyAnim()
    {
        agent.agentHitboxScript.wholeBodyAnim.enabled = false;
    }

    /// <summary>
    /// Unlike StopWholeBodyAnim, this also deactivates the whole-body object.
    /// </summary>
    public void EndFall()
    {
        agent.agentHitboxScript.wholeBodyAnim.enabled = false;
        agent.agentHitboxScript.wholeBodyGo.SetActive(false);
    }
}
