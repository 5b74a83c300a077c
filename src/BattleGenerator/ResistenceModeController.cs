/*
 * Runs an endless battle: waves loop back to the first after the last, and each cleared wave adds
 * one to the score. Only the kill list snapshotted at certain scores is reported. A score under 3
 * ends as a fail and any higher score as a completion, both on stop and on failure.
 */
using System.Collections.Generic;
using System.Linq;
using AdapterRPGtoTPC;
using BattleGenerator;
using PrilaVo.Framework.Systems;
using PeldaTia.Framework.Data.Profiles.Units;
using PeldaTia.Framework.Data.Profiles.WorldMap;
using PeldaTia.Project.Features.Stats.Data;

namespace BattleGenerator
{
	public class ResistenceModeController : GG2BaseBattleController
	{
		protected MobProfileBase[] killedMobsResistance = new MobProfileBase[] { };

		public ResistenceModeController(UnityEngine.Transform root, ArenaProfileBase arena) : base(root, arena) {}

		public override void Start()
		{	
			base.Start();
		}

		protected override void AddWaveProgress()
		{
			base.AddWaveProgress();
			if (_currentWave >= _arena.WavesCount)
			{
				_currentWave = 0;
			}
		}

		override protected void OnWaveCompleted()
		{
			base.OnWaveCompleted();
			_score += 1;
			// Snapshot scores: 3 gives 3 % 12 = 3 and takes a snapshot, 4 does not, and 12 and 15
			// do again; kills made after the last snapshot are dropped on completion.
			switch (_score % 12)
			{
				case 0:
				case 3:
				case 5:
				case 7:
				case 9:
				{
					killedMobsResistance = killedMobs.ToArray();
					break;
				}
			}
		}

		public override void Stop()
		{
			base.Stop();

			if (OnTimeIsUp != null)
			{
				OnTimeIsUp();
			}

			GG2BattleUtilitys.StopAllCharacters();

			if (_score < 3)
			{
				// The base failure handler is called directly, because this class's own override
				// would only schedule another check.
				_dalayedActions.Add(new BCDalayedAction(_timer + 1, base.OnBattleFailed));
			}
			else
			{
				_dalayedActions.Add(new BCDalayedAction(_timer + 1, OnBattleCompleted));
			}
		}

		protected override void OnBattleFailed()
		{
			if (_score < 3)
			{
				_dalayedActions.Add(new BCDalayedAction(_timer + 0.5f, base.OnBattleFailed));
			}
			else
			{
				_dalayedActions.Add(new BCDalayedAction(_timer + 0.5f, OnBattleCompleted));
			}
		}

		protected override void OnBattleCompleted()
		{
			killedMobs.Clear();
			killedMobs.AddRange(killedMobsResistance);
			base.OnBattleCompleted();
		}
	}
}
