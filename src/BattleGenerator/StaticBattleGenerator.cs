/*
 * Keeps the chosen arena and PvP opponent in static fields that outlive scene loads, and starts
 * battles by loading the arena's scene. StartPvP builds a temporary arena profile with only the
 * PvP mode, music copied from a real arena on the same scene, and a reward picked from the
 * player's leaderboard value. The Start overload with no argument reloads the current arena. For
 * PvP it first shows a loader job and requests the player's leaderboard entry, and the callback
 * removes the job and calls PvPLoaderController.StartRandomPvP.
 */
using System.Collections.Generic;
using AdapterRPGtoTPC;
using BattleGenerator;
using PrilaVo.Framework.Systems;
using PeldaTia;
using PeldaTia.Core;
using PeldaTia.Framework.Data.Profiles;
using PeldaTia.Framework.Data.Profiles.Units;
using PeldaTia.Framework.Data.Profiles.WorldMap;
using PeldaTia.Framework.Data.Properties.WorldMap;
using PlayFab.ClientModels;
using UnityEngine;

namespace BattleGenerator
{

	public class StaticBattleGenerator
	{
		static ArenaProfileBase _currentArena;
		static UnitProfileBase _pvpEnemie;
		static PlayerLeaderboardEntry _pvpEnemiePlayfub;
		static PlayerLeaderboardEntry playerLeaderboardEntry;
		static LoaderJob _loaderJob;

		public static UnitProfileBase PvpEnemie => _pvpEnemie;
		public static PlayerLeaderboardEntry PvpEnemiePlayfub => _pvpEnemiePlayfub;
		public static PlayerLeaderboardEntry PlayerLeaderboardEntry => playerLeaderboardEntry;

		public static ArenaProfileBase CurrentArena
		{
			get { return _currentArena; }
			set { _currentArena = value; }
		}

		public static void Start(ArenaProfileBase arenaProfile)
		{
			_currentArena = arenaProfile;
			AsynchSceneLoader.StartLoadScene(_currentArena.Model.SceneIndex);
		}

		public static void StartPvP(
			UnitProfileBase pvpEnemie, PlayerLeaderboardEntry pvpEnemiePlayfub, PlayerLeaderboardEntry pvpPlayerPlayfab)
		{
			// Builds a list of distinct scene indexes, starting with 4 and adding each arena's
			// scene once.
			var sceneIndexes = new List<int>();
			sceneIndexes.Add(4);
			foreach (var arena in EntityProfilesDb.GetProfiles<ArenaProfileBase>())
			{
				if(sceneIndexes.Contains(arena.Model.SceneIndex)) { continue; }
				sceneIndexes.Add(arena.Model.SceneIndex);
			}

			var sceneIndex = sceneIndexes[Random.Range(0, sceneIndexes.Count-1)];

			ArenaProfileBase arenaProfile = ScriptableObject.CreateInstance<ArenaProfileBase>();
			arenaProfile.Model.SceneIndex = sceneIndex;
			
			// An arena that is already selected overrides the random pick, so the draw only
			// matters when none is set.
			if (_currentArena != null)
			{
				arenaProfile.Model.SceneIndex = _currentArena.Model.SceneIndex;
			}

			foreach (var arena in EntityProfilesDb.GetProfiles<ArenaProfileBase>())
			{
				// Music comes from the first profile that shares the scene; with no match, the new
				// profile keeps its default.
				if ( arena.Model.SceneIndex == arenaProfile.Model.SceneIndex)
				{
					arenaProfile.Model.Music = arena.Model.Music;
					break;
				}
			}


			arenaProfile.Model.Modes.Clear();
			arenaProfile.Model.Modes.Add(new ModesComponent());
			arenaProfile.Model.Modes[0].Mode = ArenaMode.PvP;
			// The reward is set only when the lookup for the player's leaderboard value finds one.
			if (PlayerDataPvPExtension.GetPvPReward(pvpPlayerPlayfab.StatValue) != null)
			{
				arenaProfile.Model.Reward = PlayerDataPvPExtension.GetPvPReward(pvpPlayerPlayfab.StatValue).Id;
			}
			
			_currentArena = arenaProfile;
			_pvpEnemie = pvpEnemie;
			_pvpEnemiePlayfub = pvpEnemiePlayfub;
			playerLeaderboardEntry = pvpPlayerPlayfab;
			AsynchSceneLoader.StartLoadScene(_currentArena.Model.SceneIndex);
		}

		public static void Start()
		{
			if (_currentArena == null) { return; }

			if (PlayerDataManager.GetCurrentArenaMode(_currentArena).Mode == ArenaMode.PvP)
			{
				_loaderJob = new LoaderJob(false, string.Empty, 10f, "Error@UIText");
				LoaderScreenController.AddJob(_loaderJob);
				PlayerDataPvPExtension.RequestPvPLeaderBoardPos(OnLoadPlayer);
			}
			else
			{
				AsynchSceneLoader.StartLoadScene(_currentArena.Model.SceneIndex);
			}
		}

		static void OnLoadPlayer(PlayerLeaderboardEntry myPlayer)
		{
			LoaderScreenController.RemoveJob(_loaderJob);
			PvPLoaderController.StartRandomPvP(myPlayer);
		}
	}
}
