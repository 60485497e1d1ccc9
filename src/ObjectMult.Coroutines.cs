/*
 * Three coroutine bodies for ObjectMult, each written as a small enumerator class that a
 * PlayerReadyWait, AllDead2 or FinishLevelAll2 call creates. The three classes follow one pattern.
 * Each MoveNext yields null for as long as a condition on owner.gc is unmet, and under
 * StartCoroutine that resumes it on the next frame. Once the condition holds, it does its one-shot
 * work and returns false. The state field is shared by MoveNext and Dispose: 0 means not yet run,
 * 1 means waiting and -1 means finished, and Dispose forces the finished state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using UnityEngine.Networking;
using Debug = UnityEngine.Debug;

public partial class ObjectMult : NetworkBehaviour
{
    /// <summary>
    /// No work happens here; the new enumerator starts in state 0 and only acts on its first
    /// MoveNext.
    /// </summary>
    private IEnumerator PlayerReadyWait()
    {
        return new ReappearWhenLoaded { owner = this };
    }

    private sealed class ReappearWhenLoaded : IEnumerator, IDisposable, IEnumerator<object>
    {
        /// <summary>
        /// State is set to -1 before any check, so a call after completion or after Dispose returns
        /// false. Only states 0 and 1 go on to test the load flag.
        /// </summary>
        public bool MoveNext()
        {
            int previousState = state;
            state = -1;
            if (previousState != 0 && previousState != 1)
            {
                return false;
            }
            if (!owner.gc.loadCompleteEarly)
            {
                current = null;
                // After Dispose, state stays -1, so this is the last yield and the next call ends
                // the enumerator.
                if (!disposed)
                {
                    state = 1;
                }
                return true;
            }
            // On the first frame loadCompleteEarly is true, the owner's agent becomes visible
            // again and its hitbox is re-run from scratch. hasSetup is cleared and prevDir is
            // emptied around StartSetup2.
            owner.agent.SetInvisible(false);
            owner.agent.statusEffects.Reappear();
            owner.agent.agentHitboxScript.hasSetup = false;
            owner.agent.agentHitboxScript.StartSetup2();
            owner.agent.agentHitboxScript.prevDir = string.Empty;
            owner.gc.spawnerMain.SpawnParticleEffect("Spawn", owner.agent.tr.position, 0f);
            owner.gc.audioHandler.Play(owner.agent, "Spawn");
            // The networked not-ready flag and the local readyToEnterLevel are both set, and they
            // keep opposite senses.
            owner.agent.objectMultExtra.NetworknotReadyToEnterLevel = false;
            owner.agent.readyToEnterLevel = true;
            state = -1;
            return false;
        }

        object IEnumerator<object>.Current
        {
            [DebuggerHidden]
            get
            {
                return current;
            }
        }

        object IEnumerator.Current
        {
            [DebuggerHidden]
            get
            {
                return current;
            }
        }

        /// <summary>
        /// Marking disposed stops a pending wait from re-arming state 1.
        /// </summary>
        [DebuggerHidden]
        public void Dispose()
        {
            disposed = true;
            state = -1;
        }

        /// <summary>
        /// Restarting is not supported; call PlayerReadyWait again for a new instance.
        /// </summary>
        [DebuggerHidden]
        public void Reset()
        {
            throw new NotSupportedException();
        }

        internal ObjectMult owner;

        internal object current;

        internal bool disposed;

        /// <summary>
        /// 0 means not started, 1 means waiting for the load flag, and -1 means done.
        /// </summary>
        internal int state;
    }

    /// <summary>
    /// The suicided argument is copied into the enumerator and read when it finally runs.
    /// </summary>
    private IEnumerator AllDead2(bool suicided)
    {
        return new AllDeadWhenLoaded { owner = this, suicided = suicided };
    }

    private sealed class AllDeadWhenLoaded : IEnumerator, IDisposable, IEnumerator<object>
    {
        public bool MoveNext()
        {
            int previousState = state;
            state = -1;
            if (previousState != 0 && previousState != 1)
            {
                return false;
            }
            // This waits on loadCompleteReally, not on the loadCompleteEarly flag that
            // ReappearWhenLoaded uses.
            if (!owner.gc.loadCompleteReally)
            {
                current = null;
                if (!disposed)
                {
                    state = 1;
                }
                return true;
            }
            for (int i = 0; i < owner.gc.playerAgentList.Count; i++)
            {
                Agent agent = owner.gc.playerAgentList[i];
                // Only the agent that equals gc.playerAgent can be gibbed or given failsafe
                // damage; the two lines after this block apply to every player agent.
                if (agent == owner.gc.playerAgent)
                {
                    // A ghost that suicided falls through to the else-branch. For example, a ghost
                    // with suicided true and dead false still gets the failsafe damage.
                    if (agent.ghost && !suicided)
                    {
                        agent.statusEffects.GhostGib();
                        owner.gc.ScreenShake(0.5f, 40f, agent.tr.position, null);
                    }
                    else if (!agent.dead)
                    {
                        Debug.Log("AllDead Failsafe");
                        // Finish flags on the agent and on gc are cleared, and Invincible is
                        // removed, before the -200 health change.
                        agent.finishedLevel = false;
                        agent.finishedLevelImmediate = false;
                        agent.fakeDead = false;
                        owner.gc.finishedLevel = false;
                        agent.statusEffects.RemoveStatusEffect("Invincible", false);
                        agent.statusEffects.ChangeHealth(-200f);
                        owner.gc.ScreenShake(0.5f, 40f, agent.tr.position, null);
                        owner.gc.spawnerMain.SpawnNoise(agent.tr.position, 3f, null, null, agent);
                    }
                }
                agent.stopTime = true;
                agent.fakeDead = false;
            }
            // The death notification runs as a separate coroutine on the owner, and allDead is set
            // only after every agent has been stopped.
            owner.StartCoroutine(owner.gc.mainGUI.questNotification.Dead());
            owner.allDead = true;
            state = -1;
            return false;
        }

        object IEnumerator<object>.Current
        {
            [DebuggerHidden]
            get
            {
                return current;
            }
        }

        object IEnumerator.Current
        {
            [DebuggerHidden]
            get
            {
                return current;
            }
        }

        [DebuggerHidden]
        public void Dispose()
        {
            disposed = true;
            state = -1;
        }

        [DebuggerHidden]
        public void Reset()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// When true, a ghost local player is not gibbed.
        /// </summary>
        internal bool suicided;

        internal ObjectMult owner;

        internal object current;

        internal bool disposed;

        internal int state;
    }

    private IEnumerator FinishLevelAll2()
    {
        return new FinishLevelAllAfterEnding { owner = this };
    }

    private sealed partial class FinishLevelAllAfterEnding : IEnumerator, IDisposable, IEnumerator<object>
    {
        public bool MoveNext()
        {
            int previousState = this.state;
            this.state = -1;
            if (previousState != 0 && previousState != 1)
            {
                return false;
            }
            // The loop waits only while endingState is exactly 1; any other value, including 0,
            // lets the level finish.
            if (this.owner.gc.ending.endingState == 1)
            {
                this.current = null;
                if (!this.disposed)
                {
                    this.state = 1;
                }
                return true;
            }
            int i = 0;
            while (i < this.owner.gc.playerAgentList.Count)
            {
                Agent agent = this.owner.gc.playerAgentList[i];
                // An agent is handled here if it is a ghost, is knocked out, or has neither finish
                // flag set. For example, a living agent with finishedLevel true skips this block
                // and only has its flags set below.
                if (agent.ghost || agent.knockedOut || (!agent.finishedLevel && !agent.finishedLevelImmediate))
                {
                    // The vanish effects run only when endingState is 0.
                    if (this.owner.gc.ending.endingState == 0)
                    {
                        this.owner.gc.spawnerMain.SpawnParticleEffect("Spawn", agent.tr.position, 0f);
                        this.owner.gc.audioHandler.Play(agent, "Spawn");
                        this.owner.gc.spawnerMain.SpawnStateIndicator(agent, "NoAnim");
                        if (agent.localPlayer)
                        {
                            // Only local players are moved onto the exit point's x and y, and each
                            // keeps its own z.
                            agent.tr.position = new Vector3(this.owner.gc.exitPoint.tr.position.x, this.owner.gc.exitPoint.tr.position.y, agent.tr.position.z);
                        }
                        agent.GetComponent<CircleCollider2D>().enabled = false;
                        agent.statusEffects.Disappear();
                        agent.stopTime = true;
                        // Ghosts and knocked-out agents are hidden and stopped, but they are not
                        // depossessed, cleared of effects or marked fakeDead.
                        if (!agent.ghost && !agent.knockedOut)
                        {
                            if (agent.possessing)
                            {
                                // The server depossesses directly and then sends Depossess. A
                                // client sends only DepossessStart.
                                if (this.owner.gc.serverPlayer)
                                {
                                    agent.statusEffects.DepossessStart(agent.inventory.FindItem("Depossessor"), false);
                                    agent.objectMult.SpecialAbility("Depossess", null);
                                }
                                else
                                {
                                    agent.objectMult.SpecialAbility("DepossessStart", null);
                                }
                            }
                            agent.mainGUI.HideEverything();
                            agent.statusEffects.RechargeSpecialAbilityImmediate();
                            agent.statusEffects.RemoveAllStatusEffectsNotBetweenLevels();
                            agent.fakeDead = true;
                        }
                    }
                }
                // Every player agent ends with both finish flags set, whether or not it was
                // handled above.
                agent.finishedLevel = true;
                agent.finishedLevelImmediate = true;
                i++;
            }
            // The stats screen uses the local playerAgent's GUI. After it starts, finishedLevelAll
            // is set and LevelEndTimeout(true) is called.
            this.owner.StartCoroutine(this.owner.gc.playerAgent.mainGUI.ShowStatsScreenDelayed());
            this.owner.finishedLevelAll = true;
            this.owner.LevelEndTimeout(true);
            this.state = -1;
            return false;
        }

        object IEnumerator<object>.Current
        {
            [DebuggerHidden]
            get
            {
                return this.current;
            }
        }

        object IEnumerator.Current
        {
            [DebuggerHidden]
            get
            {
                return this.current;
            }
        }

        [DebuggerHidden]
        public void Dispose()
        {
            this.disposed = true;
            this.state = -1;
        }

        [DebuggerHidden]
        public void Reset()
        {
            throw new NotSupportedException();
        }

        internal ObjectMult owner;

        internal object current;

        internal bool disposed;

        /// <summary>
        /// 0 means not started, 1 means waiting for endingState to leave 1, and -1 means done.
        /// </summary>
        internal int state;
    }
}
