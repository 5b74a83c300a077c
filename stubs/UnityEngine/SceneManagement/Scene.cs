// Stand-in for UnityEngine.SceneManagement.Scene: a handle on a scene EngineHost loaded from its scene table.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	internal class SceneData
	{
		static int nextHandle;
		internal readonly int handle = ++nextHandle;
		internal string name;
		internal int buildIndex;
		internal bool isLoaded;
	}

	public struct Scene
	{
		internal readonly SceneData data;

		internal Scene(SceneData data) { this.data = data; }

		public string name => data?.name;
		public int buildIndex => data == null ? -1 : data.buildIndex;
		public bool isLoaded => data != null && data.isLoaded;
		public string path => data == null || data.buildIndex < 0 ? "" : SceneUtility.GetScenePathByBuildIndex(data.buildIndex);
		public int handle => data == null ? 0 : data.handle;
		public int rootCount => GetRootGameObjects().Length;

		public bool IsValid() { return data != null; }

		public GameObject[] GetRootGameObjects()
		{
			List<GameObject> roots = new List<GameObject>();
			GetRootGameObjects(roots);
			return roots.ToArray();
		}

		public void GetRootGameObjects(List<GameObject> rootGameObjects)
		{
			rootGameObjects.Clear();
			// An invalid scene gives an empty list here; Unity throws an ArgumentException for it.
			if (data == null) return;
			foreach (GameObject go in EngineHost.LiveGameObjects())
				if (go.transform.parent == null && go.sceneData == data) rootGameObjects.Add(go);
		}

		public static bool operator ==(Scene a, Scene b) { return a.data == b.data; }
		public static bool operator !=(Scene a, Scene b) { return a.data != b.data; }
		public override bool Equals(object other) { return other is Scene s && s.data == data; }
		public override int GetHashCode() { return handle; }
	}

	public enum LoadSceneMode
	{
		Single = 0,
		Additive = 1
	}

	public static class SceneUtility
	{
		public static string GetScenePathByBuildIndex(int buildIndex)
		{
			// The path is always under Assets/Scenes; in Unity it is the scene asset's own
			// location.
			return EngineHost.sceneTable.TryGetValue(buildIndex, out EngineHost.SceneEntry e) ? "Assets/Scenes/" + e.name + ".unity" : "";
		}

		public static int GetBuildIndexByScenePath(string scenePath)
		{
			EngineHost.SceneEntry e = SceneManager.Entry(scenePath);
			return e == null ? -1 : e.buildIndex;
		}
	}
}
