// Stand-in for Unity's Instantiate: copies a whole hierarchy field by field and points references into the copied
// hierarchy at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Copies objects as Object.Instantiate does.
	/// </summary>
	internal static class Cloner
	{
		/// <summary>
		/// Copies an object, or the whole hierarchy of a GameObject or component, and maps each
		/// original to its copy so that references into the hierarchy point at the copies, then
		/// registers the root and activates it if it is active. Unity fills a clone only from
		/// serialized data, so its delegate fields keep their defaults; this stub passes a delegate
		/// held in a public or marked field to the clone unchanged.
		/// </summary>
		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null)
			{
				Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
				CopyFields(original, copy, new Dictionary<Object, Object>());
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<GameObject> made = new List<GameObject>();
			GameObject root = CopyHierarchy(source, null, map, made);
			root.m_name = source.m_name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
			}
			if (position.HasValue) root.m_transform.m_localPosition = position.Value;
			else root.m_transform.m_localPosition = source.m_transform.position;
			if (rotation.HasValue) root.m_transform.rotation = rotation.Value;
			else root.m_transform.m_localRotation = source.m_transform.rotation;
			foreach (GameObject go in made) go.m_isAsset = false;
			PlayerLoop.Register(root);
			if (root.m_activeSelf) PlayerLoop.Activate(root);
			return original is GameObject ? (Object)root : map[original];
		}

		private static GameObject CopyHierarchy(GameObject source, Transform parent, Dictionary<Object, Object> map, List<GameObject> made)
		{
			GameObject go = new GameObject(source.m_name, true);
			made.Add(go);
			go.tag = source.tag;
			go.layer = source.layer;
			go.m_activeSelf = source.m_activeSelf;
			go.m_transform.m_localPosition = source.m_transform.m_localPosition;
			go.m_transform.m_localRotation = source.m_transform.m_localRotation;
			go.m_transform.m_localScale = source.m_transform.m_localScale;
			map[source] = go;
			map[source.m_transform] = go.m_transform;
			if (parent != null)
			{
				go.m_transform.m_parent = parent;
				parent.m_children.Add(go.m_transform);
			}
			foreach (Component c in source.m_components)
			{
				if (c is Transform || c.m_destroyed) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.m_gameObject = go;
				go.m_components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in source.m_transform.m_children) CopyHierarchy(child.gameObject, go.m_transform, map, made);
			return go;
		}

		/// <summary>Copies the serialized fields (public or [SerializeField]) of every class level.</summary>
		private static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsNotSerialized || f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))) continue;
					f.SetValue(to, CopyValue(f.GetValue(from), map));
				}
			}
		}

		private static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			if (value == null) return null;
			Object obj = value as Object;
			if (obj != null)
			{
				Object mapped;
				return map.TryGetValue(obj, out mapped) ? mapped : obj;
			}
			Type type = value.GetType();
			if (type.IsPrimitive || type.IsEnum || value is string || type.IsValueType) return value;
			if (type.IsArray)
			{
				Array source = (Array)value;
				Array copy = Array.CreateInstance(type.GetElementType(), source.Length);
				for (int i = 0; i < source.Length; i++) copy.SetValue(CopyValue(source.GetValue(i), map), i);
				return copy;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value) copy.Add(CopyValue(item, map));
				return copy;
			}
			if (type.IsSerializable && !(value is Delegate))
			{
				object copy = Activator.CreateInstance(type, true);
				CopyFields(value, copy, map);
				return copy;
			}
			return value;
		}
	}
}
