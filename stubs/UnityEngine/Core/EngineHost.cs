// Stand-in for Unity's player: the scene table, the player loop on a fixed 0.02 s step, and the host/test API.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static partial class EngineHost
	{
		internal enum Phase { Idle, Fixed, Update, Late, EndOfFrame }

		internal class SceneEntry
		{
			public int buildIndex;
			public string name;
			public Action build;
		}

		internal static readonly SortedDictionary<int, SceneEntry> sceneTable = new SortedDictionary<int, SceneEntry>();
		internal static Phase phase = Phase.Idle;
		internal static bool quitRequested;

		public static List<Exception> Exceptions { get; } = new List<Exception>();
		public static bool RethrowExceptions { get; set; }
		public static bool QuitRequested => quitRequested;

		public static void RegisterScene(int buildIndex, string name, Action build)
		{
			sceneTable[buildIndex] = new SceneEntry { buildIndex = buildIndex, name = name, build = build };
		}

		// Continuations of the game's async methods run on the loop's thread, before Update, as Unity's context does.
		sealed class LoopContext : SynchronizationContext
		{
			internal readonly ConcurrentQueue<KeyValuePair<SendOrPostCallback, object>> queue = new ConcurrentQueue<KeyValuePair<SendOrPostCallback, object>>();

			public override void Post(SendOrPostCallback d, object state) { queue.Enqueue(new KeyValuePair<SendOrPostCallback, object>(d, state)); }

			internal void Drain()
			{
				int n = queue.Count;
				while (n-- > 0 && queue.TryDequeue(out KeyValuePair<SendOrPostCallback, object> work))
				{
					try { work.Key(work.Value); }
					catch (Exception e) { Report(e); }
				}
			}
		}

		static readonly LoopContext context = new LoopContext();

		static void OnLoop(Action action)
		{
			SynchronizationContext previous = SynchronizationContext.Current;
			SynchronizationContext.SetSynchronizationContext(context);
			try { action(); }
			finally { SynchronizationContext.SetSynchronizationContext(previous); }
		}

		public static void LoadFirstScene()
		{
			OnLoop(() => SceneManager.LoadScene(0, LoadSceneMode.Single));
		}

		// Runs build (creating objects and setting their fields) with Awake/OnEnable held back until it returns, as a scene load does.
		public static void BuildObjects(Action build)
		{
			deferDepth++;
			try { build(); }
			finally { deferDepth--; }
			OnLoop(RefreshAll);
		}

		// A prefab asset: not in any scene, never awake, not found by Find; Instantiate makes live copies of it.
		public static GameObject NewPrefab(string name)
		{
			return new GameObject(name, true, null);
		}

		public static GameObject MakePrefab(GameObject go)
		{
			go.transform.SetParent(null, true);
			go.sceneData = null;
			go.isAsset = true;
			foreach (Transform t in go.transform.SelfAndDescendants()) t.go.sceneData = null;
			RefreshHierarchy(go);
			return go;
		}

		public static void Frame() { OnLoop(RunFrame); }

		static void RunFrame()
		{
			Time.BeginFrame();
			RunStarts();
			phase = Phase.Fixed;
			while (Time.TryFixedStep())
			{
				Broadcast("FixedUpdate");
				Coroutines.Resume(Phase.Fixed);
				Time.EndFixedStep();
			}
			phase = Phase.Update;
			context.Drain();
			RunStarts();
			Broadcast("Update");
			Coroutines.Resume(Phase.Update);
			Invoker.Run();
			phase = Phase.Late;
			Broadcast("LateUpdate");
			phase = Phase.EndOfFrame;
			Coroutines.Resume(Phase.EndOfFrame);
			// Objects destroyed during the frame are removed only after the end-of-frame
			// coroutines resume. Unity destroys them after the Update loop and before rendering,
			// so they are already gone when WaitForEndOfFrame resumes.
			ProcessDestroys();
			Input.EndFrame();
			phase = Phase.Idle;
			SceneManager.ProcessPending();
		}

		public static int Run(int frames)
		{
			int n = 0;
			while (n < frames && !quitRequested)
			{
				Frame();
				n++;
			}
			return n;
		}

		public static int Run() { return Run(int.MaxValue); }

		public static void SendApplicationPause(bool paused) { SendToAll("OnApplicationPause", paused); }
		public static void SendApplicationFocus(bool focused) { SendToAll("OnApplicationFocus", focused); }

		internal static void RequestQuit()
		{
			if (quitRequested) return;
			quitRequested = true;
			SendToAll("OnApplicationQuit", null);
		}

		public static void Reset()
		{
			foreach (GameObject go in gameObjects.ToArray())
			{
				foreach (Component c in go.components) c.destroyed = true;
				go.destroyed = true;
			}
			foreach (Object o in assets) o.destroyed = true;
			gameObjects.Clear();
			assets.Clear();
			pendingDestroy.Clear();
			Coroutines.Clear();
			Invoker.Clear();
			sceneTable.Clear();
			SceneManager.ResetScenes();
			Time.ResetClock();
			Resources.ClearCache();
			Application.SetPersistentDataPath(null);
			PlayerPrefs.Reload();
			Exceptions.Clear();
			context.queue.Clear();
			Input.ResetInputAxes();
			quitRequested = false;
			deferDepth = 0;
			phase = Phase.Idle;
		}
	}
}
