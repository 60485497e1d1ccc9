using System.IO;
using Xunit;

// The saved game's backup; the save and load of a run are in NextFloorTests.
public class SaveTests : GameTest
{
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
}
