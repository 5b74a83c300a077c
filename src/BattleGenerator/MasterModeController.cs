/*
 * Runs a timed score battle. The starting wave is drawn at random, and each damage event adds a
 * point for the player side when a player-controlled character deals it and for the enemies when
 * one takes it. When the duration ends, the two scores decide the outcome, and every spawned
 * character is marked Undead.
 */
using System;
using System.Linq;
using AdapterRPGtoTPC;
using BattleGenerator;
using DZ_RPG_Engine;
using PrilaVo.Framework.Systems;
using PeldaTia.Framework.Data.Profiles.Units;
using PeldaTia.Framework.Data.Profiles.WorldMap;
using TPC_Controller;
using UnityEngine;

namespace BattleGenerator
{
	public class MasterModeController : GG2BaseBattleController
	{
		public MasterModeController(Transform root, ArenaProfileBase arena, float duration) : base(root, arena)
		{
			_duration = duration;
		}

		public override void Start()
		{
			var spawnList = _arena.GetWaves(PlayerDataManager.GetPlayerAvatar().GetCurrentLevel()).ToList();
			// Random.Range with ints excludes the maximum, so any index from 0 to Count-1 can come
			// up; the index is set before base.Start runs.
			_currentWave = UnityEngine.Random.Range(0, spawnList.Count);
			base.Start();

			TPCGlobalEventSystem.OnDamage += OnDamage;
			_dalayedActions.Add(new BCDalayedAction(_timer + _duration, OnTimerComleted));
		}

		public override void Stop()
		{
			base.Stop();
			TPCGlobalEventSystem.OnDamage -= OnDamage;
		}

		void OnDamage(DamageParameters damag, TPC_Controller.DZInteractiveObject.InteractiveObject intrObj)
		{
			var rpgGoSource = RPGGOTransformsManager.GetRPGGO(damag.Source.ObjTransform) as HumanCharacter;
			var rpgGoTarget = RPGGOTransformsManager.GetRPGGO(intrObj.ObjTransform) as HumanCharacter;
			if (rpgGoSource.ControlledByPlayer)
			{
				_score++;
			}
			if (rpgGoTarget.ControlledByPlayer)
			{
				enemiesScore++;
			}
		}

		void OnTimerComleted()
		{
			// A tie fails: 6 to 5 schedules completion and 5 to 5 schedules failure, each one
			// timer unit after all characters are stopped.
			if (_score > enemiesScore)
			{
				_dalayedActions.Add(new BCDalayedAction(_timer + 1, OnBattleCompleted));
			}
			else
			{
				_dalayedActions.Add(new BCDalayedAction(_timer + 1, OnBattleFailed));
			}

			if (OnTimeIsUp != null)
			{
				OnTimeIsUp();
			}

			GG2BattleUtilitys.StopAllCharacters();
		}

		protected override HumanCharacter Spawn(UnitProfileBase unit, int cmd = 0, int pointIndex = 0)
		{
			var go = base.Spawn(unit, cmd, pointIndex);
			go.Undead = true;
			return go;
		}
	}
}
