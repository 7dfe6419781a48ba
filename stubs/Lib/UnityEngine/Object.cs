// Stands in for the Unity engine (UnityEngine): the base of every engine object, with Unity's
// destroyed-equals-null check, Instantiate, Destroy and the scene-wide look-ups.
using System.Collections.Generic;
#pragma warning disable CS0660, CS0661 // ==/!= without Equals/GetHashCode, as in Unity

namespace UnityEngine
{
	public class Object
	{
		internal string m_Name = "";
		internal bool m_Destroyed;

		public string name
		{
			get => this is Component c ? c.gameObject.m_Name : m_Name;
			set { if (this is Component c) c.gameObject.m_Name = value; else m_Name = value; }
		}

		internal static bool Dead(Object o) => (object)o == null || o.m_Destroyed;

		/// <summary>A destroyed object equals null, as in Unity.</summary>
		public static bool operator ==(Object x, Object y)
		{
			bool a = Dead(x), b = Dead(y);
			return a || b ? a && b : ReferenceEquals(x, y);
		}
		public static bool operator !=(Object x, Object y) => !(x == y);

		public override string ToString() => Dead(this) ? "null" : name + " (" + GetType().FullName + ")";

		/// <summary>Copies a GameObject's hierarchy and components (or a component's object); references inside the copy point into the copy.</summary>
		public static Object Instantiate(Object original)
		{
			if (original is GameObject go)
				return Engine.Clone(go, null);
			if (original is Component c)
			{
				var map = new Dictionary<Object, Object>();
				Engine.Clone(c.gameObject, map);
				return map[c];
			}
			var copy = (Object)original.MemberwiseClone();
			return copy;
		}

		/// <summary>Destroyed at the end of the frame.</summary>
		public static void Destroy(Object obj)
		{
			if (!Dead(obj))
				Engine.s_ToDestroy.Add(obj);
		}

		public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null)
			{
				while (go.transform.parent != null)
					go = go.transform.parent.gameObject;
				go.m_DontDestroy = true;
			}
		}

		/// <summary>The first component of type T on an active object.</summary>
		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (var go in Engine.s_Objects.ToArray())
				if (go.activeInHierarchy)
					foreach (var c in go.m_Components)
						if (c is T t)
							return t;
			return null;
		}
	}
}
