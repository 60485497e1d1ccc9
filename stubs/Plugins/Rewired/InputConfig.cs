// Stand-in for the Rewired Input Manager's configuration data (actions, map categories, layouts and the default
// keyboard, mouse and gamepad maps) that the game's scene would hold. The entry order of each default map is the
// order the game reads by position (see MenuGUI.SetControlText and WorldSpaceGUI).
using System.Collections.Generic;

namespace Rewired
{
	static class InputConfig
	{
		static readonly string[] Categories = { "Default", "Keyboard", "Gamepad" };
		static readonly string[] Layouts = { "Default" };

		static readonly List<InputAction> actions = new List<InputAction>();
		static readonly Dictionary<string, InputAction> byName = new Dictionary<string, InputAction>();

		struct Binding
		{
			public string action;
			public string element;
			public ControllerElementType type;

			public Binding(string action, string element, ControllerElementType type)
			{
				this.action = action;
				this.element = element;
				this.type = type;
			}
		}

		const ControllerElementType B = ControllerElementType.Button;
		const ControllerElementType A = ControllerElementType.Axis;

		// 0 left, 1 right, 2 down, 3 up, 4-8 item slots, 9 health, 10 interact, 11 inventory, 12 quests, 13 stats.
		static readonly Binding[] KeyboardLayout =
		{
			new Binding("MoveLeftK", "A", B),
			new Binding("MoveRightK", "D", B),
			new Binding("MoveDownK", "S", B),
			new Binding("MoveUpK", "W", B),
			new Binding("Item1K", "1", B),
			new Binding("Item2K", "2", B),
			new Binding("Item3K", "3", B),
			new Binding("Item4K", "4", B),
			new Binding("Item5K", "5", B),
			new Binding("UseHealthK", "H", B),
			new Binding("InteractK", "E", B),
			new Binding("InventoryK", "Tab", B),
			new Binding("QuestsK", "Q", B),
			new Binding("StatsK", "C", B),
			new Binding("TeleportToObjective", "T", B),
			new Binding("ExtraInfo", "Left Shift", B),
			new Binding("ModifierK", "Left Control", B),
			new Binding("ChatK", "Return", B),
			new Binding("Menu", "Escape", B),
		};

		// 0 attack, 1 special ability, 2 previous item, 3 next item.
		static readonly Binding[] MouseLayout =
		{
			new Binding("AttackK", "Left Mouse Button", B),
			new Binding("SpecialAbilityK", "Right Mouse Button", B),
			new Binding("SelectPrevK", "Mouse Wheel -", A),
			new Binding("SelectNextK", "Mouse Wheel +", A),
		};

		// 0-3 d-pad select, 6 interact, 7 cancel, 8 inventory, 9 quests, 10 stats, 17 use health, 18 attack.
		static readonly Binding[] GamepadLayout =
		{
			new Binding("SelectUpJ", "D-Pad Up", B),
			new Binding("SelectDownJ", "D-Pad Down", B),
			new Binding("SelectLeftJ", "D-Pad Left", B),
			new Binding("SelectRightJ", "D-Pad Right", B),
			new Binding("MoveXJ", "Left Stick X", A),
			new Binding("MoveYJ", "Left Stick Y", A),
			new Binding("InteractJ", "A", B),
			new Binding("CancelJ", "B", B),
			new Binding("InventoryJ", "Y", B),
			new Binding("QuestsJ", "Back", B),
			new Binding("StatsJ", "X", B),
			new Binding("MenuJJ", "Start", B),
			new Binding("SelectPrevJ", "Left Shoulder", B),
			new Binding("SelectNextJ", "Right Shoulder", B),
			new Binding("AimXJ", "Right Stick X", A),
			new Binding("AimYJ", "Right Stick Y", A),
			new Binding("SpecialAbilityJ", "Left Trigger", A),
			new Binding("UseHealthJ", "Left Stick Button", B),
			new Binding("AttackJ", "Right Trigger", A),
		};

		static InputConfig()
		{
			AddActions(KeyboardLayout);
			AddActions(MouseLayout);
			AddActions(GamepadLayout);
		}

		static void AddActions(Binding[] layout)
		{
			foreach (Binding b in layout)
			{
				if (byName.ContainsKey(b.action))
				{
					continue;
				}
				InputAction action = b.type == A
					? new InputAction(actions.Count, b.action, 0, b.action + " +", b.action + " -")
					: new InputAction(actions.Count, b.action, 0, b.action, string.Empty);
				actions.Add(action);
				byName.Add(action.name, action);
			}
		}

		internal static IEnumerable<InputAction> Actions
		{
			get { return actions; }
		}

		internal static InputAction FindAction(string name)
		{
			InputAction action;
			return name != null && byName.TryGetValue(name, out action) ? action : null;
		}

		internal static int CategoryId(string name)
		{
			return System.Array.IndexOf(Categories, name);
		}

		internal static int LayoutId(string name)
		{
			return System.Array.IndexOf(Layouts, name);
		}

		/// <summary>A controller's maps as assigned: its layout in the "Default" category and in its own one.</summary>
		internal static IEnumerable<ControllerMap> MakeDefaultMaps(Controller controller)
		{
			Binding[] layout;
			int ownCategory;
			switch (controller.type)
			{
			case ControllerType.Keyboard:
				layout = KeyboardLayout;
				ownCategory = CategoryId("Keyboard");
				break;
			case ControllerType.Mouse:
				layout = MouseLayout;
				ownCategory = CategoryId("Keyboard");
				break;
			default:
				layout = GamepadLayout;
				ownCategory = CategoryId("Gamepad");
				break;
			}
			yield return MakeMap(controller, CategoryId("Default"), layout);
			yield return MakeMap(controller, ownCategory, layout);
		}

		static ControllerMap MakeMap(Controller controller, int categoryId, Binding[] layout)
		{
			ControllerMap map = new ControllerMap(controller, categoryId, LayoutId("Default"), true);
			for (int i = 0; i < layout.Length; i++)
			{
				map.Add(new ActionElementMap(i, FindAction(layout[i].action).id, layout[i].type, layout[i].element));
			}
			return map;
		}
	}
}
