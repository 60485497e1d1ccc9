// Boots the game as the Player does: scenes built from Player/scenes by Player's own code, frames run by the engine
// stand-in, exceptions the engine logs counted. The engine's state is static, so tests run one at a time, each on a
// reset engine and its own data folder.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	readonly TextWriter stderr;
	private protected readonly Program.ErrorCounter Errors;
	protected readonly string DataDir;

	protected GameTest()
	{
		EngineLoop.Reset();
		Rewired.ReInput.Reset();
		SceneFile.Forget();
		// The game's statics start as in a fresh process, as each play does: the slots' auto-sort, which opening the
		// gameplay settings turns on, is off.
		InvSlot.autoSort = false;
		DataDir = Directory.CreateTempSubdirectory("game-test-").FullName;
		Environment.SetEnvironmentVariable(Application.PersistentDataPathVariable, DataDir);
		stderr = Console.Error;
		Errors = new Program.ErrorCounter(stderr);
		Console.SetError(Errors);
		EngineLoop.SceneLoadRequested += BuildScene;
	}

	void BuildScene(string name)
	{
		Program.BuildScene(name);
		SceneBuilt(name);
	}

	// Runs once a scene is built, before its objects wake (as the engine sets a scene's fields before Awake).
	protected virtual void SceneBuilt(string name)
	{
	}

	protected GameController gc
	{
		get { return GameController.gameController; }
	}

	// From the boot scene to the main menu.
	protected void Boot()
	{
		SceneManager.LoadScene("StartScreen");
		EngineLoop.RunFrames(60);
	}

	public void Dispose()
	{
		EngineLoop.SceneLoadRequested -= BuildScene;
		EngineLoop.Reset();
		Console.SetError(stderr);
		Directory.Delete(DataDir, true);
	}
}
