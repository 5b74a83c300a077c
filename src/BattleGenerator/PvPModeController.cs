/*
 * Runs a one-on-one PvP battle: in place of arena waves it spawns one generated opponent, and the
 * first death decides the match. A player death records a PvP fail, any other death a victory, and
 * stopping before either records an escape, each against the opponent's leaderboard id. Results
 * reach EndBattle with the score as the counter.
 */
using AdapterRPGtoTPC;
using DZ_RPG_Engine;
using PrilaVo.Framework.Systems;
using PeldaTia.Framework.Data.Profiles.Units;
using PeldaTia.Framework.Data.Profiles.WorldMap;
using PeldaTia.Project.Features.Stats.Data;
using TPC_Controller;
using UnityEngine;

namespace BattleGenerator
{
	public class PvPModeController : GG2BaseBattleController
	{
		/// <summary>
		/// Set by the first kill so that later deaths are ignored and Stop can tell an escape from
		/// a finished match.
		/// </summary>
		bool _battleComplited = false;

		public PvPModeController(Transform root, ArenaProfileBase arena) : base(root, arena) { }

		protected override void NextWave()
		{
			var enemyPng = RPGObjectByDataBaseGenerator.Generate(StaticBattleGenerator.PvpEnemie) as HumanCharacter;
			enemyPng.ControlledByPlayer = false;
			enemyPng.Position = _spawnPoints[1][1].position;
			enemyPng.Orientation = _spawnPoints[1][1].rotation;
			enemyPng.FractionMask = 1;
			var spawned = SpawnerRPGObjects.Spawn(enemyPng);

			if (enemyPng.FractionMask != 0)
			{
				// For the first opponent only, the player's controller is turned to face it and
				// held there for two seconds of game time.
				if (_enemies.Count == 0)
				{
					var uc = TPCStaticActionListner.TPCHuman.ObjTransform.GetComponent<UserController>();
					uc.LookTarget = spawned.ObjTransform;
					uc.BlockedTimeForLookTarget = Time.time + 2;
				}

				_enemies.Add(enemyPng);
			}
		}

		protected override void OnKilling(HumanCharacter killer, HumanCharacter secreface)
		{
			if (_battleComplited) return;
			_battleComplited = true;

			if (secreface.ControlledByPlayer)
			{
				PlayerDataPvPExtension.OnPvPFail(StaticBattleGenerator.PvpEnemiePlayfub.PlayFabId);
				OnBattleFailed();
			}
			else
			{
				PlayerDataPvPExtension.OnPvPVictory(StaticBattleGenerator.PvpEnemiePlayfub.PlayFabId);
				OnBattleCompleted();
			}
		}

		public override void Stop()
		{
			base.Stop();

			if (!_battleComplited)
			{
				PlayerDataPvPExtension.OnPvPEscape(StaticBattleGenerator.PvpEnemiePlayfub.PlayFabId);
			}
		}

		protected override void OnBattleFailed()
		{
			PlayerDataManager.EndBattle(new BattleResult(_arena, killedMobs, ArenaType.Pvp, _score, BattleResultType.Fail));

			if (OnFiled != null)
			{
				OnFiled();
			}
		}

		protected override void OnBattleCompleted()
		{
			PlayerDataManager.EndBattle(new BattleResult(_arena, killedMobs, ArenaType.Pvp, _score, BattleResultType.Win));

			if (OnCompleted != null)
			{
				OnCompleted();
			}
		}
	}
}
