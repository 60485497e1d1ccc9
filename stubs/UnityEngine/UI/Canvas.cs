// Stands in for the engine's canvas and layout parts (Canvas, CanvasGroup, CanvasScaler, GraphicRaycaster, ContentSizeFitter, LayoutRebuilder): values are kept, a root screen-space canvas covers the screen, pointer hits are found.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public enum TextAnchor
	{
		UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight
	}

	public enum RenderMode
	{
		ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace
	}

	[RequireComponent(typeof(RectTransform))]
	public sealed class Canvas : Behaviour
	{
		public bool overrideSorting;

		public int sortingOrder;

		// The scene data marks the canvases that stand in the world (made at the root and placed there by the game).
		public RenderMode renderMode;

		// A root canvas drawn over the screen covers it: its rectangle is the screen's, its centre at the screen's centre.
		internal override void SendAwake()
		{
			RectTransform rt = transform as RectTransform;
			if (renderMode == RenderMode.WorldSpace || rt == null || rt.parent != null)
				return;
			rt.sizeDelta = new Vector2(Screen.width, Screen.height);
			rt.position = new Vector3(Screen.width / 2f, Screen.height / 2f, rt.position.z);
		}
	}

	public sealed class CanvasGroup : Behaviour
	{
		public float alpha = 1f;

		// When false, the graphics under this group are not hit by the pointer.
		public bool blocksRaycasts = true;
	}
}

namespace UnityEngine.UI
{
	public class CanvasScaler : UIBehaviour
	{
		public float matchWidthOrHeight;
	}

	// Finds the graphics of its canvas under the pointer. Canvases are taken as screen-space
	// overlays: a RectTransform's world position is in screen pixels.
	public class GraphicRaycaster : BaseRaycaster
	{
		public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
		{
			Canvas canvas = GetComponent<Canvas>();
			// A hidden (disabled) canvas shows nothing to hit.
			if (canvas == null || !canvas.isActiveAndEnabled)
				return;
			Graphic[] graphics = canvas.GetComponentsInChildren<Graphic>();
			for (int i = 0; i < graphics.Length; i++)
			{
				Graphic g = graphics[i];
				if (g == null || !g.isActiveAndEnabled || !g.raycastTarget)
					continue;
				if (g.GetComponentInParent<Canvas>() != canvas)
					continue;
				if (!Contains(g.rectTransform, eventData.position) || !GroupsAllowRaycast(g.transform))
					continue;
				RaycastResult hit = new RaycastResult();
				hit.gameObject = g.gameObject;
				hit.depth = i;
				hit.sortingOrder = canvas.sortingOrder;
				resultAppendList.Add(hit);
			}
		}

		private static bool Contains(RectTransform rt, Vector2 point)
		{
			if (rt == null)
				return false;
			Vector3[] c = new Vector3[4];
			rt.GetWorldCorners(c);
			// Inside when the point is on the same side of all four edges; a rect of no size holds no point.
			bool anyPositive = false, anyNegative = false;
			for (int i = 0; i < 4; i++)
			{
				Vector3 a = c[i], b = c[(i + 1) % 4];
				float cross = (b.x - a.x) * (point.y - a.y) - (b.y - a.y) * (point.x - a.x);
				if (cross > 0f)
					anyPositive = true;
				else if (cross < 0f)
					anyNegative = true;
			}
			return (anyPositive || anyNegative) && !(anyPositive && anyNegative);
		}

		// An enabled CanvasGroup above the graphic with blocksRaycasts off hides it from the pointer.
		private static bool GroupsAllowRaycast(Transform t)
		{
			for (; t != null; t = t.parent)
			{
				foreach (CanvasGroup group in t.GetComponents<CanvasGroup>())
				{
					if (group.enabled && !group.blocksRaycasts)
						return false;
				}
			}
			return true;
		}
	}

	[RequireComponent(typeof(RectTransform))]
	public class ContentSizeFitter : UIBehaviour
	{
	}

	public static class LayoutRebuilder
	{
		// Layout is not computed: nothing is drawn and there are no font metrics, so rects keep
		// the sizes they were given.
		public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
		{
		}
	}
}
