// Stand-in for UnityEngine.SceneManagement.SceneManager: loads the host's registered scenes (single/additive, async over frames).
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		class Pending
		{
			public AsyncOperation op;
			public EngineHost.SceneEntry entry;
			public LoadSceneMode mode;
			public SceneData unload;
			public bool sync;
			public int frames;
		}

		static readonly List<SceneData> loaded = new List<SceneData>();
		static readonly List<Pending> pending = new List<Pending>();
		static SceneData active, dontDestroy;

		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
		public static event UnityAction<Scene> sceneUnloaded;
		public static event UnityAction<Scene, Scene> activeSceneChanged;

		internal static SceneData ActiveData
		{
			get
			{
				if (active == null)
				{
					active = new SceneData { name = "Untitled", buildIndex = -1, isLoaded = true };
					loaded.Add(active);
				}
				return active;
			}
		}

		internal static SceneData DontDestroyScene => dontDestroy ?? (dontDestroy = new SceneData { name = "DontDestroyOnLoad", buildIndex = -1, isLoaded = true });

		public static int sceneCount => loaded.Count;

		public static int sceneCountInBuildSettings
		{
			get
			{
				int count = 0;
				foreach (int i in EngineHost.sceneTable.Keys) count = Math.Max(count, i + 1);
				return count;
			}
		}

		public static Scene GetActiveScene() { return new Scene(ActiveData); }

		public static bool SetActiveScene(Scene scene)
		{
			if (!scene.isLoaded || scene.data == dontDestroy) return false;
			if (scene.data != active)
			{
				Scene old = new Scene(active);
				active = scene.data;
				activeSceneChanged?.Invoke(old, scene);
			}
			return true;
		}

		public static Scene GetSceneAt(int index) { return new Scene(loaded[index]); }
		public static Scene GetSceneByBuildIndex(int buildIndex) { return new Scene(loaded.Find(s => s.buildIndex == buildIndex)); }
		public static Scene GetSceneByName(string name) { return new Scene(loaded.Find(s => s.name == name)); }

		internal static EngineHost.SceneEntry Entry(int buildIndex)
		{
			return EngineHost.sceneTable.TryGetValue(buildIndex, out EngineHost.SceneEntry e) ? e : null;
		}

		internal static EngineHost.SceneEntry Entry(string nameOrPath)
		{
			foreach (EngineHost.SceneEntry e in EngineHost.sceneTable.Values)
			{
				string path = SceneUtility.GetScenePathByBuildIndex(e.buildIndex);
				if (e.name == nameOrPath || path == nameOrPath || path == nameOrPath + ".unity" || path.EndsWith("/" + nameOrPath + ".unity")) return e;
			}
			return null;
		}

		public static void LoadScene(int sceneBuildIndex) { LoadScene(Entry(sceneBuildIndex), LoadSceneMode.Single, "" + sceneBuildIndex); }
		public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) { LoadScene(Entry(sceneBuildIndex), mode, "" + sceneBuildIndex); }
		public static void LoadScene(string sceneName) { LoadScene(Entry(sceneName), LoadSceneMode.Single, sceneName); }
		public static void LoadScene(string sceneName, LoadSceneMode mode) { LoadScene(Entry(sceneName), mode, sceneName); }

		static void LoadScene(EngineHost.SceneEntry entry, LoadSceneMode mode, string asked)
		{
			if (entry == null)
			{
				Debug.LogError("Scene '" + asked + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			// In the Idle phase the load happens at once, where Unity completes LoadScene in the
			// next frame; in other phases it waits for ProcessPending.
			if (EngineHost.phase == EngineHost.Phase.Idle) LoadNow(entry, mode);
			else pending.Add(new Pending { entry = entry, mode = mode, sync = true });
		}

		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return LoadSceneAsync(Entry(sceneBuildIndex), LoadSceneMode.Single, "" + sceneBuildIndex); }
		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode) { return LoadSceneAsync(Entry(sceneBuildIndex), mode, "" + sceneBuildIndex); }
		public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(Entry(sceneName), LoadSceneMode.Single, sceneName); }
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return LoadSceneAsync(Entry(sceneName), mode, sceneName); }

		static AsyncOperation LoadSceneAsync(EngineHost.SceneEntry entry, LoadSceneMode mode, string asked)
		{
			if (entry == null)
			{
				Debug.LogError("Scene '" + asked + "' couldn't be loaded because it has not been added to the build settings.");
				return null;
			}
			AsyncOperation op = new AsyncOperation();
			pending.Add(new Pending { op = op, entry = entry, mode = mode });
			return op;
		}

		public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex) { return UnloadSceneAsync(GetSceneByBuildIndex(sceneBuildIndex)); }
		public static AsyncOperation UnloadSceneAsync(string sceneName) { return UnloadSceneAsync(GetSceneByName(sceneName)); }

		public static AsyncOperation UnloadSceneAsync(Scene scene)
		{
			if (!scene.isLoaded || loaded.Count < 2 || !loaded.Contains(scene.data)) return null;
			AsyncOperation op = new AsyncOperation();
			pending.Add(new Pending { op = op, unload = scene.data });
			return op;
		}

		// End of each frame: sync loads happen, and the first async operation moves on (0.3 progress a frame, held at 0.9 until allowed).
		internal static void ProcessPending()
		{
			foreach (Pending p in pending.ToArray())
				if (p.sync)
				{
					pending.Remove(p);
					LoadNow(p.entry, p.mode);
				}
			if (pending.Count == 0) return;
			Pending head = pending[0];
			if (head.unload != null)
			{
				pending.RemoveAt(0);
				if (head.unload.isLoaded) UnloadNow(head.unload);
				head.op.Complete();
				return;
			}
			head.frames++;
			head.op.progress = Math.Min(0.9f, head.frames * 0.3f);
			// With allowSceneActivation on, a load completes on the fourth call (progress 0.3,
			// 0.6, 0.9, 0.9) whatever the scene; in Unity the frames taken depend on the loading
			// work.
			if (head.frames > 3 && head.op.allowSceneActivation)
			{
				pending.RemoveAt(0);
				LoadNow(head.entry, head.mode);
				head.op.Complete();
			}
		}

		static void LoadNow(EngineHost.SceneEntry entry, LoadSceneMode mode)
		{
			SceneData old = active;
			if (mode == LoadSceneMode.Single)
				foreach (SceneData s in loaded.ToArray()) UnloadNow(s);
			SceneData scene = new SceneData { name = entry.name, buildIndex = entry.buildIndex };
			loaded.Add(scene);
			if (mode == LoadSceneMode.Single)
			{
				active = scene;
				Time.MarkLevelLoad();
			}
			SceneData before = EngineHost.buildingScene;
			EngineHost.buildingScene = scene;
			EngineHost.deferDepth++;
			try
			{
				entry.build?.Invoke();
			}
			catch (Exception e)
			{
				EngineHost.Report(e);
			}
			finally
			{
				EngineHost.deferDepth--;
				EngineHost.buildingScene = before;
			}
			scene.isLoaded = true;
			if (mode == LoadSceneMode.Single) activeSceneChanged?.Invoke(new Scene(old), new Scene(scene));
			EngineHost.RefreshAll();
			sceneLoaded?.Invoke(new Scene(scene), mode);
		}

		static void UnloadNow(SceneData scene)
		{
			foreach (GameObject go in EngineHost.LiveGameObjects())
				if (go.transform.parent == null && go.sceneData == scene) EngineHost.DestroyNow(go);
			scene.isLoaded = false;
			loaded.Remove(scene);
			if (active == scene)
			{
				active = loaded.Count > 0 ? loaded[0] : null;
				if (active != null) activeSceneChanged?.Invoke(new Scene(scene), new Scene(active));
			}
			sceneUnloaded?.Invoke(new Scene(scene));
		}

		internal static void ResetScenes()
		{
			loaded.Clear();
			pending.Clear();
			active = null;
			dontDestroy = null;
			sceneLoaded = null;
			sceneUnloaded = null;
			activeSceneChanged = null;
		}
	}
}
