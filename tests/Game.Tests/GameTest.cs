// Base of the tests: a fresh engine, a fresh persistent data folder and the game's statics as at a new start.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Xunit;
using UnityEngine;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	public abstract class GameTest : IDisposable
	{
		protected readonly string DataPath;

		protected GameTest()
		{
			DataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(DataPath);
			Environment.SetEnvironmentVariable("GAME_PERSISTENT_DATA_PATH", DataPath);
			Debug.Silent = true;
			Restart();
		}

		// The game keeps singletons and events in statics; a new start has them at their first values (empty collections emptied anew).
		static System.Collections.Generic.List<(FieldInfo field, object value, bool empty)> firstValues;

		static void ResetStatics()
		{
			if (firstValues == null)
			{
				firstValues = new System.Collections.Generic.List<(FieldInfo, object, bool)>();
				foreach (Type type in typeof(PlayFabLogin).Assembly.GetTypes().Concat(typeof(PlayFab.PlayFabClientAPI).Assembly.GetTypes().Where(t => t.Namespace != null && t.Namespace.StartsWith("PlayFab"))))
				{
					if (type.ContainsGenericParameters)
					{
						continue;
					}
					System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(type.TypeHandle);
					foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (!field.IsLiteral)
						{
							object first = field.GetValue(null);
							firstValues.Add((field, first, first is System.Collections.ICollection c && !(first is Array) && c.Count == 0));
						}
					}
				}
			}
			// CloudSaver's single instance (a readonly static) holds the connection: back to a new one's state.
			CloudSaver fresh = new CloudSaver();
			foreach (FieldInfo field in typeof(CloudSaver).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				field.SetValue(CloudSaver.Instance, field.GetValue(fresh));
			}
			foreach ((FieldInfo field, object value, bool empty) in firstValues)
			{
				if (empty)
				{
					value.GetType().GetMethod("Clear", Type.EmptyTypes)?.Invoke(field.GetValue(null) ?? value, null);
					if (!field.IsInitOnly)
					{
						field.SetValue(null, field.GetValue(null) ?? value);
					}
				}
				else if (!field.IsInitOnly)
				{
					field.SetValue(null, value);
				}
			}
		}

		// A second start of the program on the same data folder.
		protected static void Restart()
		{
			EngineHost.Reset();
			UnityEngine.Random.InitState(0);
			ResetStatics();
			Host.Scenes.Register();
		}

		// Starts the program and runs until the main menu stands with the quest runtime.
		protected static void StartToMainMenu()
		{
			EngineHost.LoadFirstScene();
			RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Main" && PeldaTia.Framework.Tests.QuestController.Instance != null, 2000);
			EngineHost.Run(5);
		}

		// Before the start: the player is one past the new player's first tutorials, as a saved game holds one (the fight,
		// story-battle and sword quests done, today's marathon days taken), for the tests of other parts.
		protected static void PastTheFirstTutorials()
		{
			PrilaVo.Framework.Systems.PlayerDataManager.OnDataLoaded += () =>
			{
				foreach (int id in new[] { Host.Scenes.FirstFightQuestId, Host.Scenes.StoryBattleQuestId, Host.Scenes.BuySwordQuestId })
				{
					PeldaTia.Framework.Data.Properties.Player.QuestProperty done = new PeldaTia.Framework.Data.Properties.Player.QuestProperty(id);
					done.SetStatus(PeldaTia.QuestStatus.RewardReceived);
					PrilaVo.Framework.Systems.PlayerDataManager.PlayerData.Quests.Add(done);
				}
				foreach (PrilaVo.Framework.Data.Profiles.Marathons.MarathonProfile marathon in PeldaTia.Framework.Data.Profiles.EntityProfilesDb.GetProfiles<PrilaVo.Framework.Data.Profiles.Marathons.MarathonProfile>())
				{
					PrilaVo.Framework.Systems.PlayerDataManager.PlayerData.MarathonStatusProperties.Add(new PeldaTia.Framework.Data.Properties.Marathons.MarathonStatusProperty(marathon.Id, System.DateTime.Now.ToString("G"), 1));
				}
			};
		}

		protected static PeldaTia.Features.UI.UIController UI => PeldaTia.Core.GameManager.Instance.UIControl;

		// The program's start: boot, login and player data, scene 1, the main menu's map; back to the province screen past the pop-ups.
		protected static void StartMenu()
		{
			EngineHost.LoadFirstScene();
			RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Main" && PeldaTia.Core.GameManager.Instance != null && UI.CurrentScreen.ScreenType == PeldaTia.Features.UI.UIController.ScreenTypes.province, 2000);
			EngineHost.Run(100);
			UI.SwitchScreen(PeldaTia.Features.UI.UIController.ScreenTypes.province);
			RunUntil(() => !MainMenuCameraController.IsLerpingNow, 200);
		}

		// A control on one of scene 1's screens, by its path under the screen.
		protected static Transform On(PeldaTia.Features.UI.UIController.ScreenTypes screen, string path) => Host.Scenes.Screens[screen].transform.Find(path);

		// Runs frames until the condition holds, failing after the limit.
		protected static void RunUntil(Func<bool> condition, int maxFrames = 3000)
		{
			for (int i = 0; i < maxFrames && !condition(); i++)
			{
				EngineHost.Frame();
			}
			Assert.True(condition(), "condition not reached in " + maxFrames + " frames");
		}

		public void Dispose()
		{
			EngineHost.Reset();
		}
	}
}
