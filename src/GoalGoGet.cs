using UnityEngine;

/// <summary>
/// Goes to pick up an item the agent spotted (a hobo and money lying about): walks to it and
/// takes it, then goes back to its former default goal.
/// </summary>
[System.Serializable]
public class GoalGoGet : Goal
{
	public Item item;
	public InvItem invItem;

	public GoalGoGet()
	{
		goalName = "GoGet";
		goalCode = goalType.GoGet;
	}

	public override void Activate()
	{
		base.Activate();
		agent.SetTraversable("Normal");
		// Arbitration can hand over no item (it scored nothing); Process then ends the goal.
		if (ItemGone())
		{
			return;
		}
		invItem = item.invItem;
		GoalPathTo gPathTo = new GoalPathTo();
		gPathTo.pathToPosition = item.tr.position;
		brain.AddSubgoal(this, gPathTo);
	}

	bool ItemGone()
	{
		return item == null || item.fellInHole || item.pickingUp || item.destroyedForReal || !item.go.activeSelf;
	}

	public override void Process()
	{
		base.Process();
		if (ItemGone())
		{
			Done();
			return;
		}
		brain.ProcessSubgoals(this);
		if (goalStateCode == goalStatus.Failed)
		{
			// Out of reach: the item is given up.
			Done();
			return;
		}
		if (Vector2.Distance(agent.tr.position, item.tr.position) <= 0.72f)
		{
			brain.RemoveAllSubgoals(this);
			PickUp();
			Done();
		}
		else if (SubGoals.Count == 0)
		{
			// The item was knocked away from where the walk ended.
			GoalPathTo gPathTo = new GoalPathTo();
			gPathTo.pathToPosition = item.tr.position;
			brain.AddSubgoal(this, gPathTo);
		}
	}

	/// <summary>
	/// The item goes into the agent's inventory and leaves the floor.
	/// </summary>
	void PickUp()
	{
		agent.movement.RotateToObject(item);
		agent.inventory.AddItem(invItem);
		item.pickingUp = true;
		item.DestroyMe();
		gc.audioHandler.Play(agent, "SelectItem");
	}

	void Done()
	{
		brain.RemoveAllSubgoals(this);
		SetGoalState("Completed");
		agent.SetGoGettingTarget(null);
		agent.SetDefaultGoal(agent.previousDefaultGoal);
	}

	public override void Terminate()
	{
		base.Terminate();
		brain.RemoveAllSubgoals(this);
	}
}
