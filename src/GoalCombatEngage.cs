/*
 * Subgoal that keeps an agent fighting one opponent. Activate and Process set inCombat and the
 * opponent, Process also runs the combat check each tick, and Terminate clears every combat field
 * those steps touch.
 */
using UnityEngine;

[System.Serializable]
public class GoalCombatEngage : Goal
{
	public PlayfieldObject battlingAgent;

	public GoalCombatEngage()
	{
		goalName = "CombatEngage";
	}

	public override void Activate()
	{
		base.Activate();
		// Setup the combat stuff
		agent.inCombat = true;
		// The cast requires battlingAgent to be an Agent.
		agent.SetOpponent((Agent)battlingAgent);
		agent.combat.inMeleeRange = false;
		agent.combat.advanceRetreat = 0;
		agent.combat.avoidDanger = null;
	}

	public override void Process()
	{
		base.Process();
		agent.inCombat = true;
		agent.SetOpponent((Agent)battlingAgent);
		agent.combat.CombatCheck();
		// Keep spawning minor danger (so the SpawnDangerNow method can find a fight)
		if (!agent.curTileData.arenaFloor)
		{
			// A ReallyMinor danger is spawned only when the agent has none yet, and never on arena
			// floors or for war-zone agents.
			if (!agent.hasDanger && !agent.warZoneAgent)
			{
				gc.spawnerMain.SpawnDanger(agent, "ReallyMinor", "Large");
			}
			if (!battlingAgent.hasDanger && !agent.warZoneAgent)
			{
				gc.spawnerMain.SpawnDanger(battlingAgent, "ReallyMinor", "Large");
			}
		}
	}

	public override void Terminate()
	{
		base.Terminate();
		// Reset combat stuff
		agent.inCombat = false;
		agent.SetOpponent(null);
		agent.combat.inMeleeRange = false;
		agent.combat.inGunRange = false;
		agent.combat.advanceRetreat = 0;
		agent.combat.avoidDanger = null;
		agent.combat.strafe = 0;
		agent.combat.holdingAttack = 0f;
		agent.combat.AIHold = 0f;
		agent.combat.meleeStrength = 0;
		agent.combat.meleeJustHitCooldown = 0f;
		agent.combat.meleeJustHitCloseCooldown = 0f;
		agent.combat.meleeJustBlockedCooldown = 0f;
		agent.pathing = 0;
		agent.SetFinalDestObject(null);
	}
}
