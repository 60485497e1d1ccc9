using System.Globalization;
using UnityEngine;
using Xunit;

// The HUD's pieces: the dialogue box, an inventory slot, a cinematic.
public class HudTests : GameTest
{
	static void PressContinue()
	{
		Do("action:UISubmit", 0);
	}

	// A line is written out letter by letter; a continue press shows the rest at once, the next one finishes it.
	[Fact]
	public void DialogueTextIsWrittenOutAndFinishedByContinuePresses()
	{
		StartHomeBase();
		DialogueBox box = gc.dialogueBox;
		string line = "Welcome back. The doctor wants to see you before you head out again.";
		gc.mainGUI.ShowDialogueBox();
		box.StartCoroutine(box.ShowText(null, line));
		EngineLoop.RunFrames(5);
		string early = box.textFull.text;
		EngineLoop.RunFrames(5);

		Assert.True(box.writingText && !box.finished);
		Assert.True(early.Length > 0 && box.textFull.text.Length > early.Length && box.textFull.text.Length < line.Length);
		Assert.StartsWith(box.textFull.text, line);

		PressContinue();
		Assert.Equal(line, box.textFull.text);
		Assert.False(box.writingText);
		EngineLoop.RunFrames(10);
		Assert.False(box.finished);

		PressContinue();
		Assert.True(box.finished);
		Assert.Equal(0, Errors.Exceptions);
	}

	// The open inventory's slot shows the item in its place; with the pointer over it InvInterface shows the item's
	// tooltip, and a click uses the item (a banana is eaten: one fewer, shown in the slot).
	[Fact]
	public void InventorySlotShowsItsItemAndAClickOnItReachesTheInventoryInterface()
	{
		StartFirstFloor();
		InvInterface invInterface = gc.mainGUI.invInterface;
		InvItem item = gc.playerAgent.inventory.AddItem("Banana", 3);
		int index = gc.playerAgent.inventory.InvItemList.IndexOf(item);
		InvSlot slot = invInterface.Slots.Find(s => s.slotType == "Player" && s.slotNumber == index);
		// The pointer, left over the middle by the last click, is moved off before the inventory opens there.
		Do("mouse:0,0", 0);
		Do("action:InventoryK");

		Assert.Same(item, slot.item);
		Assert.Same(item.itemIcon, slot.itemImage.sprite);
		Assert.Equal("3", slot.itemCountText.text);

		Do(string.Format(CultureInfo.InvariantCulture, "mouse:{0},{1}", slot.tr.position.x, slot.tr.position.y), 1);
		Assert.Same(slot, invInterface.tooltipInvslot);
		Assert.True(invInterface.tooltipCanvas.enabled);

		gc.playerAgent.statusEffects.ChangeHealth(-30f);
		float health = gc.playerAgent.health;
		Do(string.Format(CultureInfo.InvariantCulture, "mouse:{0},{1}:0", slot.tr.position.x, slot.tr.position.y));

		Assert.Equal(2, item.invItemCount);
		Assert.Equal("2", slot.itemCountText.text);
		Assert.True(gc.playerAgent.health > health);
		Assert.Equal(0, Errors.Exceptions);
	}

	// A talk starts a cinematic that hides the interface, is read through with continue presses and ends, giving the
	// interface and the controls back.
	[Fact]
	public void CinematicStartsHidesTheInterfaceAndEnds()
	{
		StartFirstFloor();
		Agent doctor = gc.agentList.Find(a => a.isPlayer == 0 && !a.dead);
		gc.cinematics.DoctorAfterTutorial(doctor);

		Assert.True(gc.cinematic);
		Assert.True(gc.cinematics.interfaceHidden);
		Assert.False(gc.mainGUI.toolbar.activeSelf);
		Assert.Equal(1, gc.playerControl.cantPressGameplayButtonsCinematics[0]);

		for (int i = 0; i < 100 && gc.cinematic; i++)
		{
			EngineLoop.RunFrames(3);
			PressContinue();
		}

		Assert.False(gc.cinematic);
		Assert.False(gc.cinematics.interfaceHidden);
		Assert.True(gc.mainGUI.toolbar.activeSelf);
		Assert.Equal(0, gc.playerControl.cantPressGameplayButtonsCinematics[0]);
		Assert.Equal(0, Errors.Exceptions);
	}
}
