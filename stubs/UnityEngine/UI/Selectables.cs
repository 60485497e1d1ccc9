// Stands in for the engine's UnityEngine.UI selectables (Selectable, Button, InputField, Scrollbar, ScrollRect): state is kept, events really run.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public struct SpriteState
	{
		public Sprite highlightedSprite;
	}

	public struct ColorBlock
	{
	}

	public class Selectable : UIBehaviour, IPointerDownHandler, ISelectHandler, IDeselectHandler
	{
		public bool interactable = true;

		// True while the event system has this object selected.
		protected bool hasSelection;

		public SpriteState spriteState;

		public virtual bool IsInteractable()
		{
			return interactable;
		}

		// Makes this the event system's selected object; the event system then calls the
		// select handlers of its components.
		public virtual void Select()
		{
			EventSystem es = EventSystem.current;
			if (es == null || es.alreadySelecting)
				return;
			es.SetSelectedGameObject(gameObject);
		}

		// A left press on an interactable selectable selects it.
		public virtual void OnPointerDown(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left)
				return;
			if (IsInteractable() && EventSystem.current != null && !EventSystem.current.alreadySelecting)
				EventSystem.current.SetSelectedGameObject(gameObject, eventData);
		}

		public virtual void OnSelect(BaseEventData eventData)
		{
			hasSelection = true;
		}

		public virtual void OnDeselect(BaseEventData eventData)
		{
			hasSelection = false;
		}

		// Automatic navigation: of the active, interactable selectables whose centre lies on the
		// dir side of this one, the one scoring highest on dot(dir, offset) / distance squared,
		// so nearer and straighter-ahead ones win. Null when there is none.
		public Selectable FindSelectable(Vector3 dir)
		{
			dir = dir.normalized;
			Vector3 pos = transform.position;
			Selectable best = null;
			float bestScore = float.NegativeInfinity;
			foreach (Selectable sel in FindObjectsOfType<Selectable>())
			{
				if (sel == this || !sel.isActiveAndEnabled || !sel.IsInteractable())
					continue;
				Vector3 offset = sel.transform.position - pos;
				float dot = Vector3.Dot(dir, offset);
				if (dot <= 0f)
					continue;
				float score = dot / offset.sqrMagnitude;
				if (score > bestScore)
				{
					bestScore = score;
					best = sel;
				}
			}
			return best;
		}

		public Selectable FindSelectableOnUp() { return FindSelectable(Vector3.up); }

		public Selectable FindSelectableOnDown() { return FindSelectable(-Vector3.up); }

		public Selectable FindSelectableOnRight() { return FindSelectable(Vector3.right); }

		public Selectable FindSelectableOnLeft() { return FindSelectable(-Vector3.right); }
	}

	public class Button : Selectable, IPointerClickHandler, ISubmitHandler
	{
		[System.Serializable]
		public class ButtonClickedEvent : UnityEvent { }

		private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

		public ButtonClickedEvent onClick
		{
			get { return m_OnClick; }
			set { m_OnClick = value; }
		}

		// A click runs the listeners only on an active, interactable button.
		private void Press()
		{
			if (!isActiveAndEnabled || !IsInteractable())
				return;
			m_OnClick.Invoke();
		}

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left)
				return;
			Press();
		}

		public virtual void OnSubmit(BaseEventData eventData)
		{
			Press();
		}
	}

	public class InputField : Selectable, ISubmitHandler
	{
		// Called when an edit ends (the field loses focus), as a scene's listeners are.
		[System.Serializable]
		public class SubmitEvent : UnityEvent { }

		// The host types by setting this.
		public string text = "";

		private SubmitEvent m_OnEndEdit = new SubmitEvent();

		public SubmitEvent onEndEdit { get { return m_OnEndEdit; } }

		private bool m_Focused;

		public bool isFocused { get { return m_Focused; } }

		// Takes keyboard focus, and becomes the event system's selected object if it is not yet.
		public void ActivateInputField()
		{
			if (!isActiveAndEnabled || !IsInteractable())
				return;
			m_Focused = true;
			EventSystem es = EventSystem.current;
			if (es != null && es.currentSelectedGameObject != gameObject && !es.alreadySelecting)
				es.SetSelectedGameObject(gameObject);
		}

		public void DeactivateInputField()
		{
			if (!m_Focused)
				return;
			m_Focused = false;
			m_OnEndEdit.Invoke();
		}

		// Selecting the field focuses it, losing the selection ends the edit.
		public override void OnSelect(BaseEventData eventData)
		{
			base.OnSelect(eventData);
			ActivateInputField();
		}

		public override void OnDeselect(BaseEventData eventData)
		{
			DeactivateInputField();
			base.OnDeselect(eventData);
		}

		public virtual void OnSubmit(BaseEventData eventData)
		{
			if (!m_Focused)
				ActivateInputField();
		}
	}

	public class Scrollbar : Selectable
	{
		private float m_Value;

		private float m_Size = 0.2f;

		// Position of the handle, 0 to 1.
		public float value
		{
			get { return m_Value; }
			set { m_Value = Mathf.Clamp01(value); }
		}

		// Handle size as a fraction of the bar, 0 to 1.
		public float size
		{
			get { return m_Size; }
			set { m_Size = Mathf.Clamp01(value); }
		}
	}

	[RequireComponent(typeof(RectTransform))]
	public class ScrollRect : UIBehaviour
	{
	}
}
