// Stand-in for UnityEngine.Material and Shader (settings kept, nothing drawn).
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Materials keep only a shader and their float settings; Shader.Find here creates a shader for
	/// any unknown name, unlike Unity, which returns null.
	/// </summary>
	public class Material : Object
	{
		[SerializeField] private Shader m_Shader;
		[SerializeField] private Dictionary<string, float> m_Floats = new Dictionary<string, float>();

		private Material() { }

		public Material(Shader shader)
		{
			m_Shader = shader;
			name = shader != null ? shader.name : string.Empty;
		}

		public Material(Material source)
		{
			m_Shader = source.m_Shader;
			m_Floats = new Dictionary<string, float>(source.m_Floats);
			name = source.name;
		}

		public Shader shader
		{
			get { return m_Shader; }
			set { m_Shader = value; }
		}

		public void SetFloat(string name, float value)
		{
			m_Floats[name] = value;
		}
	}

	public sealed class Shader : Object
	{
		private static readonly Dictionary<string, Shader> s_shaders = new Dictionary<string, Shader>();

		internal Shader() { }

		// Shaders are known by name; asking for one gives the same shader each time.
		public static Shader Find(string name)
		{
			if (name == null)
				return null;
			Shader s;
			if (!s_shaders.TryGetValue(name, out s) || s == null)
			{
				s = new Shader();
				s.name = name;
				s_shaders[name] = s;
			}
			return s;
		}
	}
}
