using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;
using Xunit;

// Saved data with the game's small saved classes in it (issue 7), through SaveGame's and SaveLoad's own methods.
public class SaveTests : GameTest
{
	[Fact]
	public void SavedGameUnlocksAndControlsReadBackEqual()
	{
		Boot();
		InvItemLight item = new InvItemLight { itemNetID = 7, invItemID = 3, invItemName = "Banana", invItemCount = 2, weaponCode = weaponType.WeaponMelee, contents = { "Cocaine" }, chunks = { 4 } };
		SaveCharacterData character = new SaveCharacterData { characterName = "Jo", strength = 2, traits = { "Loud" }, items = { "Banana" } };
		SyringeReference syringe = new SyringeReference { myColor = "Red", myEffect = "Confused" };

		gc.sessionData.invItemList[0] = new List<InvItem> { gc.saveGame.GetItem(item) };
		gc.sessionData.customCharacterData[0] = character;
		gc.sessionData.syringeReferences = new List<SyringeReference> { syringe };
		gc.saveGame.Save();
		gc.sessionData.invItemList[0] = null;
		gc.sessionData.customCharacterData[0] = null;
		gc.sessionData.syringeReferences = null;
		gc.saveGame.Load(false, false);
		Assert.Equal(Json(item), Json(gc.saveGame.GetItemLight(gc.sessionData.invItemList[0][0])));
		Assert.Equal(Json(character), Json(gc.sessionData.customCharacterData[0]));
		Assert.Equal(Json(new[] { syringe }), Json(gc.sessionData.syringeReferences));

		Unlock unlock = gc.unlocks.GetUnlock("Floor2", "Floor");
		unlock.unlocked = true;
		unlock.progressList.Add("Floor1");
		gc.sessionDataBig.storedItem = item;
		gc.unlocks.SaveUnlockData();
		gc.sessionDataBig.storedItem = null;
		gc.unlocks.LoadUnlockData(false);
		Assert.Equal(Json(unlock), Json(gc.unlocks.tempUnlocks.Find(u => u.unlockName == "Floor2")));
		Assert.Equal(Json(item), Json(gc.sessionDataBig.storedItem));

		ControllerScheme keys = new ControllerScheme { leftKey = "J", attack = "Mouse0", item5 = "Alpha5" };
		gc.sessionDataBig.player1Keyboard = keys;
		gc.saveLoad.SaveTechSettings();
		gc.sessionDataBig.player1Keyboard = null;
		gc.saveLoad.LoadTechSettings(false);
		Assert.Equal(Json(keys), Json(gc.sessionDataBig.player1Keyboard));
		Assert.Equal(0, Errors.Exceptions);
	}

	// A save file that cannot be read: the load goes on to the backup, which holds the save before it.
	[Fact]
	public void UnreadableSavedGameLoadsItsBackup()
	{
		Boot();
		gc.sessionData.agentName[0] = "First";
		gc.saveGame.Save();
		gc.sessionData.agentName[0] = "Second";
		gc.saveGame.Save();
		File.WriteAllText(Path.Combine(DataDir, "CloudData", "SavedGame.dat"), "not a save");
		gc.sessionData.agentName[0] = null;

		gc.saveGame.Load(false, false);

		Assert.Equal("First", gc.sessionData.agentName[0]);
		Assert.Equal(0, Errors.Exceptions);
	}

	// A console build saves through ConsoleFunctions under the slot's name and hands the loaded data back to the load.
	[Fact]
	public void ConsoleBuildSavesAndLoadsThroughConsoleFunctionsInASaveSlot()
	{
		Boot();
		ConsoleFunctions console = new GameObject("ConsoleFunctions").AddComponent<ConsoleFunctions>();
		gc.consoleVersion = true;
		gc.consoleFunctions = console;
		console.RealAwake();
		gc.sessionDataBig.saveSlot = 2;
		gc.sessionData.agentName[0] = "Slot2";

		gc.saveGame.Save();
		gc.sessionData.agentName[0] = null;
		gc.saveGame.Load(false, false);

		Assert.Equal("Slot2", gc.sessionData.agentName[0]);
		Assert.False(File.Exists(Path.Combine(DataDir, "CloudData", "2_SavedGame.dat")));
		Assert.Equal(0, Errors.Exceptions);
	}

	static string Json(object value)
	{
		return JsonSerializer.Serialize(value, new JsonSerializerOptions { IncludeFields = true });
	}
}
