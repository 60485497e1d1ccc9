// Stand-in for the engine's player loop. Host API (for the Player program and tests): runs frames with a fixed time step.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class EngineLoop
	{
		// Every frame advances the clock by this much (times Time.timeScale), so runs repeat.
		public const float FrameDeltaTime = 1f / 60f;

		// ---- Clock ----
		internal static double s_time;
		internal static double s_unscaledTime;
		internal static double s_fixedTime;
		internal static int s_frameCount;
		internal static float s_deltaTime;
		internal static float s_unscaledDeltaTime;
		internal static bool s_inFixedStep;
		internal static bool s_inFrame;

		// ---- Registries ----
		private static readonly List<GameObject> s_objects = new List<GameObject>();
		private static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
		private static readonly List<MonoBehaviour> s_startQueue = new List<MonoBehaviour>();
		private static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		private static readonly List<InvokeEntry> s_invokes = new List<InvokeEntry>();
		private static readonly List<Object> s_pendingDestroy = new List<Object>();
		private static readonly List<KeyValuePair<Object, double>> s_timedDestroy = new List<KeyValuePair<Object, double>>();
		private static readonly List<SceneRequest> s_sceneRequests = new List<SceneRequest>();

		// While above zero, new GameObjects are assets (prefabs), outside the scene.
		internal static int s_creatingAssets;

		// The scene new objects belong to while the host builds a scene it was asked for.
		internal static string s_buildingScene;

		// Objects made while the host builds a scene; their scripts wake once it is built.
		private static List<GameObject> s_deferredObjects;

		// Raised with a scene's name when the game asks for it to be loaded (SceneManager.LoadScene*).
		// The host builds the scene in its handler; objects made there belong to that scene, and,
		// as when the engine loads a scene, their Awake/OnEnable run only once the handler returns
		// (so the host can set fields first); Start follows in the next frame.
		// A request made during a frame is handed over at the end of that frame (after the old
		// scene's objects are destroyed, for a single load); between frames it is handed over at once.
		public static event Action<string> SceneLoadRequested;

		// ---- Host API ----

		// Runs one frame: Start for new scripts, fixed updates (with the physics step),
		// Update, Invokes, coroutines, animation events, LateUpdate, end-of-frame coroutines, then
		// pending Destroys and scene loads.
		public static void Frame()
		{
			if (s_inFrame)
				throw new InvalidOperationException("EngineLoop.Frame called from inside a frame.");
			s_inFrame = true;
			try
			{
				s_frameCount++;
				s_unscaledDeltaTime = FrameDeltaTime;
				s_deltaTime = FrameDeltaTime * Time.s_timeScale;
				s_unscaledTime += s_unscaledDeltaTime;
				s_time += s_deltaTime;

				RunStarts();
				RunFixedSteps();
				RunStarts();

				foreach (MonoBehaviour mb in s_behaviours.ToArray())
					if (CanRun(mb))
						mb.CallMessage(mb.Messages.Update);

				RunInvokes();
				RunCoroutines(Coroutine.WaitKind.NextFrame);
				Animator.RunEvents(s_deltaTime);

				foreach (MonoBehaviour mb in s_behaviours.ToArray())
					if (CanRun(mb))
						mb.CallMessage(mb.Messages.LateUpdate);

				RunCoroutines(Coroutine.WaitKind.EndOfFrame);
				RunDestroys();
				RunSceneRequests();
			}
			finally
			{
				Input.EndFrame();
				Compact();
				s_inFrame = false;
			}
		}

		public static void RunFrames(int n)
		{
			for (int i = 0; i < n; i++)
				Frame();
		}

		// Destroys every object (prefabs too), drops all coroutines, Invokes and pending work, and
		// puts the clock, time scale, input and the network back to their start. For tests.
		public static void Reset()
		{
			foreach (GameObject go in s_objects.ToArray())
				if (!go.m_destroyed && go.m_transform.m_parent == null)
					Lifecycle.DestroyNow(go);
			s_objects.Clear();
			s_behaviours.Clear();
			s_startQueue.Clear();
			s_coroutines.Clear();
			s_invokes.Clear();
			s_pendingDestroy.Clear();
			s_timedDestroy.Clear();
			s_sceneRequests.Clear();
			Animator.ResetEvents();
			s_creatingAssets = 0;
			s_buildingScene = null;
			s_deferredObjects = null;
			s_time = 0;
			s_unscaledTime = 0;
			s_fixedTime = 0;
			s_frameCount = 0;
			s_deltaTime = 0f;
			s_unscaledDeltaTime = 0f;
			s_inFixedStep = false;
			s_inFrame = false;
			Time.s_timeScale = 1f;
			Time.s_fixedDeltaTime = 0.02f;
			Screen.SetResolution(1920, 1080, false);
			Input.ResetAll();
			SceneManager.ResetScenes();
			Networking.NetworkManager.ResetNetwork();
		}

		// Makes an empty prefab: an object outside the scene whose scripts do not run. Children
		// parented to it (before components are added to them) are part of the prefab too.
		// Instantiate makes live copies of it.
		public static GameObject CreatePrefab(string name)
		{
			s_creatingAssets++;
			try
			{
				return new GameObject(name);
			}
			finally
			{
				s_creatingAssets--;
			}
		}

		// ---- Registration ----

		internal static void RegisterGameObject(GameObject go)
		{
			go.m_sceneName = go.m_isAsset ? null : (s_buildingScene ?? SceneManager.s_activeScene);
			if (s_deferredObjects != null && !go.m_isAsset)
			{
				go.m_deferred = true;
				s_deferredObjects.Add(go);
			}
			s_objects.Add(go);
		}

		internal static void RegisterComponent(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
				s_behaviours.Add(mb);
		}

		// Destroyed objects leave the lists here, at the end of each frame.
		private static void Compact()
		{
			s_objects.RemoveAll(o => o.m_destroyed);
			s_behaviours.RemoveAll(b => b.m_destroyed);
			s_coroutines.RemoveAll(c => c.m_finished || c.m_owner.m_destroyed);
			s_invokes.RemoveAll(i => i.Cancelled || i.Owner.m_destroyed);
		}

		// Live GameObjects of the scenes (not prefabs), in the order they were made.
		internal static IEnumerable<GameObject> SceneObjects()
		{
			for (int i = 0; i < s_objects.Count; i++)
			{
				GameObject go = s_objects[i];
				if (!go.m_destroyed && !go.IsAsset)
					yield return go;
			}
		}

		internal static IEnumerable<Object> FindObjects(Type type, bool firstOnly)
		{
			bool wantObjects = type.IsAssignableFrom(typeof(GameObject));
			for (int i = 0; i < s_objects.Count; i++)
			{
				GameObject go = s_objects[i];
				if (go.m_destroyed || go.IsAsset || !go.activeInHierarchy)
					continue;
				if (wantObjects)
					yield return go;
				foreach (Component c in go.m_components.ToArray())
					if (!c.m_destroyed && type.IsInstanceOfType(c))
						yield return c;
			}
		}

		private static bool CanRun(MonoBehaviour mb)
		{
			return !mb.m_destroyed && mb.m_started && mb.m_live;
		}

		// ---- Start ----

		internal static void QueueStart(MonoBehaviour mb)
		{
			if (mb.m_startQueued)
				return;
			mb.m_startQueued = true;
			s_startQueue.Add(mb);
		}

		private static void RunStarts()
		{
			for (int round = 0; round < 100 && s_startQueue.Count > 0; round++)
			{
				MonoBehaviour[] batch = s_startQueue.ToArray();
				s_startQueue.Clear();
				foreach (MonoBehaviour mb in batch)
				{
					mb.m_startQueued = false;
					if (mb.m_destroyed || mb.m_started || !mb.m_live)
						continue;
					mb.m_started = true;
					mb.CallMessage(mb.Messages.Start);
				}
			}
		}

		// ---- Fixed steps ----

		private static void RunFixedSteps()
		{
			float step = Time.s_fixedDeltaTime;
			if (step <= 0f)
				return;
			while (s_fixedTime + step <= s_time + 1e-7)
			{
				s_fixedTime += step;
				s_inFixedStep = true;
				try
				{
					foreach (MonoBehaviour mb in s_behaviours.ToArray())
						if (CanRun(mb))
							mb.CallMessage(mb.Messages.FixedUpdate);
					Physics2D.Step(step);
					RunCoroutines(Coroutine.WaitKind.FixedUpdate);
				}
				finally
				{
					s_inFixedStep = false;
				}
			}
		}

		// ---- Coroutines ----

		internal static void AddCoroutine(Coroutine co)
		{
			s_coroutines.Add(co);
		}

		internal static List<Coroutine> CoroutinesOf(MonoBehaviour mb)
		{
			List<Coroutine> list = new List<Coroutine>();
			foreach (Coroutine co in s_coroutines)
				if (co.m_owner == (object)mb && !co.m_finished)
					list.Add(co);
			return list;
		}

		internal static void StopCoroutinesOf(MonoBehaviour mb)
		{
			foreach (Coroutine co in s_coroutines)
				if ((object)co.m_owner == mb)
					co.Stop();
		}

		// A coroutine ended: those waiting for it (yield return StartCoroutine(...)) go on now.
		internal static void ResumeWaitersOf(Coroutine finished)
		{
			foreach (Coroutine co in s_coroutines.ToArray())
			{
				if (co.m_finished || co.m_wait != Coroutine.WaitKind.OtherCoroutine || co.m_waitCoroutine != finished)
					continue;
				if (co.m_owner.m_destroyed)
					continue;
				co.Step();
			}
		}

		private static void RunCoroutines(Coroutine.WaitKind phase)
		{
			int frame = s_frameCount;
			double time = s_time;
			Coroutine[] queue = s_coroutines.ToArray();
			Array.Sort(queue, Coroutine.CompareQueued);
			foreach (Coroutine co in queue)
			{
				if (co.m_finished)
					continue;
				if (co.m_owner.m_destroyed)
				{
					co.Stop();
					continue;
				}
				if (co.IsReady(phase, frame, time))
					co.Step();
			}
		}

		// ---- Invoke ----

		internal static void AddInvoke(InvokeEntry entry)
		{
			s_invokes.Add(entry);
		}

		internal static void CancelInvokes(MonoBehaviour mb, string methodName)
		{
			foreach (InvokeEntry e in s_invokes)
				if ((object)e.Owner == mb && (methodName == null || e.MethodName == methodName))
					e.Cancelled = true;
		}

		private static void RunInvokes()
		{
			foreach (InvokeEntry e in s_invokes.ToArray())
			{
				if (e.Cancelled || e.Owner.m_destroyed)
				{
					e.Cancelled = true;
					continue;
				}
				if (s_time + 1e-7 < e.Due)
					continue;
				if (e.RepeatRate > 0f)
					e.Due += e.RepeatRate;
				else
					e.Cancelled = true;
				e.Owner.CallMessage(e.Method);
			}
		}

		// ---- Destroy ----

		internal static void ScheduleDestroy(Object obj, float t)
		{
			if (t > 0f)
				s_timedDestroy.Add(new KeyValuePair<Object, double>(obj, s_time + t));
			else if (!s_pendingDestroy.Contains(obj))
				s_pendingDestroy.Add(obj);
		}

		internal static void DestroyNow(Object obj)
		{
			Lifecycle.DestroyNow(obj);
		}

		private static void RunDestroys()
		{
			for (int i = 0; i < s_timedDestroy.Count; i++)
			{
				if (s_timedDestroy[i].Value <= s_time + 1e-7)
				{
					if (!s_pendingDestroy.Contains(s_timedDestroy[i].Key))
						s_pendingDestroy.Add(s_timedDestroy[i].Key);
					s_timedDestroy.RemoveAt(i);
					i--;
				}
			}
			// Destroying may ask for more destroys (OnDestroy); those happen now too.
			for (int round = 0; round < 100 && s_pendingDestroy.Count > 0; round++)
			{
				Object[] batch = s_pendingDestroy.ToArray();
				s_pendingDestroy.Clear();
				foreach (Object obj in batch)
					if (!obj.m_destroyed)
						Lifecycle.DestroyNow(obj);
			}
		}

		// ---- Scenes ----

		internal sealed class SceneRequest
		{
			public string Name;
			public bool Unload;
			public LoadSceneMode Mode;
			public AsyncOperation Operation;
		}

		// Between frames the load happens at once, after the destroys asked for before it (as at a frame's end).
		internal static void RequestScene(SceneRequest request)
		{
			s_sceneRequests.Add(request);
			if (!s_inFrame)
			{
				RunDestroys();
				RunSceneRequests();
			}
		}

		private static void RunSceneRequests()
		{
			while (s_sceneRequests.Count > 0)
			{
				SceneRequest r = s_sceneRequests[0];
				s_sceneRequests.RemoveAt(0);
				if (r.Unload)
				{
					DestroySceneObjects(r.Name);
					SceneManager.s_loadedScenes.Remove(r.Name);
				}
				else
				{
					if (r.Mode == LoadSceneMode.Single)
					{
						DestroySceneObjects(null);
						SceneManager.s_loadedScenes.Clear();
						SceneManager.s_activeScene = r.Name;
					}
					if (!SceneManager.s_loadedScenes.Contains(r.Name))
						SceneManager.s_loadedScenes.Add(r.Name);
					string previous = s_buildingScene;
					List<GameObject> previousDeferred = s_deferredObjects;
					List<GameObject> built = new List<GameObject>();
					s_buildingScene = r.Name;
					s_deferredObjects = built;
					try
					{
						Action<string> handler = SceneLoadRequested;
						if (handler != null)
							handler(r.Name);
					}
					finally
					{
						s_buildingScene = previous;
						s_deferredObjects = previousDeferred;
						WakeBuiltObjects(built);
					}
				}
				if (r.Operation != null)
					r.Operation.Complete();
			}
		}

		// Awake/OnEnable for the objects of a scene just built, root by root in the order made.
		private static void WakeBuiltObjects(List<GameObject> built)
		{
			HashSet<GameObject> set = new HashSet<GameObject>(built);
			foreach (GameObject go in built)
				go.m_deferred = false;
			foreach (GameObject go in built)
			{
				if (go.m_destroyed)
					continue;
				Transform p = go.m_transform.m_parent;
				if (p != null && set.Contains(p.m_gameObject))
					continue;
				if (go.IsRunning)
					Lifecycle.RefreshHierarchy(go);
			}
		}

		// Destroys the root objects of a scene (of every scene when name is null), except those
		// kept with DontDestroyOnLoad.
		private static void DestroySceneObjects(string sceneName)
		{
			foreach (GameObject go in s_objects.ToArray())
			{
				if (go.m_destroyed || go.m_isAsset || go.m_transform.m_parent != null || go.m_dontDestroyOnLoad)
					continue;
				if (sceneName != null && go.m_sceneName != sceneName)
					continue;
				Lifecycle.DestroyNow(go);
			}
		}
	}
}
