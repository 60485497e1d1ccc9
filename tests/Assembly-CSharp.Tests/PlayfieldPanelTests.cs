using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The playfield's panels: talk text, the object buttons of an NPC, the item buttons of the inventory and
// the buff row's armour box.
public class PlayfieldPanelTests : GameTest
{
	// T on a fresh level has nowhere to go: the player says so, and the line fades away and goes back to its pool.
	// Meanwhile a quest's target near the start (on this floor) has come into view and made the quest known: T now takes
	// the player to the chunk of a known quest.
	[Fact]
	public void TeleportToObjectiveSaysThereIsNowhereToGoUntilAQuestIsKnown()
	{
		StartFirstFloor("x");
		Agent player = gc.playerAgent;
		Do("action:TeleportToObjective");
		TalkText talk = player.talkText;
		Assert.True(talk != null && talk.isActive, "no talk text");
		Assert.Equal("E_CantTeleportNoDiscoveries", talk.myText.text);
		Assert.Same(gc.worldSpaceGUI.talkTextNest.transform, talk.tr.parent);
		RunUntil(() => player.talkText == null, 600);
		Assert.Null(player.talkText);

		RunUntil(() => gc.quests.mainQuestList.Exists(q => q.discovered), 300);
		Vector3 before = player.tr.position;
		Do("action:TeleportToObjective", 120);
		Assert.True(Vector2.Distance(before, player.tr.position) > 2f, "the player stayed at " + before);
		// It stands where its teleport to the known quest's chunk found room, nearer that chunk than before.
		Quest quest = player.lastTeleportedQuest;
		Assert.True(quest != null && quest.discovered, "no known quest was chosen");
		Assert.True(Vector2.Distance(player.lastTeleportedLocation, player.tr.position) < 0.1f);
		Assert.True(Vector2.Distance(quest.chosenChunk.transform.position, player.tr.position) < Vector2.Distance(quest.chosenChunk.transform.position, before));
		Assert.Equal(0, Errors.Exceptions);
	}

	// An NPC's menu shows its choices on the object buttons; a click on one reaches the NPC, which answers.
	[Fact]
	public void ObjectButtonClickReachesTheNpcWhichAnswers()
	{
		StartFirstFloor();
		Agent player = gc.playerAgent;
		player.inventory.AddItem("Money", 100);
		// One who guards no property of its own (an owner turns on a player on its floor).
		Agent npc = gc.agentList.Find(a => a.agentName == "GangbangerB" && a.ownerID == 0);
		// The player walks up to the NPC (on its patrol) from a tile away and, with no item on the floor nearer (Interact
		// would pick that up), presses Interact: the interaction helper's box reaches it.
		player.tr.position = npc.tr.position + new Vector3(0.96f, 0f, 0f);
		InteractionHelper helper = player.interactionHelper;
		WalkTowards(() => npc.tr.position, () => helper.closestObject == npc.agentHitboxScript.gameObject && helper.closestItem == null, 300);
		Do("action:InteractK", 20);
		Assert.Same(player, npc.interactingAgent);

		Assert.True(player.worldSpaceGUI.openedObjectButtons);
		Transform buttons = player.worldSpaceGUI.objectButtons.transform.GetChild(0);
		Assert.Equal("E_HireAsProtection - $40", buttons.GetChild(0).Find("Text").GetComponent<Text>().text);
		Assert.Equal("E_Done", buttons.GetChild(1).Find("Text").GetComponent<Text>().text);

		Click("WorldSpaceGUI/Scaler/ObjectButtons/Buttons/ObjectButton1");
		Assert.Same(player, npc.following);
		Assert.Equal("E_Joined", npc.talkText.myText.text);
		Assert.Equal(60, player.inventory.money.invItemCount);
		Assert.False(player.worldSpaceGUI.openedObjectButtons);
		Assert.False(player.worldSpaceGUI.objectButtons.GetComponent<Canvas>().enabled);
		Assert.Equal(0, Errors.Exceptions);
	}

	// A right click on the equipped weapon in the inventory opens its item buttons; Unequip puts the fist back.
	[Fact]
	public void EquippedWeaponIsUnequippedThroughItsItemButton()
	{
		StartFirstFloor();
		Agent player = gc.playerAgent;
		InvInterface invInterface = gc.mainGUI.invInterface;
		InvItem pistol = player.inventory.AddItem("Pistol", 1);
		player.inventory.EquipWeapon(pistol);
		Do("action:InventoryK", 20);
		InvSlot slot = invInterface.Slots.Find(s => s.slotType == "Player" && s.item == pistol);
		Transform button1 = invInterface.itemButtons.transform.Find("ItemButton1");
		RightClick(slot);

		Assert.True(gc.mainGUI.openedItemButtons);
		Assert.Equal(1f, invInterface.itemButtons.GetComponent<CanvasGroup>().alpha);
		Assert.Equal("E_Unequip", button1.Find("Text").GetComponent<Text>().text);
		Click("MainGUI/ItemButtons/ItemButton1");
		Assert.False(pistol.equipped);
		Assert.Equal("Fist", player.inventory.equippedWeapon.invItemName);
		Assert.False(invInterface.itemButtons.activeSelf);

		// Opened again, the buttons show once more (their canvases come back on).
		RightClick(slot);
		Assert.Equal("E_Equip", button1.Find("Text").GetComponent<Text>().text);
		Assert.True(button1.GetComponent<Canvas>().enabled);
		Assert.Equal(0, Errors.Exceptions);
	}

	static void RightClick(InvSlot slot)
	{
		Do(string.Format(CultureInfo.InvariantCulture, "mouse:{0},{1}:1", slot.tr.position.x, slot.tr.position.y), 20);
	}

	// Worn armour gets its own box in the buff row, showing the armour.
	[Fact]
	public void WornArmourGetsItsBoxInTheBuffRow()
	{
		StartFirstFloor();
		Agent player = gc.playerAgent;
		InvItem vest = player.inventory.AddItem("BulletproofVest", 1);
		player.inventory.EquipArmor(vest);
		EngineLoop.RunFrames(10);

		EquippedItemSlot box = player.inventory.buffDisplay.myArmors.Find(s => s.slotType == "ArmorSlot");
		Assert.True(box != null, "no armour box");
		Assert.Same(vest, box.item);
		Assert.Equal(0, Errors.Exceptions);
	}
}
