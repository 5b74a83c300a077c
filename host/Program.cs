// The start: plays Unity's part. It registers the scenes the game loads, loads scene 0 and runs the player loop.
using UnityEngine;

namespace Host
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			int frames = args.Length > 0 ? int.Parse(args[0]) : int.MaxValue;
			Scenes.Register();
			Scenes.PlayerGoesToBattle = true;
			EngineHost.LoadFirstScene();
			EngineHost.Run(frames);
			return 0;
		}
	}
}
