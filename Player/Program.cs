// The start: does the engine's host part with the game's real classes. It builds the boot scene, builds each scene the
// game asks for from scenes/<name>.txt, runs frames, prints the engine's log and the texts of the active interface,
// and carries out the commands given on the command line, in order, e.g.
//   dotnet run --project Player -- click:MainGUI/MainMenu/StartNewGame key:Escape hold:MoveRightK frames:4 release:MoveRightK look
// key: taps a key, button: a virtual button, action: taps a Rewired action, hold:/release: keeps one pressed until
// released (of player 1 unless a number is given: action:2:Name; hold:2:MoveXJ:-1 holds an axis at a value), mouse:X,Y
// moves the pointer (screen pixels) and mouse:X,Y:B clicks mouse button B there, type: types into the focused input
// field, click: a button or input field by its path (printed beside each text; the Nth of same-named siblings is
// Name#N), moving the pointer over it first, frames: runs frames, look: prints what is on the playfield (with the mission
// markers and what they point at), twitch:Name:Text hands a Twitch viewer's chat line to the game's channel (what the
// game sends there is printed). A "-" among the commands reads more from standard input, one a line, each once the one
// before is done. Taps, clicks, typing and the rest run frames until the interface's texts settle, then print them;
// hold:, release:, mouse: without a click and look run no frames, frames:N runs exactly N (and prints the texts if they
// changed). The exit code is 1 if the engine reported any exception.
using System;
using System.Collections.Generic;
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
	const string Commands = "key:Return button:Name action:[player:]Name hold:[player:]Name[:value] release:[player:]Name "
		+ "mouse:X,Y[:button] type:Text click:Path/To/Button[#N] frames:N look twitch:Name:Text, - (more from standard input)";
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
			if (command == "-")
			{
				// The commands on standard input, one a line, each read once the one before is done (so that a step can
				// follow what the last look showed).
				for (string line; !quit && (line = Console.In.ReadLine()) != null;)
					if (line.Trim().Length > 0 && !Step(line.Trim()))
						return 1;
			}
			else if (!Step(command))
				return 1;
		}
		if (quit)
			Console.WriteLine("[player] the game quit");
		else if (args.Length == 0)
			Console.WriteLine("[player] to go on, give commands: " + Commands);
		return errors.Exceptions > 0 ? 1 : 0;
	}

	static bool Step(string command)
	{
		Console.WriteLine();
		Console.WriteLine("> " + command);
		return Run(() =>
		{
			if (Do(command))
				Settle();
		});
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

	// Carries out a command; true if the frames are then to run until the interface's texts settle.
	internal static bool Do(string command)
	{
		bool settle = true;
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
				InputPlayer(ref arg).TapButton(arg);
				EngineLoop.Frame();
				break;
			case "hold":
				// "Name:Value" holds an axis at that value.
				Rewired.Player holder = InputPlayer(ref arg);
				int c2 = arg.LastIndexOf(':');
				float value;
				if (c2 > 0 && float.TryParse(arg.Substring(c2 + 1), System.Globalization.NumberStyles.Float,
					System.Globalization.CultureInfo.InvariantCulture, out value))
					holder.PressAxis(arg.Substring(0, c2), value);
				else
					holder.PressButton(arg);
				settle = false;
				break;
			case "release":
				InputPlayer(ref arg).ReleaseButton(arg);
				settle = false;
				break;
			case "mouse":
				string[] parts = arg.Split(':');
				string[] xy = parts[0].Split(',');
				float x, y;
				int mouseButton = -1;
				if (xy.Length != 2 || !float.TryParse(xy[0], out x) || !float.TryParse(xy[1], out y)
					|| (parts.Length > 1 && !int.TryParse(parts[1], out mouseButton)))
					throw new CommandException("mouse: needs X,Y in screen pixels, and a button number to click");
				Input.mousePosition = new Vector3(x, y, 0f);
				settle = mouseButton >= 0;
				if (mouseButton >= 0)
				{
					EngineLoop.Frame();
					Input.PressMouseButton(mouseButton);
					EngineLoop.Frame();
					Input.ReleaseMouseButton(mouseButton);
					EngineLoop.Frame();
				}
				break;
			case "type":
				GameObject selected = EventSystem.current == null ? null : EventSystem.current.currentSelectedGameObject;
				InputField field = selected == null ? null : selected.GetComponent<InputField>();
				if (field == null || !field.isFocused)
					throw new CommandException("no input field has focus (click: one first)");
				foreach (char ch in arg)
				{
					field.text += ch;
					EngineLoop.Frame();
				}
				break;
			case "click":
				GameObject go = Find(arg);
				Selectable sel = go == null ? null : go.GetComponent<Selectable>();
				if (sel == null)
					throw new CommandException("no active button or input field at " + arg);
				// The pointer first moves over the target, as a real one does: the frame's pointer checks see it enter. Where
				// another part stands in front of it there (the stand-in lays no list out), the target is entered all the same.
				Vector3[] corners = new Vector3[4];
				RectTransform rect = go.transform as RectTransform;
				Vector3 centre = go.transform.position;
				if (rect != null)
				{
					rect.GetWorldCorners(corners);
					centre = (corners[0] + corners[2]) / 2f;
				}
				// A part of a panel in the world is on the screen where its player's camera shows it.
				WorldSpaceGUI world = go.GetComponentInParent<WorldSpaceGUI>();
				if (world != null && world.agent != null)
					centre = world.agent.agentCamera.actualCamera.ScreenCamera.WorldToScreenPoint(centre);
				PointerEventData pointer = new PointerEventData(EventSystem.current);
				pointer.position = Input.mousePosition = centre;
				EngineLoop.Frame();
				List<RaycastResult> hits = new List<RaycastResult>();
				if (EventSystem.current != null)
					EventSystem.current.RaycastAll(pointer, hits);
				if (hits.Count == 0 || hits[0].gameObject.GetComponentInParent<Selectable>() != sel)
					ExecuteEvents.Execute(go, pointer, ExecuteEvents.pointerEnterHandler);
				if (!sel.interactable)
					Console.WriteLine("[player] " + arg + " is not interactable now");
				if (sel is Button)
					((Button)sel).OnSubmit(new BaseEventData(EventSystem.current));
				else
					sel.OnPointerDown(new PointerEventData(EventSystem.current));
				break;
			case "client":
				SecondClient.Do(arg);
				break;
			case "frames":
				int n;
				if (!int.TryParse(arg, out n))
					throw new CommandException("frames: needs a number");
				EngineLoop.RunFrames(n);
				settle = false;
				string texts = InterfaceText();
				if (texts != printed)
					PrintInterface(texts);
				break;
			case "twitch":
				int c3 = arg.IndexOf(':');
				TwitchChatClient chat = TwitchChatClient.singleton;
				if (c3 <= 0)
					throw new CommandException("twitch: needs Name:Text");
				if (chat == null || chat.joinedChannels.Count == 0)
					throw new CommandException("the game has joined no Twitch channel");
				string channel = chat.joinedChannels[chat.joinedChannels.Count - 1];
				Console.WriteLine("[twitch] #" + channel + " " + arg.Substring(0, c3) + ": " + arg.Substring(c3 + 1));
				chat.ReceiveMessage(channel, arg.Substring(0, c3), arg.Substring(c3 + 1));
				EngineLoop.Frame();
				break;
			case "look":
				Look();
				settle = false;
				break;
			default:
				throw new CommandException("unknown command " + command + " (" + Commands + ")");
		}
		return settle;
	}

	// The object at a path as PathOf prints it: "Name#N" is the Nth child of that name of its parent.
	static GameObject Find(string path)
	{
		string[] parts = path.Split('/');
		int first = Array.FindIndex(parts, p => p.Contains('#'));
		if (first <= 0)
			return GameObject.Find(path);
		GameObject parent = GameObject.Find(string.Join("/", parts, 0, first));
		Transform t = parent == null ? null : parent.transform;
		for (int i = first; i < parts.Length && t != null; i++)
		{
			int hash = parts[i].LastIndexOf('#'), n;
			string name = parts[i];
			if (hash < 0 || !int.TryParse(name.Substring(hash + 1), out n))
				n = 1;
			else
				name = name.Substring(0, hash);
			Transform next = null;
			for (int c = 0; c < t.childCount && n > 0; c++)
				if (t.GetChild(c) != null && t.GetChild(c).name == name && --n == 0)
					next = t.GetChild(c);
			t = next;
		}
		return t != null && t.gameObject.activeInHierarchy ? t.gameObject : null;
	}

	// The Rewired player a command names ("2:Name" is player 2's action), 1 if none; arg is left with the action's name.
	static Rewired.Player InputPlayer(ref string arg)
	{
		int number = 1;
		int colon = arg.IndexOf(':');
		if (colon > 0 && int.TryParse(arg.Substring(0, colon), out number))
			arg = arg.Substring(colon + 1);
		Rewired.Player p = Rewired.ReInput.players.GetPlayer(number - 1);
		if (p == null)
			throw new CommandException("no input player " + number);
		return p;
	}

	// What the screen shows of the playfield: the players' agents, then the agents, objects and floor items in view; and
	// the music playing.
	static void Look()
	{
		GameController gc = GameController.gameController;
		if (gc == null || gc.playerAgent == null || !gc.loadComplete)
			throw new CommandException("no playfield is shown now");
		Camera cam = gc.playerAgent.agentCamera.actualCamera.ScreenCamera;
		Console.WriteLine("[player] the playfield, frame " + Time.frameCount + " (positions in the world, and on the screen in pixels):");
		foreach (Agent a in gc.playerAgentList)
		{
			StringBuilder items = new StringBuilder();
			foreach (InvItem item in a.inventory.InvItemList)
				if (!string.IsNullOrEmpty(item.invItemName))
					items.Append((items.Length > 0 ? ", " : "") + item.invItemName + (item.invItemCount > 1 ? " x" + item.invItemCount : "")
						+ (item == a.inventory.equippedWeapon ? " (equipped)" : ""));
			Console.WriteLine("  player " + a.agentName + Where(a.tr.position, cam) + ", health " + a.health + "/" + a.healthMax
				+ (a.dead ? ", dead" : "") + ", money " + (a.inventory.money == null ? 0 : a.inventory.money.invItemCount) + ", holds: " + (items.Length > 0 ? items.ToString() : "nothing")
				+ (a.inventory.equippedWeapon != null ? ", wields " + a.inventory.equippedWeapon.invItemName : "") + Ground(gc, a.tr.position));
		}
		foreach (Agent a in gc.agentList)
		{
			if (a.isPlayer != 0 || !OnScreen(a.tr.position, cam))
				continue;
			Goal goal = a.brain.Goals.Count > 0 ? a.brain.Goals[0] : null;
			string rel = a.relationships.GetRel(gc.playerAgent);
			Vector3 facing = a.tr.right;
			Console.WriteLine("  agent " + a.agentName + Where(a.tr.position, cam) + ", facing "
				+ Compass[((int)Mathf.Round(Mathf.Atan2(facing.y, facing.x) * Mathf.Rad2Deg / 45f) + 8) % 8] + ", health " + a.health + "/" + a.healthMax
				+ (a.dead ? (a.knockedOut ? ", knocked out" : ", dead") : "") + ", goal " + (goal == null ? "none" : goal.goalName != "" ? goal.goalName : goal.goalCode.ToString())
				+ ", to the player: " + (rel ?? "none") + (a.ownerID != 0 ? ", owner of property " + a.ownerID : "") + Ground(gc, a.tr.position));
		}
		foreach (ObjectReal o in gc.objectRealList)
			if (o != null && !o.destroyed && !o.notRealObject && OnScreen(o.tr.position, cam))
				Console.WriteLine("  object " + o.objectName + Where(o.tr.position, cam));
		foreach (Item i in gc.itemList)
			if (i != null && i.invItem != null && OnScreen(i.tr.position, cam))
				Console.WriteLine("  item " + i.invItem.invItemName + (i.invItem.invItemCount > 1 ? " x" + i.invItem.invItemCount : "")
					+ Where(i.tr.position, cam));
		// The mission markers shown over their targets, wherever those are.
		foreach (QuestMarkerText m in UnityEngine.Object.FindObjectsOfType<QuestMarkerText>())
			if (m.isActiveAndEnabled && m.playfieldObject != null && !string.IsNullOrEmpty(m.myText.text) && Shown(m.myText.transform))
				Console.WriteLine("  marker " + m.myText.text.Replace("\n", " / ") + " over " + (m.playfieldObject is Agent
					? "agent " + ((Agent)m.playfieldObject).agentName : "object " + m.playfieldObject.objectName) + Where(m.playfieldObject.tr.position, cam));
		// What is heard: the level's music.
		AudioSource music = gc.musicPlayer;
		Console.WriteLine("  music: " + (music != null && music.isPlaying ? music.clip.name + ", volume " + music.volume.ToString("0.00") : "none"));
	}

	static readonly string[] Compass = { "E", "NE", "N", "NW", "W", "SW", "S", "SE" };

	static bool OnScreen(Vector3 position, Camera cam)
	{
		Vector3 v = cam.WorldToViewportPoint(position);
		return v.x >= 0f && v.x <= 1f && v.y >= 0f && v.y <= 1f;
	}

	// The chunk a spot belongs to, and the property it is part of, if any.
	static string Ground(GameController gc, Vector3 position)
	{
		TileData tile = gc.tileInfo.GetTileData(position);
		return ", chunk " + tile.chunkID + (tile.owner != 0 ? ", on property " + tile.owner : "");
	}

	static string Where(Vector3 position, Camera cam)
	{
		Vector3 s = cam.WorldToScreenPoint(position);
		return string.Format(" at {0:0.00},{1:0.00} (screen {2:0},{3:0})", position.x, position.y, s.x, s.y);
	}

	// Runs frames until the interface's texts stay the same, then prints them.
	static void Settle()
	{
		string last = null;
		int same = 0;
		for (int i = 0; i < MaxFrames && same < SettleFrames && !quit; i++)
		{
			EngineLoop.Frame();
			PrintChatSent();
			string now = InterfaceText();
			same = now == last ? same + 1 : 0;
			last = now;
		}
		if (last != null)
			PrintInterface(last);
	}

	// The interface's texts last printed.
	static string printed;

	static void PrintInterface(string texts)
	{
		printed = texts;
		Console.WriteLine();
		Console.WriteLine("[player] frame " + Time.frameCount + ", " + (errors == null ? 0 : errors.Exceptions) + " exceptions so far. Interface:");
		Console.Write(texts);
	}

	// What the game sent to its Twitch channel since last time.
	static TwitchChatClient chatSeen;
	static int chatSentSeen;

	static void PrintChatSent()
	{
		TwitchChatClient chat = TwitchChatClient.singleton;
		if (chat != chatSeen)
		{
			chatSeen = chat;
			chatSentSeen = 0;
		}
		for (; chat != null && chatSentSeen < chat.sentMessages.Count; chatSentSeen++)
			Console.WriteLine("[twitch] #" + chat.sentMessages[chatSentSeen].Key + " the game: " + chat.sentMessages[chatSentSeen].Value);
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
			// A slot's icon shows its item.
			InvSlot slot = b == null ? null : b.GetComponent<InvSlot>();
			if (slot != null && slot.item != null && !string.IsNullOrEmpty(slot.item.invItemName) && slot.itemImage != null && slot.itemImage.enabled)
				sb.Append("(" + slot.item.invItemName + ") ");
			sb.Append(t.text.Replace("\n", " / "));
			sb.Append('\n');
		}
		// An input field shows what is typed in it.
		foreach (InputField f in UnityEngine.Object.FindObjectsOfType<InputField>())
		{
			if (f.isActiveAndEnabled && Shown(f.transform))
				sb.Append("  [click:" + PathOf(f.transform) + "] (input field" + (f.isFocused ? ", focused" : "") + ") " + f.text + "\n");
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

	// The Nth of same-named siblings has "#N" after its name (the first none).
	static string PathOf(Transform t)
	{
		if (t.parent == null)
			return t.name;
		int n = 1;
		for (int c = 0; t.parent.GetChild(c) != t; c++)
			if (t.parent.GetChild(c) != null && t.parent.GetChild(c).name == t.name)
				n++;
		return PathOf(t.parent) + "/" + t.name + (n > 1 ? "#" + n : "");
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
