// Stand-in for Rewired's ReInput: the input manager holding players, controllers, actions and saved maps.
using System.Collections.Generic;

namespace Rewired
{
	public static class ReInput
	{
		public static readonly PlayerHelper players = new PlayerHelper();
		public static readonly ControllerHelper controllers = new ControllerHelper();
		public static readonly MappingHelper mapping = new MappingHelper();
		public static readonly UserDataStore userDataStore = new UserDataStore();

		// The game's input configuration has four players plus the system player.
		const int PlayerCount = 4;

		/// <summary>
		/// Host (tests): back to the start state: every button released, the keyboard and mouse on the
		/// first player with their default maps.
		/// </summary>
		public static void Reset()
		{
			foreach (Player p in players.Players)
			{
				p.ResetState();
			}
			players.SystemPlayer.ResetState();
			players.GetPlayer(0).controllers.AddController(ReInputControllersAccess.Keyboard, false);
			players.GetPlayer(0).controllers.AddController(ReInputControllersAccess.Mouse, false);
		}

		public sealed class PlayerHelper
		{
			readonly List<Player> list = new List<Player>();
			Player system;

			internal PlayerHelper()
			{
				for (int i = 0; i < PlayerCount; i++)
				{
					list.Add(new Player(i, "Player" + i));
				}
				system = new Player(9999999, "System");
				// The keyboard and mouse start on the first player (the game reads player 0's keyboard and mouse maps).
				list[0].controllers.AddController(ReInputControllersAccess.Keyboard, false);
				list[0].controllers.AddController(ReInputControllersAccess.Mouse, false);
			}

			public Player SystemPlayer
			{
				get { return system; }
			}

			internal IList<Player> Players
			{
				get { return list.AsReadOnly(); }
			}

			public Player GetPlayer(int playerId)
			{
				if (playerId == system.id)
				{
					return system;
				}
				if (playerId < 0 || playerId >= list.Count)
				{
					return null;
				}
				return list[playerId];
			}
		}

		public sealed class ControllerHelper
		{
			readonly List<Joystick> joysticks = new List<Joystick>();

			public IList<Joystick> Joysticks
			{
				get { return joysticks.AsReadOnly(); }
			}

			public int joystickCount
			{
				get { return joysticks.Count; }
			}
		}

		public sealed class MappingHelper
		{
			public IEnumerable<InputAction> ActionsInCategory(int categoryId)
			{
				foreach (InputAction action in InputConfig.Actions)
				{
					if (action.categoryId == categoryId)
					{
						yield return action;
					}
				}
			}
		}
	}

	// The single keyboard and mouse, made before the players so they can be assigned at start.
	static class ReInputControllersAccess
	{
		internal static readonly Keyboard Keyboard = new Keyboard();
		internal static readonly Mouse Mouse = new Mouse();
	}
}
