// Stand-in for UnityEngine.Resources: the game's art is not here, so a load answers a blank object of the asked type.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public sealed class Resources
	{
		private static readonly Dictionary<string, Object> s_loaded = new Dictionary<string, Object>();

		public static T Load<T>(string path) where T : Object
		{
			return (T)Load(path, typeof(T));
		}

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		// A blank placeholder named after the path's last part; the same one for the same path and type.
		public static Object Load(string path, Type systemTypeInstance)
		{
			string key = systemTypeInstance.FullName + "|" + path;
			Object found;
			if (s_loaded.TryGetValue(key, out found) && found)
				return found;
			string name = path == null ? string.Empty : path.Substring(path.LastIndexOf('/') + 1);
			Object made = MakePlaceholder(systemTypeInstance, name);
			s_loaded[key] = made;
			return made;
		}

		private static Object MakePlaceholder(Type type, string name)
		{
			if (type == typeof(Object) || type == typeof(GameObject))
				return EngineLoop.CreatePrefab(name);
			if (typeof(Component).IsAssignableFrom(type))
			{
				GameObject go = EngineLoop.CreatePrefab(name);
				return go.AddComponent(type);
			}
			Object o;
			try
			{
				o = (Object)Activator.CreateInstance(type, true);
			}
			catch (MissingMethodException)
			{
				o = (Object)RuntimeHelpers.GetUninitializedObject(type);
			}
			o.name = name;
			return o;
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			AsyncOperation op = new AsyncOperation();
			op.Complete();
			return op;
		}
	}
}
