// Stand-in for the HSBColor utility script (a colour in hue, saturation, brightness and alpha, all 0..1).
using UnityEngine;

public struct HSBColor
{
	public float h;
	public float s;
	public float b;
	public float a;

	public HSBColor(float h, float s, float b)
	{
		this.h = h;
		this.s = s;
		this.b = b;
		a = 1f;
	}

	/// <summary>Converts to RGB: the hue picks the sector of the colour wheel, saturation and brightness scale it.</summary>
	public static Color ToColor(HSBColor hsb)
	{
		float r = hsb.b;
		float g = hsb.b;
		float bl = hsb.b;
		if (hsb.s != 0f)
		{
			float max = hsb.b;
			float dif = hsb.b * hsb.s;
			float min = hsb.b - dif;
			float h = (hsb.h - Mathf.Floor(hsb.h)) * 360f;
			if (h < 60f)
			{
				r = max;
				g = h * dif / 60f + min;
				bl = min;
			}
			else if (h < 120f)
			{
				r = -(h - 120f) * dif / 60f + min;
				g = max;
				bl = min;
			}
			else if (h < 180f)
			{
				r = min;
				g = max;
				bl = (h - 120f) * dif / 60f + min;
			}
			else if (h < 240f)
			{
				r = min;
				g = -(h - 240f) * dif / 60f + min;
				bl = max;
			}
			else if (h < 300f)
			{
				r = (h - 240f) * dif / 60f + min;
				g = min;
				bl = max;
			}
			else
			{
				r = max;
				g = min;
				bl = -(h - 360f) * dif / 60f + min;
			}
		}
		return new Color(Mathf.Clamp01(r), Mathf.Clamp01(g), Mathf.Clamp01(bl), hsb.a);
	}
}
