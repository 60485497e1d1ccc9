// Stand-in for UnityEngine.LayerMask and the project's layer table (the layer names the game and its objects use).
namespace UnityEngine
{
	public struct LayerMask
	{
		// Layer numbers by name: the engine's built-in layers (0-5) and the game's own.
		private static readonly string[] s_layerNames = new string[32];

		static LayerMask()
		{
			s_layerNames[0] = "Default";
			s_layerNames[1] = "TransparentFX";
			s_layerNames[2] = "Ignore Raycast";
			s_layerNames[4] = "Water";
			s_layerNames[5] = "UI";
			s_layerNames[19] = "ItemObjectThrown";
		}

		private int m_Mask;

		public int value
		{
			get { return m_Mask; }
			set { m_Mask = value; }
		}

		public static implicit operator int(LayerMask mask)
		{
			return mask.m_Mask;
		}

		public static implicit operator LayerMask(int intVal)
		{
			LayerMask mask;
			mask.m_Mask = intVal;
			return mask;
		}

		public static int NameToLayer(string layerName)
		{
			for (int i = 0; i < s_layerNames.Length; i++)
				if (s_layerNames[i] == layerName)
					return i;
			return -1;
		}
	}
}
