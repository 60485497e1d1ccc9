// Stand-in for Rewired's controller maps: which element of a controller drives which action.
using System.Collections.Generic;

namespace Rewired
{
	public enum ControllerElementType
	{
		Axis = 0,
		Button = 1
	}

	public class ControllerMap
	{
		readonly List<ActionElementMap> maps = new List<ActionElementMap>();

		internal readonly Controller controller;
		public readonly int categoryId;
		public readonly int layoutId;
		public bool enabled;

		internal ControllerMap(Controller controller, int categoryId, int layoutId, bool enabled)
		{
			this.controller = controller;
			this.categoryId = categoryId;
			this.layoutId = layoutId;
			this.enabled = enabled;
		}

		public ControllerType controllerType
		{
			get { return controller.type; }
		}

		public int controllerId
		{
			get { return controller.id; }
		}

		/// <summary>Every binding of the map, in the configured order.</summary>
		public IEnumerable<ActionElementMap> AllMaps
		{
			get { return maps; }
		}

		internal void Add(ActionElementMap aem)
		{
			maps.Add(aem);
		}

		public ActionElementMap GetFirstElementMapWithAction(string actionName)
		{
			InputAction action = InputConfig.FindAction(actionName);
			if (action == null)
			{
				return null;
			}
			foreach (ActionElementMap aem in maps)
			{
				if (aem.actionId == action.id)
				{
					return aem;
				}
			}
			return null;
		}

		public ActionElementMap GetFirstButtonMapWithAction(string actionName)
		{
			InputAction action = InputConfig.FindAction(actionName);
			if (action == null)
			{
				return null;
			}
			foreach (ActionElementMap aem in maps)
			{
				if (aem.actionId == action.id && aem.elementType == ControllerElementType.Button)
				{
					return aem;
				}
			}
			return null;
		}
	}

	public class ActionElementMap
	{
		public readonly int id;
		public int actionId;
		public readonly ControllerElementType elementType;
		public string elementIdentifierName;

		internal ActionElementMap(int id, int actionId, ControllerElementType elementType, string elementIdentifierName)
		{
			this.id = id;
			this.actionId = actionId;
			this.elementType = elementType;
			this.elementIdentifierName = elementIdentifierName;
		}
	}

	public class InputAction
	{
		public readonly int id;
		public readonly string name;
		public readonly int categoryId;
		public readonly string positiveDescriptiveName;
		public readonly string negativeDescriptiveName;

		internal InputAction(int id, string name, int categoryId, string positiveDescriptiveName, string negativeDescriptiveName)
		{
			this.id = id;
			this.name = name;
			this.categoryId = categoryId;
			this.positiveDescriptiveName = positiveDescriptiveName;
			this.negativeDescriptiveName = negativeDescriptiveName;
		}
	}
}
