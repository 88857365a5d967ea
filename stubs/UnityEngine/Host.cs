// Stands in for the Unity engine: the player loop, scenes, lifecycle messages, Instantiate, Invoke and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	// What the host program (player/) and the tests call to do Unity's part.
	public static class Host
	{
		// each frame after Update, coroutines and Invokes (DOTween and Spriter stand-ins advance on it)
		public static event Action<float> Frame;

		// runs the action once, at the Frame event after this call (the stand-ins' answers that come on a later frame)
		public static void NextFrame(Action action)
		{
			Action<float> once = null;
			once = deltaTime =>
			{
				Frame -= once;
				action();
			};
			Frame += once;
		}

		public static void Reset(string persistentDataPath)
		{
			foreach (GameObject go in Engine.objects)
			{
				MarkDestroyed(go);
			}
			Engine.objects.Clear();
			Engine.invokes.Clear();
			Engine.coroutines.Clear();
			Engine.destroyQueue.Clear();
			Engine.scenes.Clear();
			Engine.pendingScene = -1;
			Engine.building = false;
			Frame = null;
			SceneManager.current = -1;
			Time.time = 0;
			Time.deltaTime = 0;
			Time.frameCount = 0;
			Input.Reset();
			Resources.cache.Clear();
			Application.persistentDataPath = persistentDataPath;
			PlayerPrefs.Load();
		}

		static void MarkDestroyed(GameObject go)
		{
			go.destroyed = true;
			foreach (Component c in go.components)
			{
				c.destroyed = true;
			}
		}

		public static void RegisterScene(int index, Action build)
		{
			Engine.scenes[index] = build;
		}

		// destroys the current scene's objects, builds the scene, then wakes what the build made in creation order
		public static void LoadScene(int index)
		{
			Engine.pendingScene = -1;
			foreach (GameObject go in Engine.objects.ToList())
			{
				// Every root object is destroyed here, including prefabs built with Host.Prefab,
				// while Unity keeps prefab assets and DontDestroyOnLoad objects across a load.
				if (go.transform.parent == null)
				{
					Engine.DestroyNow(go);
				}
			}
			Engine.invokes.Clear();
			Engine.coroutines.Clear();
			SceneManager.current = index;
			int first = Engine.objects.Count;
			Engine.building = true;
			try
			{
				// An index that was never registered throws KeyNotFoundException here, after the
				// old objects are already gone, while Unity only logs an error for a scene that is
				// not in the build.
				Engine.scenes[index]();
			}
			finally
			{
				Engine.building = false;
			}
			foreach (GameObject go in Engine.objects.Skip(first).ToList())
			{
				Engine.Wake(go, false);
			}
		}

		public static void Tick(float deltaTime)
		{
			if (Engine.pendingScene >= 0)
			{
				LoadScene(Engine.pendingScene);
			}
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			Time.frameCount++;
			Input.NextFrame();

			foreach (MonoBehaviour mb in Engine.Running())
			{
				if (!mb.started && Engine.IsRunning(mb))
				{
					mb.started = true;
					Engine.Send(mb, "Start");
				}
			}
			// Only Start, Update and LateUpdate go out each frame in this stub, while Unity also
			// sends FixedUpdate and its physics and rendering messages.
			Engine.SendStarted("Update");
			Engine.RunInvokes();
			Engine.RunCoroutines();
			if (Frame != null)
			{
				foreach (Action<float> listener in Frame.GetInvocationList())
				{
					try
					{
						listener(deltaTime);
					}
					catch (Exception e)
					{
						Debug.LogException(e);
					}
				}
			}
			Engine.SendStarted("LateUpdate");
			Engine.ProcessDestroyQueue();
			UI.ScrollRect.LayoutContents();
		}

		public static void Run(float seconds)
		{
			for (float t = 0; t < seconds - 0.0001f; t += 1f / 60f)
			{
				Tick(1f / 60f);
			}
		}

		// a tap at a world point: the mouse button is down on the next frame and up on the one after
		public static void Click(Vector2 worldPoint)
		{
			Input.clicks.Enqueue(worldPoint);
		}

		public static void SendApplicationPause(bool paused)
		{
			foreach (MonoBehaviour mb in Engine.Running())
			{
				Engine.Send(mb, "OnApplicationPause", paused);
			}
		}

		public static void SendApplicationQuit()
		{
			foreach (MonoBehaviour mb in Engine.Running())
			{
				Engine.Send(mb, "OnApplicationQuit");
			}
		}

		// keeps a built object out of the scene (no lifecycle, not found) until it is instantiated
		public static GameObject Prefab(GameObject go)
		{
			go.isPrefab = true;
			return go;
		}

		public static int CurrentScene { get { return SceneManager.current; } }

		// the live objects (prefabs too, which are never activeInHierarchy), in creation order
		public static IEnumerable<GameObject> Objects
		{
			get { return Engine.objects.Where(go => !go.destroyed).ToList(); }
		}

		// the first path that exists, walking up from the current folder and then from the program's; null if none
		public static string FindUpward(string relativePath, Func<string, bool> exists)
		{
			foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
			{
				for (DirectoryInfo dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
				{
					string path = Path.Combine(dir.FullName, relativePath);
					if (exists(path))
					{
						return path;
					}
				}
			}
			return null;
		}
	}

	internal static class Engine
	{
		internal class PendingInvoke
		{
			internal MonoBehaviour target;
			internal string method;
			internal float time;
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
		internal static int pendingScene = -1;
		internal static bool building;
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

		internal static void Register(GameObject go)
		{
			objects.Add(go);
		}

		internal static void Attach(GameObject go, Component c)
		{
			c.owner = go;
			go.components.Add(c);
		}

		internal static Component AddComponent(GameObject go, Type type)
		{
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (go.GetComponent(req.type) == null)
				{
					AddComponent(go, req.type);
				}
			}
			if (typeof(Transform).IsAssignableFrom(type))
			{
				return type.IsInstanceOfType(go.transform) ? go.transform : ReplaceTransform(go, (Transform)Activator.CreateInstance(type));
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(go, c);
			if (!building && go.activeInHierarchy)
			{
				WakeComponent(c);
			}
			return c;
		}

		// a UI object's Transform becomes a RectTransform, as Unity does
		static Transform ReplaceTransform(GameObject go, Transform t)
		{
			Transform old = go.transform;
			t.owner = go;
			t.CopyFrom(old);
			t.parentTransform = old.parentTransform;
			t.children = old.children;
			foreach (Transform child in t.children)
			{
				child.parentTransform = t;
			}
			if (old.parentTransform != null)
			{
				List<Transform> siblings = old.parentTransform.children;
				siblings[siblings.IndexOf(old)] = t;
			}
			go.components[0] = t;
			old.destroyed = true;
			return t;
		}

		internal static bool IsRunning(MonoBehaviour mb)
		{
			return !mb.destroyed && mb.enableSent && mb.isEnabled && mb.owner.activeInHierarchy;
		}

		// the behaviours that get frame messages now, in creation order
		internal static List<MonoBehaviour> Running()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in objects)
			{
				if (!go.destroyed && go.activeInHierarchy)
				{
					foreach (Component c in go.components)
					{
						if (c is MonoBehaviour mb && IsRunning(mb))
						{
							list.Add(mb);
						}
					}
				}
			}
			return list;
		}

		// a frame message to each running behaviour that has had Start
		internal static void SendStarted(string name)
		{
			foreach (MonoBehaviour mb in Running())
			{
				if (mb.started && IsRunning(mb))
				{
					Send(mb, name);
				}
			}
		}

		internal static void WakeComponent(Component c)
		{
			if (c is MonoBehaviour mb && !mb.destroyed)
			{
				if (!mb.awoken)
				{
					mb.awoken = true;
					Send(mb, "Awake");
				}
				if (mb.isEnabled && !mb.enableSent && mb.owner.activeInHierarchy && !mb.destroyed)
				{
					mb.enableSent = true;
					Send(mb, "OnEnable");
				}
			}
		}

		// Awake (once) and OnEnable of an object that is now active in the hierarchy, and of its children
		internal static void Wake(GameObject go, bool children)
		{
			if (go.destroyed || !go.activeInHierarchy)
			{
				return;
			}
			foreach (Component c in go.components.ToList())
			{
				WakeComponent(c);
			}
			if (children)
			{
				foreach (Transform child in go.transform.children.ToList())
				{
					Wake(child.gameObject, true);
				}
			}
		}

		static void Sleep(GameObject go)
		{
			foreach (Component c in go.components.ToList())
			{
				if (c is MonoBehaviour mb && mb.enableSent)
				{
					mb.enableSent = false;
					coroutines.RemoveAll(co => co.owner == (object)mb);
					Send(mb, "OnDisable");
				}
			}
			foreach (Transform child in go.transform.children.ToList())
			{
				if (child.gameObject.active)
				{
					Sleep(child.gameObject);
				}
			}
		}

		internal static void HierarchyChanged(GameObject go, bool wasActive)
		{
			if (building || go.destroyed)
			{
				return;
			}
			bool now = go.activeInHierarchy;
			if (now && !wasActive)
			{
				Wake(go, true);
			}
			else if (!now && wasActive)
			{
				Sleep(go);
			}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (building || !(b is MonoBehaviour mb) || !mb.awoken || !mb.owner.activeInHierarchy)
			{
				return;
			}
			if (mb.isEnabled && !mb.enableSent)
			{
				mb.enableSent = true;
				Send(mb, "OnEnable");
			}
			else if (!mb.isEnabled && mb.enableSent)
			{
				mb.enableSent = false;
				Send(mb, "OnDisable");
			}
		}

		internal static void DimensionsChanged(RectTransform t)
		{
			if (building)
			{
				return;
			}
			foreach (Component c in t.gameObject.components.ToList())
			{
				if (c is MonoBehaviour mb && IsRunning(mb))
				{
					Send(mb, "OnRectTransformDimensionsChange");
				}
			}
		}

		internal static void Send(MonoBehaviour mb, string name, params object[] args)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, args.Length);
			if (m == null)
			{
				return;
			}
			try
			{
				// The return value is dropped, so a message written as an IEnumerator, such as a
				// coroutine Start, never runs its body here, while Unity runs such a message as a
				// coroutine.
				m.Invoke(mb, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
		}

		static MethodInfo FindMethod(Type type, string name, int argCount)
		{
			if (!methods.TryGetValue((type, name, argCount), out MethodInfo found))
			{
				for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
				{
					found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argCount);
				}
				methods[(type, name, argCount)] = found;
			}
			return found;
		}

		#region Destroy

		internal static void Destroy(Object obj)
		{
			if ((object)obj == null || obj.destroyed || obj.destroyPending)
			{
				return;
			}
			obj.destroyPending = true;
			destroyQueue.Add(obj);
		}

		internal static void ProcessDestroyQueue()
		{
			while (destroyQueue.Count > 0)
			{
				Object obj = destroyQueue[0];
				destroyQueue.RemoveAt(0);
				if (obj is GameObject go)
				{
					DestroyNow(go);
				}
				else if (obj is Component c)
				{
					DestroyComponent(c);
				}
				else
				{
					obj.destroyed = true;
				}
			}
		}

		internal static void DestroyNow(GameObject go)
		{
			if (go.destroyed)
			{
				return;
			}
			if (go.activeInHierarchy)
			{
				Sleep(go);
			}
			Transform t = go.transform;
			if (t.parentTransform != null)
			{
				t.parentTransform.children.Remove(t);
				t.parentTransform = null;
			}
			Remove(go);
		}

		static void Remove(GameObject go)
		{
			foreach (Component c in go.components.ToList())
			{
				Forget(c);
			}
			go.destroyed = true;
			objects.Remove(go);
			foreach (Transform child in go.transform.children.ToList())
			{
				Remove(child.gameObject);
			}
		}

		static void Forget(Component c)
		{
			if (c is MonoBehaviour mb)
			{
				invokes.RemoveAll(i => i.target == (object)mb);
				coroutines.RemoveAll(co => co.owner == (object)mb);
				if (mb.awoken)
				{
					Send(mb, "OnDestroy");
				}
			}
			c.destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			if (c.destroyed)
			{
				return;
			}
			if (c is MonoBehaviour mb && mb.enableSent)
			{
				mb.enableSent = false;
				Send(mb, "OnDisable");
			}
			// A Transform is removed like any other component here, while Unity refuses to destroy
			// a Transform and logs an error instead.
			Forget(c);
			c.owner.components.Remove(c);
		}

		#endregion

		#region Instantiate

		internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays)
		{
			GameObject source = original is Component oc ? oc.gameObject : (GameObject)original;
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<(Component, Component)> pairs = new List<(Component, Component)>();
			GameObject clone = CloneObject(source, map, pairs);
			clone.name = source.name + "(Clone)";
			foreach ((Component from, Component to) in pairs)
			{
				CopyFields(from, to, from.GetType(), map, 0);
			}
			Transform t = clone.transform;
			if (parent != null)
			{
				t.parentTransform = parent;
				parent.children.Add(t);
				if (worldPositionStays)
				{
					t.position = source.transform.position;
				}
			}
			if (!building)
			{
				Wake(clone, true);
			}
			return (Object)map[original];
		}

		static GameObject CloneObject(GameObject source, Dictionary<object, object> map, List<(Component, Component)> pairs)
		{
			GameObject clone = new GameObject(source.name, true);
			clone.tag = source.tag;
			clone.active = source.active;
			map[source] = clone;
			foreach (Component c in source.components)
			{
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				Attach(clone, copy);
				map[c] = copy;
				pairs.Add((c, copy));
			}
			foreach (Transform child in source.transform.children)
			{
				Transform childClone = CloneObject(child.gameObject, map, pairs).transform;
				childClone.parentTransform = clone.transform;
				clone.transform.children.Add(childClone);
			}
			return clone;
		}

		// copies what Unity serializes: public fields and [SerializeField] ones (all fields of the engine's own types),
		// with references into the cloned hierarchy pointing at the clones
		static void CopyFields(object from, object to, Type type, Dictionary<object, object> map, int depth)
		{
			for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
			{
				bool engineType = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsDefined(typeof(NonSerializedAttribute), false) || (f.IsInitOnly && !engineType))
					{
						continue;
					}
					if (engineType || f.IsPublic || f.IsDefined(typeof(SerializeField), true))
					{
						if (engineType || IsSerializable(f.FieldType))
						{
							f.SetValue(to, CopyValue(f.GetValue(from), map, depth));
						}
					}
				}
			}
		}

		static bool IsSerializable(Type type)
		{
			if (type.IsArray)
			{
				return IsSerializable(type.GetElementType());
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				return IsSerializable(type.GetGenericArguments()[0]);
			}
			return type.IsValueType || type == typeof(string) || typeof(Object).IsAssignableFrom(type)
				|| typeof(Events.UnityEvent).IsAssignableFrom(type) || type.IsDefined(typeof(SerializableAttribute), false);
		}

		static object CopyValue(object value, Dictionary<object, object> map, int depth)
		{
			if (value is Delegate call && call.Target is Object target && map.TryGetValue(target, out object targetClone))
			{
				// a listener on a component of the clone calls the clone's component, as Unity's persistent listeners do
				return Delegate.CreateDelegate(call.GetType(), targetClone, call.Method);
			}
			if (value == null || value is string || value.GetType().IsValueType || value is Delegate)
			{
				return value;
			}
			if (value is Object o)
			{
				return map.TryGetValue(o, out object clone) ? clone : o;
			}
			if (value is Array array)
			{
				Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
				{
					copy.SetValue(CopyValue(array.GetValue(i), map, depth), i);
				}
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list)
				{
					copy.Add(CopyValue(item, map, depth));
				}
				return copy;
			}
			if (depth >= 7 || !(value.GetType().IsDefined(typeof(SerializableAttribute), false) || value is Events.UnityEvent))
			{
				return value;
			}
			object inner = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(value, null);
			CopyFields(value, inner, value.GetType(), map, depth + 1);
			return inner;
		}

		#endregion

		#region Invoke and coroutines

		internal static void RunInvokes()
		{
			List<PendingInvoke> due = invokes.Where(i => i.time <= Time.time).OrderBy(i => i.time).ToList();
			foreach (PendingInvoke i in due)
			{
				if (invokes.Remove(i) && !i.target.destroyed)
				{
					MethodInfo m = FindMethod(i.target.GetType(), i.method, 0);
					if (m == null)
					{
						Debug.LogError("Trying to Invoke method: " + i.target.GetType().Name + "." + i.method + " couldn't be called.");
						continue;
					}
					Send(i.target, i.method);
				}
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(co);
			Step(co);
			return co;
		}

		internal static void RunCoroutines()
		{
			foreach (Coroutine co in coroutines.ToList())
			{
				if (co.lastFrame == Time.frameCount || !coroutines.Contains(co))
				{
					continue;
				}
				if (co.waitingFor == null ? Time.time >= co.resumeAt : co.waitingFor.isDone)
				{
					Step(co);
				}
			}
		}

		static void Step(Coroutine co)
		{
			co.lastFrame = Time.frameCount;
			bool moved = false;
			try
			{
				moved = co.routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
			if (!moved)
			{
				coroutines.Remove(co);
				return;
			}
			// Only WWW and WaitForSeconds are waited on, so any other yielded value, such as a
			// Coroutine, WaitForEndOfFrame or a nested IEnumerator, resumes on the next frame.
			// Unity instead waits for a yielded coroutine to finish and runs a yielded IEnumerator
			// as a nested one.
			co.waitingFor = co.routine.Current as WWW;
			co.resumeAt = co.routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
		}

		#endregion
	}
}
