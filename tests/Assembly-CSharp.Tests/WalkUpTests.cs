using System.Linq;
using UnityEngine;
using Xunit;

// Walking by short steps of the move keys, found from the playfield, up to an item to pick it up and behind a person to
// knock it out.
public class WalkUpTests : GameTest
{
	// Quick Start to floor 1 by the Player's commands: Accept, or a click on a character's slot.
	void StartFloor(string slot = null)
	{
		StartHomeBase();
		GameController homeBase = gc;
		Click(slot == null ? "CharacterSelectMenu/Player1/AcceptButton" : "CharacterSelectMenu/CharacterBoxes/CharacterSelectSlot (" + slot + ")");
		WaitForLevel(homeBase);
		Program.Do("frames:60");
	}

	// The nearest person that stands still.
	Agent StandingPerson()
	{
		return gc.agentList.Where(a => a.isPlayer == 0 && !a.dead && a.brain.Goals.Count > 0 && (a.brain.Goals[0].goalName == "Guard" || a.brain.Goals[0].goalName == "Idle"))
			.OrderBy(a => Vector2.Distance(a.tr.position, gc.playerAgent.tr.position)).First();
	}

	[Fact]
	public void FloorItemWalkedUpToIsPickedUp()
	{
		StartFloor();
		Item item = gc.itemList.OrderBy(i => Vector2.Distance(i.tr.position, gc.playerAgent.tr.position)).First();
		string name = item.invItem.invItemName;
		Assert.False(gc.playerAgent.inventory.HasItem(name));
		WalkByStepsTo(item.tr.position, 0.2f);
		Do("action:InteractK");
		Assert.True(gc.playerAgent.inventory.HasItem(name), "the " + name + " was not picked up");
		Assert.DoesNotContain(item, gc.itemList);
		Assert.Equal(0, Errors.Exceptions);
	}

	// The Doctor's chloroform knocks out a person it reaches from behind.
	[Fact]
	public void PersonChloroformedFromBehindIsKnockedOut()
	{
		StartFloor("1.6");
		Assert.Equal("ChloroformHankie", gc.playerAgent.inventory.equippedSpecialAbility.invItemName);
		Agent npc = StandingPerson();
		WalkByStepsTo(npc.tr.position - npc.tr.right * 0.5f, 0.15f);
		PointAt(npc.tr.position);
		Do("action:SpecialAbilityK");
		Assert.True(npc.knockedOut, npc.agentName + " was not knocked out");
		Assert.Equal(0, Errors.Exceptions);
	}
}
