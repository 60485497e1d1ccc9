// Stand-in for the Light2D lighting package (with the fields the game added to it): lights keep their state, nothing is drawn.
using UnityEngine;

namespace Light2D
{
	/// <summary>The camera's lighting pass.</summary>
	public class LightingSystem : MonoBehaviour
	{
		/// <summary>How many ambient-light passes were last asked for.</summary>
		public int ambientLightLoops;

		public void LoopAmbientLight(int loops)
		{
			ambientLightLoops = loops;
		}
	}

	/// <summary>A light drawn from a sprite (a sprite always comes with its renderer).</summary>
	[RequireComponent(typeof(MeshRenderer))]
	public class LightSprite : MonoBehaviour
	{
		public Color Color = Color.white;
		public Sprite Sprite;
		public Material Material;
		public bool alphaChanged;
		public bool animatedLight;
		public bool animatedSimple;
		public bool bulletChanges;
		public bool mustForceUpdate;
		public bool rogueLight;
	}

	/// <summary>A sprite that blocks light.</summary>
	[RequireComponent(typeof(MeshRenderer))]
	public class LightObstacleSprite : MonoBehaviour
	{
		public Color Color = Color.white;
		public Color AdditiveColor = Color.black;
	}
}
