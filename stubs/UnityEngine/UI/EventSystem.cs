// Stands in for the engine's UnityEngine.EventSystems module: event system, event data, handler interfaces, input modules, ExecuteEvents.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler { }
	public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
	public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IScrollHandler : IEventSystemHandler { void OnScroll(PointerEventData eventData); }
	public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
	public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }
	public interface ISubmitHandler : IEventSystemHandler { void OnSubmit(BaseEventData eventData); }

	// Base of the engine's UI components.
	public abstract class UIBehaviour : MonoBehaviour
	{
	}

	public class BaseEventData
	{
		public BaseEventData(EventSystem eventSystem) { }
	}

	public class PointerEventData : BaseEventData
	{
		public enum InputButton { Left = 0, Right = 1, Middle = 2 }

		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

		public InputButton button;

		// Screen position of the pointer, in pixels.
		public Vector2 position;

		public Vector2 scrollDelta;

		// The object the pointer is over, and the one that took the press.
		public GameObject pointerEnter;
		public GameObject pointerPress;
	}

	public struct RaycastResult
	{
		public GameObject gameObject;

		// Draw order of the hit graphic: higher is in front.
		public int depth;

		public int sortingOrder;
	}

	public abstract class BaseRaycaster : UIBehaviour
	{
		internal static readonly List<BaseRaycaster> all = new List<BaseRaycaster>();

		public abstract void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList);

		protected virtual void OnEnable()
		{
			if (!all.Contains(this))
				all.Add(this);
		}

		protected virtual void OnDisable()
		{
			all.Remove(this);
		}
	}

	public class EventSystem : UIBehaviour
	{
		private static readonly List<EventSystem> m_EventSystems = new List<EventSystem>();

		// The enabled event system the UI uses (the first one enabled).
		public static EventSystem current
		{
			get { return m_EventSystems.Count > 0 ? m_EventSystems[0] : null; }
			set
			{
				int index = m_EventSystems.IndexOf(value);
				if (index >= 0)
				{
					m_EventSystems.RemoveAt(index);
					m_EventSystems.Insert(0, value);
				}
			}
		}

		private GameObject m_CurrentSelected;

		private bool m_SelectionGuard;

		private BaseInputModule m_CurrentInputModule;

		public GameObject currentSelectedGameObject { get { return m_CurrentSelected; } }

		// True while a selection change is sending its deselect/select events.
		public bool alreadySelecting { get { return m_SelectionGuard; } }

		public void SetSelectedGameObject(GameObject selected)
		{
			SetSelectedGameObject(selected, new BaseEventData(this));
		}

		// Deselects the old object and selects the new one, calling IDeselectHandler and
		// ISelectHandler on their components.
		public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
		{
			if (m_SelectionGuard)
			{
				Debug.LogError("Attempting to select " + selected + "while already selecting an object.");
				return;
			}
			m_SelectionGuard = true;
			if (selected == m_CurrentSelected)
			{
				m_SelectionGuard = false;
				return;
			}
			ExecuteEvents.Execute(m_CurrentSelected, pointer, ExecuteEvents.deselectHandler);
			m_CurrentSelected = selected;
			ExecuteEvents.Execute(m_CurrentSelected, pointer, ExecuteEvents.selectHandler);
			m_SelectionGuard = false;
		}

		// Asks every enabled raycaster what is under the pointer; front-most first.
		public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
		{
			raycastResults.Clear();
			foreach (BaseRaycaster raycaster in BaseRaycaster.all.ToArray())
			{
				if (raycaster != null && raycaster.isActiveAndEnabled)
					raycaster.Raycast(eventData, raycastResults);
			}
			// Stable: higher canvas sorting order first, then the later-drawn (front) graphic.
			List<RaycastResult> sorted = raycastResults.OrderByDescending(h => h.sortingOrder).ThenByDescending(h => h.depth).ToList();
			raycastResults.Clear();
			raycastResults.AddRange(sorted);
		}

		protected virtual void OnEnable()
		{
			if (!m_EventSystems.Contains(this))
				m_EventSystems.Add(this);
		}

		protected virtual void OnDisable()
		{
			if (m_CurrentInputModule != null)
			{
				m_CurrentInputModule.DeactivateModule();
				m_CurrentInputModule = null;
			}
			m_EventSystems.Remove(this);
		}

		// Each frame the current event system lets its first enabled input module process input.
		protected virtual void Update()
		{
			if (current != this)
				return;
			BaseInputModule module = null;
			foreach (BaseInputModule m in GetComponents<BaseInputModule>())
			{
				if (m != null && m.isActiveAndEnabled)
				{
					module = m;
					break;
				}
			}
			if (module != m_CurrentInputModule)
			{
				if (m_CurrentInputModule != null)
					m_CurrentInputModule.DeactivateModule();
				m_CurrentInputModule = module;
			}
			if (m_CurrentInputModule != null)
				m_CurrentInputModule.Process();
		}
	}

	public abstract class BaseInputModule : UIBehaviour
	{
		protected EventSystem eventSystem { get { return GetComponent<EventSystem>(); } }

		public abstract void Process();

		// Called when another module takes over, or the event system is disabled.
		public virtual void DeactivateModule()
		{
		}
	}

	public abstract class PointerInputModule : BaseInputModule
	{
	}

	// Mouse and keyboard: hover enter/exit, press, click, scroll, and Return submitting to the
	// selected object. Input comes from UnityEngine.Input, which the host presses.
	public class StandaloneInputModule : PointerInputModule
	{
		private PointerEventData m_Pointer;

		private readonly List<RaycastResult> m_Hits = new List<RaycastResult>();

		public override void Process()
		{
			EventSystem es = eventSystem;
			if (es == null)
				return;
			if (es.currentSelectedGameObject != null && Input.GetKeyDown(KeyCode.Return))
				ExecuteEvents.Execute(es.currentSelectedGameObject, new BaseEventData(es), ExecuteEvents.submitHandler);
			ProcessMouse(es);
		}

		private void ProcessMouse(EventSystem es)
		{
			if (m_Pointer == null)
				m_Pointer = new PointerEventData(es);
			PointerEventData data = m_Pointer;
			data.position = Input.mousePosition;
			es.RaycastAll(data, m_Hits);
			GameObject over = m_Hits.Count > 0 ? m_Hits[0].gameObject : null;
			HandleEnterAndExit(data, over);
			for (int b = 0; b < 3; b++)
			{
				data.button = (PointerEventData.InputButton)b;
				if (Input.GetMouseButtonDown(b))
					Press(es, data, over);
				if (Input.GetMouseButtonUp(b))
					Release(data, over);
			}
			float wheel = Input.GetAxis("Mouse ScrollWheel");
			if (wheel != 0f && over != null)
			{
				data.scrollDelta = new Vector2(0f, wheel);
				ExecuteEvents.ExecuteHierarchy(over, data, ExecuteEvents.scrollHandler);
			}
			data.scrollDelta = Vector2.zero;
		}

		private void Press(EventSystem es, PointerEventData data, GameObject over)
		{
			// Pressing somewhere that is not the selected object drops the selection; a
			// selectable under the pointer then selects itself in OnPointerDown.
			if (ExecuteEvents.GetEventHandler<ISelectHandler>(over) != es.currentSelectedGameObject)
				es.SetSelectedGameObject(null, data);
			ExecuteEvents.ExecuteHierarchy(over, data, ExecuteEvents.pointerDownHandler);
			data.pointerPress = ExecuteEvents.GetEventHandler<IPointerClickHandler>(over);
		}

		private void Release(PointerEventData data, GameObject over)
		{
			GameObject clickHandler = ExecuteEvents.GetEventHandler<IPointerClickHandler>(over);
			if (data.pointerPress != null && data.pointerPress == clickHandler)
				ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerClickHandler);
			data.pointerPress = null;
		}

		// Sends exit to the objects (and parents) the pointer left and enter to those it reached.
		private void HandleEnterAndExit(PointerEventData data, GameObject over)
		{
			if (over == data.pointerEnter)
				return;
			List<GameObject> oldChain = Chain(data.pointerEnter);
			List<GameObject> newChain = Chain(over);
			foreach (GameObject go in oldChain)
			{
				if (!newChain.Contains(go))
					ExecuteEvents.Execute(go, data, ExecuteEvents.pointerExitHandler);
			}
			data.pointerEnter = over;
			foreach (GameObject go in newChain)
			{
				if (!oldChain.Contains(go))
					ExecuteEvents.Execute(go, data, ExecuteEvents.pointerEnterHandler);
			}
		}

		private static List<GameObject> Chain(GameObject go)
		{
			List<GameObject> chain = new List<GameObject>();
			for (Transform t = go != null ? go.transform : null; t != null; t = t.parent)
				chain.Add(t.gameObject);
			return chain;
		}

		public override void DeactivateModule()
		{
			if (m_Pointer != null)
			{
				HandleEnterAndExit(m_Pointer, null);
				m_Pointer.pointerPress = null;
			}
		}
	}

	public static class ExecuteEvents
	{
		public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

		public static EventFunction<IPointerEnterHandler> pointerEnterHandler { get { return (h, d) => h.OnPointerEnter((PointerEventData)d); } }
		public static EventFunction<IPointerExitHandler> pointerExitHandler { get { return (h, d) => h.OnPointerExit((PointerEventData)d); } }
		public static EventFunction<IPointerDownHandler> pointerDownHandler { get { return (h, d) => h.OnPointerDown((PointerEventData)d); } }
		public static EventFunction<IPointerClickHandler> pointerClickHandler { get { return (h, d) => h.OnPointerClick((PointerEventData)d); } }
		public static EventFunction<IScrollHandler> scrollHandler { get { return (h, d) => h.OnScroll((PointerEventData)d); } }
		public static EventFunction<ISelectHandler> selectHandler { get { return (h, d) => h.OnSelect(d); } }
		public static EventFunction<IDeselectHandler> deselectHandler { get { return (h, d) => h.OnDeselect(d); } }
		public static EventFunction<ISubmitHandler> submitHandler { get { return (h, d) => h.OnSubmit(d); } }

		// The components of target that handle T and are active and enabled.
		private static List<T> Handlers<T>(GameObject target) where T : IEventSystemHandler
		{
			List<T> handlers = new List<T>();
			if (target == null)
				return handlers;
			foreach (Component c in target.GetComponents<Component>())
			{
				if (!(c is T))
					continue;
				Behaviour b = c as Behaviour;
				if (b != null && !b.isActiveAndEnabled)
					continue;
				handlers.Add((T)(object)c);
			}
			return handlers;
		}

		// Calls functor on each handler of T on target; true if there was one.
		public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
		{
			List<T> handlers = Handlers<T>(target);
			foreach (T handler in handlers)
			{
				try
				{
					functor(handler, eventData);
				}
				catch (Exception e)
				{
					Debug.LogError(e.ToString());
				}
			}
			return handlers.Count > 0;
		}

		// Sends the event to the first object from target up through its parents that handles T.
		public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> callbackFunction) where T : IEventSystemHandler
		{
			for (Transform t = root != null ? root.transform : null; t != null; t = t.parent)
			{
				if (Execute(t.gameObject, eventData, callbackFunction))
					return t.gameObject;
			}
			return null;
		}

		// The first object from root up through its parents that handles T.
		public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
		{
			for (Transform t = root != null ? root.transform : null; t != null; t = t.parent)
			{
				if (Handlers<T>(t.gameObject).Count > 0)
					return t.gameObject;
			}
			return null;
		}
	}
}
