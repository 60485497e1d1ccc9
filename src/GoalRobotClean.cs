/*
 * Runs one cleaning trip. Activate queues a path to the target. Each Process call first checks
 * that the target is still there, then runs the path. Once the bot is within 0.72 of the target,
 * Clean removes it and the goal completes.
 */
using UnityEngine;

/// <summary>
/// A butler bot's chore: walks to its cleaning target (a body or an item left lying outdoors) and
/// clears it away, then waits for arbitration to hand it the next.
/// </summary>
[System.Serializable]
public class GoalRobotClean : Goal
{
	public PlayfieldObject cleaningObject;

	public GoalRobotClean()
	{
		goalName = "RobotClean";
		goalCode = goalType.RobotClean;
	}

	public override void Activate()
	{
		base.Activate();
		agent.SetTraversable("Normal");
		if (cleaningObject != null)
		{
			GoalPathTo gPathTo = new GoalPathTo();
			gPathTo.pathToPosition = cleaningObject.tr.position;
			brain.AddSubgoal(this, gPathTo);
		}
		else
		{
			GoalIdle gIdle = new GoalIdle();
			brain.AddSubgoal(this, gIdle);
		}
	}

	/// <summary>
	/// Returns true only while a body is still dead and not vanished, fallen in a hole or
	/// resurrecting, or while an item has not fallen, is not being picked up and is not destroyed.
	/// Any other kind of object counts as gone.
	/// </summary>
	bool StillThere()
	{
		if (cleaningObject == null)
		{
			return false;
		}
		if (cleaningObject.isAgent)
		{
			Agent body = cleaningObject.playfieldObjectAgent;
			return body.dead && !body.disappeared && !body.fellInHole && !body.resurrect;
		}
		if (cleaningObject.isItem)
		{
			Item item = cleaningObject.playfieldObjectItem;
			return !item.fellInHole && !item.pickingUp && !item.destroyedForReal;
		}
		return false;
	}

	public override void Process()
	{
		base.Process();
		// A vanished target ends the trip before any subgoal runs. The bot's focus is cleared only
		// if it still points at this target.
		if (cleaningObject != null && !StillThere())
		{
			brain.RemoveAllSubgoals(this);
			if (agent.mostRecentCleaningFocus == cleaningObject)
			{
				agent.mostRecentCleaningFocus = null;
			}
			SetGoalState("Completed");
			return;
		}
		brain.ProcessSubgoals(this);
		brain.ReactivateIfFailed(this);
		// Reach is checked after the path step, so the bot cleans on the tick it arrives.
		if (cleaningObject != null && Vector2.Distance(agent.tr.position, cleaningObject.tr.position) <= 0.72f)
		{
			brain.RemoveAllSubgoals(this);
			Clean();
			SetGoalState("Completed");
		}
	}

	void Clean()
	{
		agent.movement.RotateToObject(cleaningObject);
		// The position is read before removal so the effect plays where the target was.
		Vector3 pos = cleaningObject.tr.position;
		if (cleaningObject.isAgent)
		{
			Agent body = cleaningObject.playfieldObjectAgent;
			body.statusEffects.Disappear();
			body.objectMult.Disappear();
		}
		else
		{
			cleaningObject.playfieldObjectItem.DestroyMe();
		}
		agent.SpawnParticleEffect("Spawn", pos);
		gc.audioHandler.Play(agent, "SpawnOnClients");
		agent.timeSinceCleaned = 0f;
		agent.mostRecentCleaningFocus = null;
	}

	public override void Terminate()
	{
		base.Terminate();
		brain.RemoveAllSubgoals(this);
	}
}
