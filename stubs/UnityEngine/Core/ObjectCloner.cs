// Stand-in for the engine's Instantiate: copies an object the way the engine's serializer does.
// A GameObject is copied with its children and components; the components' kept (serialized)
// fields are copied, and references to objects inside the copied hierarchy point into the copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	/// <summary>
	/// Clones in two passes. CloneHierarchy first builds the copy's objects, transforms and bare
	/// components, recording each source-to-copy pair in a map compared by reference. Only then are
	/// the serialized fields of every copied component filled in, so a reference to any object in
	/// the source hierarchy, even one reached later, is redirected to its copy. Which fields count
	/// is decided per type and cached. Values are copied deeply, arrays and Lists element by
	/// element, while references to objects outside the hierarchy stay shared. The finished copy is
	/// attached to the parent, placed, and woken through Lifecycle only if it runs.
	/// </summary>
	internal static class ObjectCloner
	{
		// Nested [Serializable] values deeper than this are not copied (the engine stops at 10 too).
		private const int MaxDepth = 10;

		private static readonly Assembly s_engineAssembly = typeof(Object).Assembly;
		private static readonly Dictionary<Type, FieldInfo[]> s_fieldCache = new Dictionary<Type, FieldInfo[]>();
		private static readonly Dictionary<Type, bool> s_serializableCache = new Dictionary<Type, bool>();
		private static readonly Dictionary<Type, bool> s_plainStructCache = new Dictionary<Type, bool>();

		private sealed class RefComparer : IEqualityComparer<Object>
		{
			public static readonly RefComparer Instance = new RefComparer();
			public bool Equals(Object a, Object b) { return ReferenceEquals(a, b); }
			public int GetHashCode(Object o) { return RuntimeHelpers.GetHashCode(o); }
		}

		public static Object Clone(Object original, Transform parent, bool worldSpace, Vector3 position, Quaternion rotation, bool setPositionRotation)
		{
			if (!Object.IsAlive(original))
				throw new ArgumentException("The Object you want to instantiate is null.");

			GameObject sourceObject = original as GameObject;
			Component sourceComponent = original as Component;
			if (sourceComponent != null)
				sourceObject = sourceComponent.m_gameObject;
			if (sourceObject == null)
				return ClonePlain(original);

			Dictionary<Object, Object> map = new Dictionary<Object, Object>(RefComparer.Instance);
			GameObject clone = CloneHierarchy(sourceObject, map);
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				Component src = pair.Key as Component;
				if (src != null && !(src is Transform))
					CopyFields(src, pair.Value, map, 0);
			}
			clone.name = sourceObject.name + "(Clone)";

			Transform st = sourceObject.m_transform;
			Transform ct = clone.m_transform;
			if (parent != null && Object.IsAlive(parent))
			{
				ct.m_parent = parent;
				parent.m_children.Add(ct);
			}
			if (setPositionRotation)
			{
				ct.position = position;
				ct.rotation = rotation;
			}
			else if (parent == null || worldSpace)
			{
				ct.position = st.position;
				ct.rotation = st.rotation;
			}

			if (clone.IsRunning)
				Lifecycle.RefreshHierarchy(clone);
			return sourceComponent != null ? map[sourceComponent] : clone;
		}

		// Copies an object and its children with bare components (fields are copied afterwards).
		private static GameObject CloneHierarchy(GameObject source, Dictionary<Object, Object> map)
		{
			Transform st = source.m_transform;
			Transform ct;
			RectTransform srt = st as RectTransform;
			if (srt != null)
			{
				RectTransform crt = new RectTransform();
				crt.CopyRectFrom(srt);
				ct = crt;
			}
			else
			{
				ct = new Transform();
				ct.m_localPosition = st.m_localPosition;
			}
			ct.m_localRotation = st.m_localRotation;
			ct.m_localScale = st.m_localScale;

			GameObject clone = new GameObject(source.name, ct);
			clone.m_activeSelf = source.m_activeSelf;
			clone.m_tag = source.m_tag;
			clone.m_layer = source.m_layer;
			clone.isStatic = source.isStatic;
			map[source] = clone;
			map[st] = ct;
			EngineLoop.RegisterComponent(ct);

			foreach (Component c in source.m_components)
			{
				if (c is Transform || c.m_destroyed)
					continue;
				Component copy = (Component)CreateInstance(c.GetType());
				Behaviour b = c as Behaviour;
				if (b != null)
					((Behaviour)copy).SetEnabledSilently(b.enabled);
				clone.AttachComponent(copy);
				map[c] = copy;
			}
			foreach (Transform child in st.m_children)
			{
				if (child.m_destroyed || child.m_gameObject.m_destroyed)
					continue;
				GameObject childClone = CloneHierarchy(child.m_gameObject, map);
				childClone.m_transform.m_parent = ct;
				ct.m_children.Add(childClone.m_transform);
			}
			return clone;
		}

		// Copies an object that is neither a GameObject nor a component (a material, a clip...).
		private static Object ClonePlain(Object original)
		{
			Object copy = (Object)CreateInstance(original.GetType());
			CopyFields(original, copy, null, 0);
			copy.name = original.name + "(Clone)";
			return copy;
		}

		private static object CreateInstance(Type type)
		{
			try
			{
				return Activator.CreateInstance(type, true);
			}
			catch (MissingMethodException)
			{
				object o = RuntimeHelpers.GetUninitializedObject(type);
				Object uo = o as Object;
				if (uo != null)
					uo.InitUninitialized();
				return o;
			}
		}

		// ---- Which fields are kept ----

		// Fields of the engine's own types are all kept (except [NonSerialized] and readonly
		// ones); fields of the game's types are kept when public or [SerializeField]. Either way
		// the field's type must be one the serializer keeps.
		private static FieldInfo[] SerializedFields(Type type)
		{
			FieldInfo[] fields;
			if (s_fieldCache.TryGetValue(type, out fields))
				return fields;
			List<FieldInfo> list = new List<FieldInfo>();
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				if (t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(Transform) || t == typeof(RectTransform) || t == typeof(GameObject))
					continue;
				bool engine = t.Assembly == s_engineAssembly;
				foreach (FieldInfo f in t.GetFields(flags))
				{
					if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false))
						continue;
					if (!engine && !f.IsPublic && !f.IsDefined(typeof(SerializeField), false))
						continue;
					if (!IsSerializableType(f.FieldType))
						continue;
					list.Add(f);
				}
			}
			fields = list.ToArray();
			s_fieldCache[type] = fields;
			return fields;
		}

		private static bool IsListType(Type t)
		{
			return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
		}

		private static bool IsSerializableType(Type t)
		{
			bool result;
			if (s_serializableCache.TryGetValue(t, out result))
				return result;
			s_serializableCache[t] = false;
			result = ComputeSerializable(t);
			s_serializableCache[t] = result;
			return result;
		}

		private static bool ComputeSerializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string))
				return true;
			if (typeof(Object).IsAssignableFrom(t))
				return true;
			if (t.IsArray)
			{
				Type e = t.GetElementType();
				return t.GetArrayRank() == 1 && !e.IsArray && !IsListType(e) && IsSerializableType(e);
			}
			if (IsListType(t))
			{
				Type e = t.GetGenericArguments()[0];
				return !e.IsArray && !IsListType(e) && IsSerializableType(e);
			}
			if (t.IsInterface || t.IsAbstract || t.IsPointer || t.IsByRef || t == typeof(object))
				return false;
			if (typeof(Delegate).IsAssignableFrom(t))
				return false;
			if (t.Assembly == s_engineAssembly)
				return t.IsValueType || t.IsDefined(typeof(SerializableAttribute), false);
			if (t.Assembly == typeof(object).Assembly || (t.Namespace != null && t.Namespace.StartsWith("System")))
				return false;
			if (t.IsGenericType)
				return false;
			return t.IsDefined(typeof(SerializableAttribute), false);
		}

		// A struct holding only numbers, flags and such structs: copying the value is enough.
		private static bool IsPlainStruct(Type t)
		{
			bool plain;
			if (s_plainStructCache.TryGetValue(t, out plain))
				return plain;
			plain = true;
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				Type ft = f.FieldType;
				if (!(ft.IsPrimitive || ft.IsEnum || (ft.IsValueType && ft != t && IsPlainStruct(ft))))
				{
					plain = false;
					break;
				}
			}
			s_plainStructCache[t] = plain;
			return plain;
		}

		// ---- Copying values ----

		private static void CopyFields(object source, object target, Dictionary<Object, Object> map, int depth)
		{
			foreach (FieldInfo f in SerializedFields(source.GetType()))
				f.SetValue(target, CopyValue(f.GetValue(source), f.FieldType, map, depth + 1));
		}

		private static object CopyValue(object value, Type declared, Dictionary<Object, Object> map, int depth)
		{
			Type t = value == null ? declared : value.GetType();
			if (t.IsPrimitive || t.IsEnum)
				return value;
			if (t == typeof(string))
				return value ?? string.Empty;
			if (typeof(Object).IsAssignableFrom(declared))
			{
				Object o = value as Object;
				Object mapped;
				if (o != null && map != null && map.TryGetValue(o, out mapped))
					return mapped;
				return value;
			}
			if (depth > MaxDepth)
				return declared.IsValueType ? Activator.CreateInstance(declared) : null;
			if (t.IsArray)
			{
				Type e = t.GetElementType();
				Array src = (Array)value;
				Array copy = Array.CreateInstance(e, src == null ? 0 : src.Length);
				for (int i = 0; i < copy.Length; i++)
					copy.SetValue(CopyValue(src.GetValue(i), e, map, depth), i);
				return copy;
			}
			if (IsListType(t))
			{
				Type e = t.GetGenericArguments()[0];
				IList src = (IList)value;
				IList copy = (IList)Activator.CreateInstance(t, src == null ? 0 : src.Count);
				if (src != null)
					foreach (object item in src)
						copy.Add(CopyValue(item, e, map, depth));
				return copy;
			}
			if (!IsSerializableType(t))
				return value;
			if (t.IsValueType)
			{
				object boxed = value ?? Activator.CreateInstance(t);
				if (IsPlainStruct(t) || SerializedFields(t).Length == 0)
					return boxed;
				object copyStruct = Activator.CreateInstance(t);
				CopyFields(boxed, copyStruct, map, depth);
				return copyStruct;
			}
			object instance = CreateInstance(t);
			if (value != null)
				CopyFields(value, instance, map, depth);
			return instance;
		}
	}
}
