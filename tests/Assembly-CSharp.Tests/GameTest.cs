// Boots the game as the Player does: scenes built from Player/scenes by Player's own code, frames run by the engine
// stand-in, exceptions the engine logs counted, the game driven by the Player's own commands. The engine's state is
// static, so tests run one at a time, each on a reset engine and its own data folder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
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
		FreshStatics();
		DataDir = Directory.CreateTempSubdirectory("game-test-").FullName;
		Environment.SetEnvironmentVariable(Application.PersistentDataPathVariable, DataDir);
		stderr = Console.Error;
		Errors = new Program.ErrorCounter(stderr);
		Console.SetError(Errors);
		EngineLoop.SceneLoadRequested += Program.BuildScene;
	}

	// The game's statics start as in a fresh process, as each play does: the slots' auto-sort, which opening the gameplay
	// settings turns on, is off; the unlock counts, which a game counts once a process, are at zero.
	static void FreshStatics()
	{
		InvSlot.autoSort = false;
		Unlock.traitCountCharacterCreation = 0;
		Unlock.itemCountCharacterCreation = 0;
		Unlock.itemCountFree = 0;
	}

	// A new start of the game on the same data folder, to the main menu.
	protected void Restart()
	{
		EngineLoop.Reset();
		SceneFile.Forget();
		FreshStatics();
		Boot();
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

	// A command as the Player carries it out (Player/Program.cs), then the frames the game takes to answer it.
	protected static void Do(string command, int frames = 30)
	{
		Program.Do(command);
		EngineLoop.RunFrames(frames);
	}

	// A click on a button or input field by its path.
	protected static void Click(string path)
	{
		Do("click:" + path);
	}

	protected static string PathOf(Transform t)
	{
		return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
	}

	// The pointer over a spot of the playfield, again as the camera, which leans towards the pointer, moves.
	protected void PointAt(Vector3 at)
	{
		Camera cam = gc.playerAgent.agentCamera.actualCamera.ScreenCamera;
		for (int i = 0; i < 4; i++)
		{
			Vector3 s = cam.WorldToScreenPoint(at);
			Do(string.Format(CultureInfo.InvariantCulture, "mouse:{0},{1}", s.x, s.y), 10);
		}
	}

	// The player aims at the spot with the pointer and swings with the attack key.
	protected void Punch(Vector3 at)
	{
		PointAt(at);
		Do("action:AttackK", 0);
	}

	// The player holds the move keys that head it for where() until done() (or max frames), then lets go.
	protected void WalkTowards(Func<Vector2> where, Func<bool> done, int max)
	{
		Transform player = gc.playerAgent.tr;
		for (int i = 0; i < max && !done(); i++)
		{
			Vector2 way = where() - (Vector2)player.position;
			Program.Do((way.x > 0.1f ? "hold" : "release") + ":MoveRightK");
			Program.Do((way.x < -0.1f ? "hold" : "release") + ":MoveLeftK");
			Program.Do((way.y > 0.1f ? "hold" : "release") + ":MoveUpK");
			Program.Do((way.y < -0.1f ? "hold" : "release") + ":MoveDownK");
			EngineLoop.Frame();
		}
		foreach (string key in new[] { "MoveRightK", "MoveLeftK", "MoveUpK", "MoveDownK" })
			Program.Do("release:" + key);
	}

	protected void WalkTo(Vector2 spot)
	{
		WalkTowards(() => spot, () => Vector2.Distance(gc.playerAgent.tr.position, spot) < 0.2f, 600);
	}

	// Short steps of held move keys towards the point, each along the way the player's seeker finds from where the
	// player stands, until within reach; a step that gets nowhere presses Interact (a door in the way).
	protected void WalkByStepsTo(Vector3 to, float reach)
	{
		Agent p = gc.playerAgent;
		Vector3 last = p.tr.position;
		for (int step = 0; step < 300 && Vector2.Distance(p.tr.position, to) > reach; step++)
		{
			Pathfinding.Path path = null;
			p.GetComponent<Pathfinding.Seeker>().StartPath(p.tr.position, to, found => path = found);
			RunUntil(() => path != null, 10);
			Vector3 next = path != null && path.vectorPath.Count > 1 ? path.vectorPath.First(v => Vector2.Distance(v, p.tr.position) > 0.2f || v == path.vectorPath.Last()) : to;
			Vector2 d = next - p.tr.position;
			List<string> keys = new List<string>();
			if (Mathf.Abs(d.x) > 0.1f)
				keys.Add(d.x > 0f ? "MoveRightK" : "MoveLeftK");
			if (Mathf.Abs(d.y) > 0.1f)
				keys.Add(d.y > 0f ? "MoveUpK" : "MoveDownK");
			keys.ForEach(k => Program.Do("hold:" + k));
			Program.Do("frames:4");
			keys.ForEach(k => Program.Do("release:" + k));
			Program.Do("frames:2");
			if (Vector2.Distance(last, p.tr.position) < 0.01f)
				Program.Do("action:InteractK");
			last = p.tr.position;
		}
		Assert.True(Vector2.Distance(p.tr.position, to) <= reach, "the player did not get to " + to + ": " + p.tr.position);
	}

	// Frames until the condition holds (at most max).
	protected static void RunUntil(Func<bool> done, int max)
	{
		for (int i = 0; i < max && !done(); i++)
			EngineLoop.Frame();
	}

	// Frames until a level of a GameController other than before is set up.
	protected void WaitForLevel(GameController before)
	{
		RunUntil(() => gc != null && gc != before && gc.loadCompleteReally, 900);
		Assert.True(gc != null && gc != before && gc.loadCompleteReally, "the level was not set up");
	}

	// Boots to the menu and starts a run from it; the run's seed is fixed, so its levels and quests are the same each run.
	protected void StartHomeBase(string seed = "f")
	{
		Boot();
		gc.sessionDataBig.userSetSeed = seed;
		StartRun();
	}

	// New Game, Quick Start, 1 Player, as the menu starts a run: the home base, where the character is chosen.
	protected void StartRun()
	{
		Click("MainGUI/MainMenu/StartNewGame");
		Click("MainGUI/MainMenu/GameStartMenu/ScrollView/Content/QuickStartButton");
		Click("MainGUI/MainMenu/CharacterSelect/StartButton");
		RunUntil(() => gc != null && gc.loadCompleteReally && gc.levelType == "HomeBase", 900);
		Assert.True(gc != null && gc.loadCompleteReally && gc.levelType == "HomeBase", "the home base was not set up");
	}

	// To the run's first floor from the menu.
	protected void StartFirstFloor(string seed = "f")
	{
		StartHomeBase(seed);
		AcceptCharacter();
	}

	// The home base's character select accepted: the run's first floor.
	protected void AcceptCharacter()
	{
		GameController homeBase = gc;
		Click("CharacterSelectMenu/Player1/AcceptButton");
		WaitForLevel(homeBase);
		Assert.Equal("Normal", gc.levelType);
	}

	// In a game, the menu's Quit To Main Menu, confirmed: the title screen of a new MainGame.
	protected void QuitToMainMenu()
	{
		GameController game = gc;
		Do("button:Menu");
		Click("MainGUI/MainMenu/SettingsButton");
		Click("MainGUI/MainMenu/YesNoScreen/YesButton");
		RunUntil(() => gc != null && gc != game && gc.menuGUI.titleScreen, 300);
	}

	// The level's chunks and where they stand.
	protected static string Layout(GameController gc)
	{
		return string.Join(";", gc.loadLevel.levelChunks.Select(c => c.description + "@" + c.transform.position));
	}

	public void Dispose()
	{
		EngineLoop.SceneLoadRequested -= Program.BuildScene;
		EngineLoop.Reset();
		Console.SetError(stderr);
		Directory.Delete(DataDir, true);
	}
}
