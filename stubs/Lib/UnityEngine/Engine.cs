// Stands in for the Unity engine (UnityEngine): the engine core that Unity keeps out of sight — the
// player loop, script messages, coroutines, scene loading, Instantiate/Destroy and the blank placeholders
// for unwritten scene content. Not a Unity class: the host drives it (Frame, Run, scene build hooks).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> s_Objects = new List<GameObject>();
		internal static readonly List<Object> s_ToDestroy = new List<Object>();
		internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		internal static bool s_Building;
		internal static readonly List<Component> s_Built = new List<Component>();
		internal static string s_PendingLevel;
		static readonly Stopwatch s_Clock = Stopwatch.StartNew();
		static double s_Last;
		static float s_FixedTime;
		static readonly Dictionary<(Type, string, bool), MethodInfo> s_Methods = new Dictionary<(Type, string, bool), MethodInfo>();
		static List<string> s_Gui = new List<string>();
		static bool s_ReleaseKeys, s_QuitSent;

		/// <summary>Fixed time step of FixedUpdate, as Unity's default.</summary>
		public const float FixedStep = 0.02f;

		/// <summary>The host's scene table: the index of a scene by name, or -1.</summary>
		public static Func<string, int> SceneIndex;
		/// <summary>The host's scene table: makes the named scene's root objects (called between build start and end).</summary>
		public static Action<string> BuildScene;
		/// <summary>The host's scene table: the length of an array field the scene would have filled.</summary>
		public static Func<FieldInfo, int> ArrayLength;

		/// <summary>Set by Application.Quit: the host ends.</summary>
		public static bool QuitRequested { get; internal set; }
		public static string LoadedLevelName { get; private set; } = "";
		public static int FrameCount { get; private set; }
		/// <summary>GUI.Label texts of the last OnGUI pass.</summary>
		public static IReadOnlyList<string> GuiLabels { get; private set; } = new List<string>();
		public static IEnumerable<GameObject> Objects => s_Objects.ToArray();

		/// <summary>Destroys every object (DontDestroyOnLoad ones too) and clears the loop's state, for a fresh start in the same process.</summary>
		public static void Reset()
		{
			foreach (var go in s_Objects.ToArray())
				if (go.transform.m_Parent == null)
					DestroyNow(go);
			s_Objects.Clear();
			s_ToDestroy.Clear();
			s_Coroutines.Clear();
			s_Built.Clear();
			s_Building = false;
			s_PendingLevel = null;
			QuitRequested = s_QuitSent = false;
			LoadedLevelName = "";
			Input.s_Held.Clear();
			Input.s_Down.Clear();
			Time.timeScale = 1f;
			GuiLabels = new List<string>();
		}

		/// <summary>Objects made from here until EndBuild are a scene being loaded: fields are wired, then Awake/OnEnable run.</summary>
		public static void BeginBuild() => s_Building = true;

		public static void EndBuild()
		{
			for (int i = 0; i < s_Built.Count; i++)
				Fill(s_Built[i]);
			var built = s_Built.ToArray();
			s_Built.Clear();
			s_Building = false;
			foreach (var c in built)
				if (c is MonoBehaviour mb && !mb.m_Awoken && !mb.m_Destroyed && mb.gameObject.activeInHierarchy)
					Wake(mb);
		}

		/// <summary>Makes the named scene the loaded one now (the host's first scene), as LoadLevel would.</summary>
		public static void LoadLevel(string name)
		{
			int index = SceneIndex?.Invoke(name) ?? -1;
			if (index < 0)
			{
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			foreach (var go in s_Objects.ToArray())
				if (go.transform.m_Parent == null && !go.m_DontDestroy)
					DestroyNow(go);
			bool first = LoadedLevelName == "";
			LoadedLevelName = name;
			BeginBuild();
			BuildScene(name);
			EndBuild();
			if (!first)
				foreach (var mb in Live())
					Call(mb, "OnLevelWasLoaded", index, true);
		}

		/// <summary>A key held for the next frame.</summary>
		public static void PressKey(KeyCode key)
		{
			Input.s_Held.Add(key);
			Input.s_Down.Add(key);
			s_ReleaseKeys = true;
		}

		/// <summary>The component of type T on the object, without adding one to a placeholder.</summary>
		public static T Peek<T>(GameObject go) where T : Component
		{
			foreach (var c in go.m_Components)
				if (c is T t)
					return t;
			return null;
		}

		/// <summary>The object's '/' path from its root.</summary>
		public static string PathOf(GameObject go)
		{
			var t = go.transform;
			string path = go.m_Name;
			while ((t = t.m_Parent) != null)
				path = t.gameObject.m_Name + "/" + path;
			return path;
		}

		/// <summary>A blank object for unwritten scene content (children and components appear on demand).</summary>
		public static GameObject Placeholder(string name, Transform parent)
		{
			var go = new GameObject(name) { m_Placeholder = true };
			if (parent != null)
			{
				go.transform.m_Parent = parent;
				parent.m_Children.Add(go.transform);
			}
			return go;
		}

		#region player loop
		/// <summary>Runs frames in real time (about 60 a second) for that many seconds, at least one.</summary>
		public static void Run(float seconds)
		{
			double end = s_Clock.Elapsed.TotalSeconds + seconds;
			do
			{
				double start = s_Clock.Elapsed.TotalSeconds;
				Frame();
				double rest = 1.0 / 60 - (s_Clock.Elapsed.TotalSeconds - start);
				if (rest > 0)
					Thread.Sleep(TimeSpan.FromSeconds(rest));
			} while (!QuitRequested && s_Clock.Elapsed.TotalSeconds < end);
		}

		/// <summary>One frame: FixedUpdate steps, Start, Update, coroutines, LateUpdate, OnGUI, then the end-of-frame destroys, OnApplicationQuit after a Quit, and the level load.</summary>
		public static void Frame()
		{
			double now = s_Clock.Elapsed.TotalSeconds;
			float real = (float)Math.Min(now - s_Last, 0.333);
			s_Last = now;
			FrameCount++;
			float delta = real * Time.timeScale;
			Time.s_Time += delta;

			Time.s_DeltaTime = FixedStep;
			s_FixedTime += delta;
			while (s_FixedTime >= FixedStep)
			{
				s_FixedTime -= FixedStep;
				foreach (var mb in Live())
					if (Alive(mb))
						Call(mb, "FixedUpdate");
			}
			Time.s_DeltaTime = delta;

			foreach (var mb in Live())
				if (!mb.m_Started && Alive(mb))
				{
					mb.m_Started = true;
					Call(mb, "Start");
				}
			foreach (var mb in Live())
				if (mb.m_Started && Alive(mb))
					Call(mb, "Update");
			RunCoroutines();
			foreach (var mb in Live())
				if (mb.m_Started && Alive(mb))
					Call(mb, "LateUpdate");
			s_Gui = new List<string>();
			foreach (var mb in Live())
				if (mb.m_Started && Alive(mb))
					Call(mb, "OnGUI");
			GuiLabels = s_Gui;

			var dead = s_ToDestroy.ToArray();
			s_ToDestroy.Clear();
			foreach (var o in dead)
				DestroyNow(o);
			if (QuitRequested && !s_QuitSent)
			{
				s_QuitSent = true;
				foreach (var mb in Live())
					Call(mb, "OnApplicationQuit");
			}
			if (s_PendingLevel != null && !QuitRequested)
			{
				string level = s_PendingLevel;
				s_PendingLevel = null;
				LoadLevel(level);
			}
			if (s_ReleaseKeys)
			{
				Input.s_Held.Clear();
				Input.s_Down.Clear();
				s_ReleaseKeys = false;
			}
		}

		internal static void GuiLabel(string text) => s_Gui.Add(text);

		static bool Alive(MonoBehaviour mb) => !mb.m_Destroyed && mb.m_Enabled && mb.gameObject.activeInHierarchy;

		static List<MonoBehaviour> Live()
		{
			var list = new List<MonoBehaviour>();
			foreach (var go in s_Objects.ToArray())
				if (go.activeInHierarchy)
					foreach (var c in go.m_Components)
						if (c is MonoBehaviour mb && mb.m_Enabled && mb.m_Awoken)
							list.Add(mb);
			return list;
		}
		#endregion

		#region messages
		/// <summary>Unity's script message: the method of that name (public or private) on the script, if it has one.</summary>
		internal static void Call(MonoBehaviour mb, string name, object value = null, bool hasValue = false)
		{
			var m = Method(mb.GetType(), name, hasValue);
			if (m != null)
				Invoke(mb, m, value, hasValue);
		}

		/// <summary>GameObject.SendMessage; without requireReceiver a missing method is no error (NGUI's event messages).</summary>
		public static bool SendMessage(GameObject go, string name, object value, bool hasValue, bool requireReceiver = true)
		{
			bool any = false;
			if (!Object.Dead(go) && go.activeInHierarchy)
				foreach (var c in go.m_Components.ToArray())
				{
					var m = c is MonoBehaviour ? Method(c.GetType(), name, hasValue) : null;
					if (m == null)
						continue;
					any = true;
					Invoke((MonoBehaviour)c, m, value, hasValue);
				}
			if (!any && requireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
			return any;
		}

		static MethodInfo Method(Type type, string name, bool hasValue)
		{
			if (s_Methods.TryGetValue((type, name, hasValue), out var found))
				return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (var m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethod)
						if (found == null || m.GetParameters().Length == (hasValue ? 1 : 0))
							found = m;
			s_Methods[(type, name, hasValue)] = found;
			return found;
		}

		static void Invoke(MonoBehaviour mb, MethodInfo m, object value, bool hasValue)
		{
			var ps = m.GetParameters();
			object[] args = null;
			if (ps.Length == 1)
			{
				if (!hasValue || (value == null ? ps[0].ParameterType.IsValueType : !ps[0].ParameterType.IsInstanceOfType(value)))
				{
					Debug.LogError("Failed to call function " + m.Name + " of class " + mb.GetType().Name + ": wrong or no parameter");
					return;
				}
				args = new[] { value };
			}
			try
			{
				object result = m.Invoke(mb, args);
				if (result is IEnumerator routine)
					StartCoroutine(mb, routine);
			}
			catch (TargetInvocationException e)
			{
				LogException(e.InnerException);
			}
		}

		/// <summary>An exception in a script is logged and the frame goes on, as in Unity.</summary>
		public static void LogException(Exception e) => Console.WriteLine("[exception] " + e);
		#endregion

		#region active state and lifecycle
		internal static void Wake(MonoBehaviour mb)
		{
			mb.m_Awoken = true;
			Call(mb, "Awake");
			if (mb.m_Enabled && !mb.m_Destroyed && mb.gameObject.activeInHierarchy)
				Call(mb, "OnEnable");
		}

		internal static void ActiveChanged(GameObject go, bool was)
		{
			if (s_Building || Object.Dead(go))
				return;
			bool now = go.activeInHierarchy;
			if (now != was)
				Transition(go, now);
		}

		static void Transition(GameObject go, bool active)
		{
			foreach (var c in go.m_Components.ToArray())
			{
				if (!(c is MonoBehaviour mb) || mb.m_Destroyed)
					continue;
				if (active && !mb.m_Awoken)
					Wake(mb);
				else if (mb.m_Awoken && mb.m_Enabled)
				{
					Call(mb, active ? "OnEnable" : "OnDisable");
					if (!active)
						foreach (var co in s_Coroutines)
							if (co.m_Owner == mb)
								co.m_Done = true;
				}
			}
			foreach (var child in go.transform.m_Children.ToArray())
				if (child.gameObject.m_ActiveSelf)
					Transition(child.gameObject, active);
		}

		internal static void DestroyNow(Object obj)
		{
			if (Object.Dead(obj))
				return;
			if (obj is GameObject go)
			{
				if (go.activeInHierarchy)
					Transition(go, false);
				Kill(go);
				go.transform.m_Parent?.m_Children.Remove(go.transform);
			}
			else if (obj is Transform)
				Debug.LogError("Can't destroy Transform component of '" + obj.name + "'.");
			else if (obj is Component c)
			{
				if (c is MonoBehaviour mb && mb.m_Awoken)
				{
					if (mb.m_Enabled && c.gameObject.activeInHierarchy)
						Call(mb, "OnDisable");
					Call(mb, "OnDestroy");
				}
				c.gameObject.m_Components.Remove(c);
				c.m_Destroyed = true;
			}
			else
				obj.m_Destroyed = true;
		}

		static void Kill(GameObject go)
		{
			foreach (var child in go.transform.m_Children.ToArray())
				Kill(child.gameObject);
			foreach (var c in go.m_Components.ToArray())
			{
				if (c is MonoBehaviour mb && mb.m_Awoken)
					Call(mb, "OnDestroy");
				c.m_Destroyed = true;
			}
			go.m_Destroyed = true;
			s_Objects.Remove(go);
		}

		internal static T InChildren<T>(GameObject go)
		{
			if (!go.activeInHierarchy)
				return default(T);
			foreach (var c in go.m_Components)
				if (c is T t)
					return t;
			foreach (var child in go.transform.m_Children)
			{
				T t = InChildren<T>(child.gameObject);
				if (t != null)
					return t;
			}
			return default(T);
		}
		#endregion

		#region coroutines
		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
		{
			if (!mb.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { m_Owner = mb };
			co.m_Stack.Push(routine);
			Step(co);
			if (!co.m_Done)
				s_Coroutines.Add(co);
			return co;
		}

		static void RunCoroutines()
		{
			foreach (var co in s_Coroutines.ToArray())
			{
				if (!co.m_Done && (co.m_Owner.m_Destroyed || !co.m_Owner.gameObject.activeInHierarchy))
					co.m_Done = true;
				if (!co.m_Done && co.m_Frame < FrameCount && Ready(co))
					Step(co);
			}
			s_Coroutines.RemoveAll(co => co.m_Done);
		}

		static bool Ready(Coroutine co)
		{
			switch (co.m_Wait)
			{
				case WaitForSeconds _: return Time.time >= co.m_Until;
				case WWW www: return www.isDone;
				case Coroutine other: return other.m_Done;
				default: return true;
			}
		}

		static void Step(Coroutine co)
		{
			while (true)
			{
				var top = co.m_Stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					LogException(e);
					co.m_Done = true;
					return;
				}
				if (!moved)
				{
					co.m_Stack.Pop();
					if (co.m_Stack.Count == 0)
					{
						co.m_Done = true;
						return;
					}
					continue;
				}
				co.m_Wait = top.Current;
				co.m_Frame = FrameCount;
				if (co.m_Wait is IEnumerator nested)
				{
					co.m_Stack.Push(nested);
					continue;
				}
				if (co.m_Wait is WaitForSeconds w)
					co.m_Until = Time.time + w.m_Seconds;
				return;
			}
		}
		#endregion

		#region Instantiate
		internal static GameObject Clone(GameObject original, Dictionary<Object, Object> map)
		{
			map = map ?? new Dictionary<Object, Object>();
			var pairs = new List<(Component, Component)>();
			var root = CloneTree(original, null, map, pairs);
			root.m_Name = original.m_Name + "(Clone)";
			root.transform.localPosition = original.transform.position;
			foreach (var (from, to) in pairs)
				for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
					foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
						if (!typeof(Delegate).IsAssignableFrom(f.FieldType))
							f.SetValue(to, Remap(f.GetValue(from), map));
			foreach (var (_, to) in pairs)
				if (s_Building)
					s_Built.Add(to);
				else if (to is MonoBehaviour mb && !mb.m_Awoken && !mb.m_Destroyed && mb.gameObject.activeInHierarchy)
					Wake(mb);
			return root;
		}

		static GameObject CloneTree(GameObject from, Transform parent, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
		{
			var go = new GameObject(from.m_Name) { m_ActiveSelf = from.m_ActiveSelf, m_Placeholder = from.m_Placeholder };
			map[from] = go;
			map[from.transform] = go.transform;
			go.transform.localPosition = from.transform.localPosition;
			go.transform.localRotation = from.transform.localRotation;
			go.transform.localScale = from.transform.localScale;
			if (parent != null)
			{
				go.transform.m_Parent = parent;
				parent.m_Children.Add(go.transform);
			}
			foreach (var c in from.m_Components)
			{
				if (c is Transform)
					continue;
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.m_GameObject = go;
				if (c is Behaviour b)
					((Behaviour)copy).m_Enabled = b.m_Enabled;
				go.m_Components.Add(copy);
				map[c] = copy;
				pairs.Add((c, copy));
			}
			foreach (var child in from.transform.m_Children.ToArray())
				CloneTree(child.gameObject, go.transform, map, pairs);
			return go;
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o)
				return map.TryGetValue(o, out var to) ? to : o;
			if (value is Array a && !a.GetType().GetElementType().IsPrimitive)
			{
				var copy = (Array)a.Clone();
				for (int i = 0; i < copy.Length; i++)
					copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType)
			{
				var copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (var item in list)
					copy.Add(Remap(item, map));
				return copy;
			}
			return value;
		}
		#endregion

		#region unwritten scene content
		/// <summary>
		/// Wires a scene component's serialized fields (public or [SerializeField], but not the engine's own)
		/// as the unwritten scene would: GameObject and component fields get blank placeholders, fields of the
		/// game's own component types the loaded object that has one, arrays the scene table's length,
		/// strings "" and lists an empty list.
		/// </summary>
		internal static void Fill(Component c)
		{
			for (Type t = c.GetType(); t != null && t.Namespace != typeof(Engine).Namespace; t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)) || f.IsDefined(typeof(HideInInspector)) || !(f.IsPublic || f.IsDefined(typeof(SerializeField))))
						continue;
					Type ft = f.FieldType;
					object value = f.GetValue(c);
					if (ft == typeof(string))
						value = value ?? "";
					else if (ft.IsArray && value == null)
					{
						int length = ArrayLength?.Invoke(f) ?? 0;
						var array = Array.CreateInstance(ft.GetElementType(), length);
						Transform group = null;
						for (int i = 0; i < length && !ft.GetElementType().IsValueType; i++)
							if (ft.GetElementType() == typeof(string))
								array.SetValue("", i);
							else
							{
								group = group ?? Placeholder(f.Name, Container(c)).transform;
								array.SetValue(Wire(c, ft.GetElementType(), i.ToString(), group), i);
							}
						value = array;
					}
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
						value = value ?? Activator.CreateInstance(ft);
					else if (value == null)
						value = Wire(c, ft, f.Name, null);
					f.SetValue(c, value);
				}
		}

		/// <summary>
		/// Placeholders go under a blank object named after the owner's class (owner/Class/field), so that
		/// their parent, too, is unwritten content (a list's scroll view, say); array elements under a blank
		/// object of the field, named by index (owner/Class/field/0), as the game parses some of those names.
		/// </summary>
		static Transform Container(Component owner) =>
			owner.transform.Child(owner.GetType().Name, false) ?? Placeholder(owner.GetType().Name, owner.transform).transform;

		static object Wire(Component owner, Type type, string name, Transform group)
		{
			bool fresh = group != null;
			var parent = group ?? Container(owner);
			if (type == typeof(GameObject))
				return Placeholder(name, parent);
			if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
				return null;
			if (!fresh && typeof(MonoBehaviour).IsAssignableFrom(type) && type.Assembly != typeof(Engine).Assembly)
				foreach (var go in s_Objects)
					foreach (var c in go.m_Components)
						if (type.IsInstanceOfType(c) && !c.m_Destroyed && !go.m_Placeholder)   // not another field's placeholder
							return c;
			return Placeholder(name, parent).AddComponent(type);
		}
		#endregion
	}
}
