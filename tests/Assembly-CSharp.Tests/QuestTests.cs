using UnityEngine;
using Xunit;

// The level's quests: made when the level is set up, on the quest sheet, moved on by what happens to their
// targets, paying their reward.
public class QuestTests : GameTest
{
	[Fact]
	public void KillQuestOnTheSheetIsDoneWhenItsTargetDiesAndItsRewardReachesThePlayer()
	{
		StartFirstFloor();
		Quest quest = gc.quests.mainQuestList.Find(q => q.questType == "Kill");
		Assert.True(quest != null, string.Join(",", gc.quests.mainQuestList.ConvertAll(q => q.questType + ":" + q.questStatus + ":" + q.numTargets)));
		Agent target = (Agent)quest.questTarget1;
		string reward = quest.reward1.invItemName;
		Assert.False(gc.playerAgent.inventory.HasItem(reward));

		Do("action:QuestsK");
		QuestSlot slot = quest.questSlot;
		Assert.True(gc.mainGUI.questSheetScript.canvas.enabled);
		Assert.Same(quest, slot.quest);
		Assert.Same(quest.reward1, slot.questReward1.item);
		Assert.Equal("Accepted", quest.questStatus);
		// Closed again, as the open sheet pauses the game.
		Do("action:QuestsK");

		target.statusEffects.ChangeHealth(-10000f, gc.playerAgent);
		RunUntil(() => quest.questStatus == "Done", 30);
		EngineLoop.RunFrames(2);

		Assert.Equal("Done", quest.questStatus);
		Assert.True(gc.playerAgent.inventory.HasItem(reward), "the reward " + reward + " is not in the player's inventory");
		Do("action:QuestsK");
		Assert.Contains(gc.nameDB.GetName("QuestDone", "Interface"), slot.questStatus.text);
		Assert.Equal(0, Errors.Exceptions);
	}

	// A killed holder spills what it carried where it fell: the quest item, marked, lies on the floor, and picking it
	// up finishes the quest (seed "b" gives the first floor a KillAndRetrieve).
	[Fact]
	public void KilledHoldersQuestItemFallsMarkedAndPickingItUpFinishesTheQuest()
	{
		StartFirstFloor("b");
		Quest quest = gc.quests.mainQuestList.Find(q => q.questType == "KillAndRetrieve");
		Assert.NotNull(quest);
		Agent holder = (Agent)quest.questTarget1;
		string name = quest.targetItem.invItemName;
		Assert.True(holder.inventory.HasItem(name));

		holder.statusEffects.ChangeHealth(-10000f, gc.playerAgent);
		Item item = null;
		RunUntil(() => (item = gc.itemList.Find(i => i.invItem.invItemName == name)) != null && item.questObjectMarker != null, 120);
		Assert.True(item != null && item.questObjectMarker != null, "no marked " + name + " on the floor");
		Assert.False(holder.inventory.HasItem(name));

		item.Interact(gc.playerAgent);
		RunUntil(() => quest.questStatus == "Done", 30);
		Assert.Equal("Done", quest.questStatus);
		Assert.Equal(0, Errors.Exceptions);
	}

	// A quest with an ender is handed in on the quest sheet: the player accepts a delivery and, with the item given on
	// acceptance, the quest is Completed; the player talks to the receiver, picks Quest, and Interact on the sheet hands
	// it in: Done, the reward in the player's inventory.
	[Fact]
	public void CompletedQuestIsHandedInToItsEnderOnTheQuestSheet()
	{
		// Seed "e" gives the first floor a delivery.
		StartFirstFloor("e");
		Quest quest = gc.quests.mainQuestList.Find(q => q.questType == "Deliver");
		Assert.NotNull(quest);
		Agent player = gc.playerAgent;
		string reward = quest.reward1.invItemName;
		gc.quests.AddQuest(player, quest);
		RunUntil(() => quest.questStatus == "Completed", 30);
		Assert.Equal("Completed", quest.questStatus);

		quest.questEnder.Interact(player);
		Assert.Contains("Quest", quest.questEnder.buttons);
		quest.questEnder.PressedButton("Quest");
		EngineLoop.RunFrames(30);
		Assert.Same(quest, gc.mainGUI.questSheetScript.questSlot[3].quest);
		// The sheet's slide ends in a pause (MainGUI.AnimateInterface); Interact on the sheet still works.
		Assert.Equal(0f, Time.timeScale);
		Do("action:InteractK", 5);

		Assert.Equal("Done", quest.questStatus);
		Assert.True(player.inventory.HasItem(reward), "the reward " + reward + " is not in the player's inventory");
		Assert.Equal(0, Errors.Exceptions);
	}
}
