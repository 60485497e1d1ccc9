// Stand-in for Rewired's Player: actions pressed by the host and read back by the game.
using System.Collections.Generic;
using UnityEngine;

namespace Rewired
{
	/// <summary>
	/// One input user. The host drives it with PressButton / PressAxis / ReleaseButton / TapButton
	/// (by action name). The state is sampled once per engine frame (Time.frameCount), on the first
	/// read in that frame, so GetButtonDown / GetButtonUp are true for the whole frame after the
	/// change, as Rewired does when it updates before the scripts.
	/// </summary>
	public class Player
	{
		class ActionState
		{
			public bool held;                // what the host holds now
			public bool pressedSinceSample;  // a press happened since the last sample
			public bool releasedSinceSample; // a release happened since the last sample
			public bool value;               // sampled for this frame
			public bool prevValue;           // sampled for the previous frame
			public bool releasePending;      // a tap's release, shown in the frame after its press
			public float axis = 1f;          // the value an axis reads while held
		}

		readonly Dictionary<string, ActionState> states = new Dictionary<string, ActionState>();
		int sampledFrame = -1;
		bool sampledOnce;

		public readonly int id;
		public readonly string name;
		public readonly ControllerHelper controllers;

		internal Player(int id, string name)
		{
			this.id = id;
			this.name = name;
			controllers = new ControllerHelper(this);
		}

		ActionState State(string actionName)
		{
			ActionState s;
			if (!states.TryGetValue(actionName, out s))
			{
				s = new ActionState();
				states.Add(actionName, s);
			}
			return s;
		}

		void Sample()
		{
			int frame = Time.frameCount;
			if (sampledOnce && frame == sampledFrame)
			{
				return;
			}
			sampledOnce = true;
			sampledFrame = frame;
			foreach (ActionState s in states.Values)
			{
				s.prevValue = s.value;
				if (s.releasePending)
				{
					s.releasePending = false;
					s.value = s.held;
				}
				else if (s.pressedSinceSample && !s.held)
				{
					// Pressed and released between two frames: shown as held for one frame.
					s.value = true;
					s.releasePending = true;
				}
				else
				{
					s.value = s.held;
				}
				s.pressedSinceSample = false;
				s.releasedSinceSample = false;
			}
		}

		// ---- host side ----

		/// <summary>Host: holds the action's button down until ReleaseButton.</summary>
		public void PressButton(string actionName)
		{
			ActionState s = State(actionName);
			s.axis = 1f;
			if (!s.held)
			{
				s.held = true;
				s.pressedSinceSample = true;
			}
		}

		/// <summary>Host: holds an axis action at a value (-1 to 1) until ReleaseButton.</summary>
		public void PressAxis(string actionName, float value)
		{
			PressButton(actionName);
			State(actionName).axis = Mathf.Clamp(value, -1f, 1f);
		}

		/// <summary>Host: lets the action's button go.</summary>
		public void ReleaseButton(string actionName)
		{
			ActionState s = State(actionName);
			if (s.held)
			{
				s.held = false;
				s.releasedSinceSample = true;
			}
		}

		/// <summary>Host: presses and releases the button; the game sees it down for one frame.</summary>
		public void TapButton(string actionName)
		{
			PressButton(actionName);
			ReleaseButton(actionName);
		}

		internal void ResetState()
		{
			states.Clear();
			sampledOnce = false;
			controllers.ClearAllControllers();
		}

		// ---- game side ----

		public bool GetButton(string actionName)
		{
			Sample();
			ActionState s;
			return states.TryGetValue(actionName, out s) && s.value;
		}

		public bool GetButtonDown(string actionName)
		{
			Sample();
			ActionState s;
			return states.TryGetValue(actionName, out s) && s.value && !s.prevValue;
		}

		public bool GetButtonUp(string actionName)
		{
			Sample();
			ActionState s;
			return states.TryGetValue(actionName, out s) && !s.value && s.prevValue;
		}

		public bool GetAnyButtonDown()
		{
			Sample();
			foreach (ActionState s in states.Values)
			{
				if (s.value && !s.prevValue)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>A held button action reads as 1, a held axis as its value.</summary>
		public float GetAxis(string actionName)
		{
			Sample();
			ActionState s;
			if (!states.TryGetValue(actionName, out s))
			{
				return 0f;
			}
			return s.value ? s.axis : 0f;
		}

		/// <summary>The controllers assigned to this player and their maps.</summary>
		public sealed class ControllerHelper
		{
			readonly Player owner;
			readonly List<Controller> assigned = new List<Controller>();
			readonly List<Joystick> joysticks = new List<Joystick>();
			public readonly MapHelper maps;

			internal ControllerHelper(Player owner)
			{
				this.owner = owner;
				maps = new MapHelper(owner);
			}

			public IList<Joystick> Joysticks
			{
				get { return joysticks.AsReadOnly(); }
			}

			public void AddController(Controller controller, bool removeFromOtherPlayers)
			{
				if (controller == null)
				{
					return;
				}
				if (removeFromOtherPlayers)
				{
					foreach (Player p in ReInput.players.Players)
					{
						if (p != owner)
						{
							p.controllers.RemoveController(controller);
						}
					}
				}
				if (assigned.Contains(controller))
				{
					return;
				}
				assigned.Add(controller);
				Joystick joystick = controller as Joystick;
				if (joystick != null)
				{
					joysticks.Add(joystick);
				}
				maps.AddDefaultMaps(controller);
			}

			internal void RemoveController(Controller controller)
			{
				if (!assigned.Remove(controller))
				{
					return;
				}
				Joystick joystick = controller as Joystick;
				if (joystick != null)
				{
					joysticks.Remove(joystick);
				}
				maps.RemoveMaps(controller);
			}

			public void ClearAllControllers()
			{
				foreach (Controller c in assigned.ToArray())
				{
					RemoveController(c);
				}
			}

			public void ClearControllersOfType<T>() where T : Controller
			{
				foreach (Controller c in assigned.ToArray())
				{
					if (c is T)
					{
						RemoveController(c);
					}
				}
			}
		}

		/// <summary>The player's controller maps: one per assigned controller, category and layout.</summary>
		public sealed class MapHelper
		{
			readonly Player owner;
			readonly List<ControllerMap> list = new List<ControllerMap>();

			internal MapHelper(Player owner)
			{
				this.owner = owner;
			}

			internal IEnumerable<ControllerMap> AllMaps
			{
				get { return list; }
			}

			internal void AddDefaultMaps(Controller controller)
			{
				foreach (ControllerMap map in InputConfig.MakeDefaultMaps(controller))
				{
					list.Add(map);
				}
			}

			internal void RemoveMaps(Controller controller)
			{
				list.RemoveAll(m => m.controller == controller);
			}

			/// <summary>Replaces the maps of every assigned controller of that type by the configuration's defaults.</summary>
			public void LoadDefaultMaps(ControllerType controllerType)
			{
				List<Controller> controllers = new List<Controller>();
				foreach (ControllerMap map in list)
				{
					if (map.controllerType == controllerType && !controllers.Contains(map.controller))
					{
						controllers.Add(map.controller);
					}
				}
				foreach (Controller c in controllers)
				{
					RemoveMaps(c);
					AddDefaultMaps(c);
				}
			}

			public void SetMapsEnabled(bool state, ControllerType controllerType, string categoryName, string layoutName)
			{
				int categoryId = InputConfig.CategoryId(categoryName);
				int layoutId = InputConfig.LayoutId(layoutName);
				foreach (ControllerMap map in list)
				{
					if (map.controllerType == controllerType && map.categoryId == categoryId && map.layoutId == layoutId)
					{
						map.enabled = state;
					}
				}
			}

			public ControllerMap GetFirstMapInCategory(ControllerType controllerType, int controllerId, int categoryId)
			{
				foreach (ControllerMap map in list)
				{
					if (map.controllerType == controllerType && map.controllerId == controllerId && map.categoryId == categoryId)
					{
						return map;
					}
				}
				return null;
			}

			public ControllerMap GetFirstMapInCategory(ControllerType controllerType, int controllerId, string categoryName)
			{
				return GetFirstMapInCategory(controllerType, controllerId, InputConfig.CategoryId(categoryName));
			}
		}
	}
}
