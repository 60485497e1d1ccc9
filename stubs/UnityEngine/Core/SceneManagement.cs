// Stand-in for UnityEngine.SceneManagement and UnityEngine.AsyncOperation: scene loads are handed to the host (EngineLoop.SceneLoadRequested).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		private bool m_isDone;

		public bool isDone
		{
			get { return m_isDone; }
		}

		internal void Complete()
		{
			m_isDone = true;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode
	{
		Single = 0,
		Additive = 1
	}

	public class SceneManager
	{
		internal static string s_activeScene = string.Empty;
		internal static readonly List<string> s_loadedScenes = new List<string>();

		internal static void ResetScenes()
		{
			s_activeScene = string.Empty;
			s_loadedScenes.Clear();
		}

		public static void LoadScene(string sceneName)
		{
			LoadScene(sceneName, LoadSceneMode.Single);
		}

		public static void LoadScene(string sceneName, LoadSceneMode mode)
		{
			LoadSceneAsync(sceneName, mode);
		}

		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			return LoadSceneAsync(sceneName, LoadSceneMode.Single);
		}

		// The load happens at the end of the current frame (at once between frames): for a single
		// load the old scenes' objects are destroyed (not those kept with DontDestroyOnLoad), then
		// the host gets the name through EngineLoop.SceneLoadRequested and builds the scene.
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
		{
			AsyncOperation op = new AsyncOperation();
			EngineLoop.RequestScene(new EngineLoop.SceneRequest { Name = sceneName, Mode = mode, Operation = op });
			return op;
		}

		// Destroys the scene's objects at the end of the current frame (at once between frames).
		public static AsyncOperation UnloadSceneAsync(string sceneName)
		{
			AsyncOperation op = new AsyncOperation();
			EngineLoop.RequestScene(new EngineLoop.SceneRequest { Name = sceneName, Unload = true, Operation = op });
			return op;
		}
	}
}
