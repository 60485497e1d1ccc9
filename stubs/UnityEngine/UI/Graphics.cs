// Stands in for the engine's UnityEngine.UI graphics (Graphic, Text, Image, Mask, Shadow/Outline): values are kept, nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public abstract class Graphic : UIBehaviour
	{
		public Color color = Color.white;

		// Whether the pointer can hit this graphic (GraphicRaycaster looks at it).
		public bool raycastTarget = true;

		public RectTransform rectTransform { get { return transform as RectTransform; } }
	}

	public abstract class MaskableGraphic : Graphic
	{
	}

	public class Text : MaskableGraphic
	{
		public string text = "";

		public Font font;

		public int fontSize = 14;

		public TextAnchor alignment = TextAnchor.UpperLeft;

		public bool resizeTextForBestFit;
	}

	public class Image : MaskableGraphic
	{
		public Sprite sprite;

		// Sizes the rect to the sprite's size in pixels (100 pixels to a world unit, the
		// engine's default); a blank placeholder sprite keeps the rect.
		public void SetNativeSize()
		{
			RectTransform rt = rectTransform;
			if (sprite == null || rt == null)
				return;
			Vector3 size = sprite.bounds.size;
			if (size.x <= 0f || size.y <= 0f)
				return;
			rt.anchorMax = rt.anchorMin;
			rt.sizeDelta = new Vector2(size.x * 100f, size.y * 100f);
		}
	}

	[RequireComponent(typeof(RectTransform))]
	public class Mask : UIBehaviour
	{
	}

	public abstract class BaseMeshEffect : UIBehaviour
	{
	}

	public class Shadow : BaseMeshEffect
	{
		public Color effectColor = new Color(0f, 0f, 0f, 0.5f);
	}

	public class Outline : Shadow
	{
	}
}
