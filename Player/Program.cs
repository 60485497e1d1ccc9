// The start: does the engine's host part with the game's real classes. It builds the boot scene, builds each scene the
// game asks for from scenes/<name>.txt, runs frames, prints the engine's log and the texts of the active interface,
// and presses the keys and input actions given on the command line, in order, e.g.
//   dotnet run --project Player -- click:MainGUI/MainMenu/StartNewGame key:Escape action:Interact action:1:Interact button:Menu frames:60
// key: taps a key, button: a virtual button, action: a Rewired action (of player 0 unless a number is given), click: a
// button by its path (printed beside each text), frames: runs frames. After each step the frames run until the
// interface's texts settle, then they are printed. The exit code is 1 if the engine reported any exception.
using System;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Program
{
	// Frames are run until the interface's texts stay the same for this many frames (or MaxFrames pass).
	const int SettleFrames = 30;
	const int MaxFrames = 1800;

	static readonly string ScenesDir = Path.Combine(AppContext.BaseDirectory, "scenes");
	static ErrorCounter errors;
	static bool quit;

	static int Main(string[] args)
	{
		errors = new ErrorCounter(Console.Error);
		Console.SetError(errors);

		EngineLoop.SceneLoadRequested += BuildScene;
		Application.quitting += () => quit = true;
		if (!Run(() => SceneManager.LoadScene("StartScreen")) || !Run(Settle))
			return 1;

		foreach (string command in args)
		{
			if (quit)
				break;
			Console.WriteLine();
			Console.WriteLine("> " + command);
			if (!Run(() => Do(command)) || !Run(Settle))
				return 1;
		}
		if (quit)
			Console.WriteLine("[player] the game quit");
		else if (args.Length == 0)
			Console.WriteLine("[player] to go on, give commands: key:Return button:Name action:[player:]Name click:Path/To/Button frames:N");
		return errors.Exceptions > 0 ? 1 : 0;
	}

	internal static void BuildScene(string name)
	{
		string file = Path.Combine(ScenesDir, name + ".txt");
		Console.WriteLine("[player] building scene " + name + " from " + file);
		int before = SceneFile.ObjectCount;
		int prefabsBefore = SceneFile.PrefabObjectCount;
		SceneFile.Build(file);
		Console.WriteLine("[player] scene " + name + ": " + (SceneFile.ObjectCount - before) + " objects, "
			+ (SceneFile.PrefabObjectCount - prefabsBefore) + " new prefab objects");
	}

	// Runs host work; an exception that reaches the host (not one the engine logged and went on from) stops the run.
	static bool Run(Action action)
	{
		try
		{
			action();
			return true;
		}
		catch (CommandException e)
		{
			// A command the Player could not carry out (no such button, unknown key): said, and the run goes on.
			Console.WriteLine("[player] " + e.Message);
			return true;
		}
		catch (Exception e)
		{
			Console.Error.WriteLine("Exception: " + e);
			Console.WriteLine("[player] stopped: " + e.Message);
			return false;
		}
	}

	static void Do(string command)
	{
		int colon = command.IndexOf(':');
		string verb = colon < 0 ? command : command.Substring(0, colon);
		string arg = colon < 0 ? "" : command.Substring(colon + 1);
		switch (verb)
		{
			case "key":
				KeyCode key;
				if (!Enum.TryParse(arg, true, out key))
					throw new CommandException("no key named " + arg);
				Input.PressKey(key);
				EngineLoop.Frame();
				Input.ReleaseKey(key);
				EngineLoop.Frame();
				break;
			case "button":
				Input.PressButton(arg);
				EngineLoop.Frame();
				Input.ReleaseButton(arg);
				EngineLoop.Frame();
				break;
			case "action":
				int player = 0;
				int c2 = arg.IndexOf(':');
				if (c2 > 0 && int.TryParse(arg.Substring(0, c2), out player))
					arg = arg.Substring(c2 + 1);
				Rewired.ReInput.players.GetPlayer(player).TapButton(arg);
				EngineLoop.Frame();
				break;
			case "click":
				GameObject go = GameObject.Find(arg);
				Button b = go == null ? null : go.GetComponent<Button>();
				if (b == null)
					throw new CommandException("no active button at " + arg);
				if (!b.interactable)
					Console.WriteLine("[player] " + arg + " is not interactable now");
				b.OnSubmit(new BaseEventData(EventSystem.current));
				break;
			case "client":
				SecondClient.Do(arg);
				break;
			case "frames":
				int n;
				if (!int.TryParse(arg, out n))
					throw new CommandException("frames: needs a number");
				EngineLoop.RunFrames(n);
				break;
			default:
				throw new CommandException("unknown command " + command + " (key:, button:, action:, click:, frames:)");
		}
	}

	// Runs frames until the interface's texts stay the same, then prints them.
	static void Settle()
	{
		string last = null;
		int same = 0;
		for (int i = 0; i < MaxFrames && same < SettleFrames && !quit; i++)
		{
			EngineLoop.Frame();
			string now = InterfaceText();
			same = now == last ? same + 1 : 0;
			last = now;
		}
		if (last == null)
			return;
		Console.WriteLine();
		Console.WriteLine("[player] frame " + Time.frameCount + ", " + errors.Exceptions + " exceptions so far. Interface:");
		Console.Write(last);
	}

	// The shown Text components' texts, each with the button it belongs to (for click:).
	static string InterfaceText()
	{
		StringBuilder sb = new StringBuilder();
		foreach (Text t in UnityEngine.Object.FindObjectsOfType<Text>())
		{
			if (!t.isActiveAndEnabled || string.IsNullOrEmpty(t.text) || !Shown(t.transform))
				continue;
			Button b = t.GetComponentInParent<Button>();
			sb.Append("  ");
			if (b != null)
				sb.Append("[click:" + PathOf(b.transform) + "] ");
			sb.Append(t.text.Replace("\n", " / "));
			sb.Append('\n');
		}
		return sb.ToString();
	}

	// A text is drawn only when no canvas above it is switched off and no canvas group above it is clear.
	static bool Shown(Transform t)
	{
		for (; t != null; t = t.parent)
		{
			Canvas canvas = t.GetComponent<Canvas>();
			if (canvas != null && !canvas.enabled)
				return false;
			CanvasGroup group = t.GetComponent<CanvasGroup>();
			if (group != null && group.alpha <= 0f)
				return false;
		}
		return true;
	}

	static string PathOf(Transform t)
	{
		return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
	}

	// A command the Player cannot carry out.
	internal sealed class CommandException : Exception
	{
		public CommandException(string message) : base(message)
		{
		}
	}

	// Passes the engine's error stream through and counts the exceptions it reports.
	internal sealed class ErrorCounter : TextWriter
	{
		readonly TextWriter inner;
		public int Exceptions;

		public ErrorCounter(TextWriter inner)
		{
			this.inner = inner;
		}

		public override Encoding Encoding
		{
			get { return inner.Encoding; }
		}

		public override void WriteLine(string value)
		{
			if (value != null && value.StartsWith("Exception: "))
				Exceptions++;
			inner.WriteLine(value);
		}

		public override void Write(char value)
		{
			inner.Write(value);
		}

		public override void Flush()
		{
			inner.Flush();
		}
	}
}
