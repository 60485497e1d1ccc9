// Stand-in for UnityEngine.Light (settings kept, nothing lit).
namespace UnityEngine
{
	public sealed class Light : Behaviour
	{
		[SerializeField] private float m_Range = 10f;

		public float range
		{
			get { return m_Range; }
			set { m_Range = value; }
		}
	}
}
