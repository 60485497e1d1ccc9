// Stand-in for UnityEngine.Texture, Texture2D, Sprite and FilterMode (pixels and sizes kept, nothing drawn).
using System;

namespace UnityEngine
{
	public class Texture : Object
	{
		[SerializeField] private FilterMode m_FilterMode = FilterMode.Bilinear;

		public FilterMode filterMode
		{
			get { return m_FilterMode; }
			set { m_FilterMode = value; }
		}
	}

	public sealed class Texture2D : Texture
	{
		[SerializeField] private int m_Width;
		[SerializeField] private int m_Height;
		[SerializeField] private Color[] m_Pixels;

		internal Texture2D() : this(0, 0) { }

		public Texture2D(int width, int height)
		{
			m_Width = Math.Max(width, 0);
			m_Height = Math.Max(height, 0);
			m_Pixels = new Color[m_Width * m_Height];
		}

		public int width { get { return m_Width; } }
		public int height { get { return m_Height; } }

		// Pixels outside the texture are dropped (the texture does not repeat here).
		public void SetPixel(int x, int y, Color color)
		{
			if (x < 0 || y < 0 || x >= m_Width || y >= m_Height)
				return;
			m_Pixels[y * m_Width + x] = color;
		}

		public void Apply()
		{
		}
	}

	public sealed class Sprite : Object
	{
		[SerializeField] private Texture2D m_Texture;
		[SerializeField] private Rect m_Rect;
		[SerializeField] private Vector2 m_Pivot;
		[SerializeField] private float m_PixelsPerUnit = 100f;

		internal Sprite() { }

		// A sprite from part of a texture; the pivot is given from 0 to 1 across the rect.
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			Sprite s = new Sprite();
			s.m_Texture = texture;
			s.m_Rect = rect;
			s.m_Pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height);
			s.m_PixelsPerUnit = pixelsPerUnit > 0f ? pixelsPerUnit : 100f;
			return s;
		}

		// The drawn area in world units around the pivot.
		public Bounds bounds
		{
			get
			{
				Vector3 size = new Vector3(m_Rect.width / m_PixelsPerUnit, m_Rect.height / m_PixelsPerUnit, 0f);
				Vector3 center = new Vector3((m_Rect.width * 0.5f - m_Pivot.x) / m_PixelsPerUnit, (m_Rect.height * 0.5f - m_Pivot.y) / m_PixelsPerUnit, 0f);
				return new Bounds(center, size);
			}
		}
	}

	public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
}
