using DZ_RPG_Engine;
using PeldaTia.Framework.Data.Profiles.WorldMap;
using UnityEngine;

namespace BattleGenerator
{
	/// <summary>
	/// Timed mode (Killer, and Survivor): waves loop until the duration runs out, the score counts
	/// the enemies killed, and surviving to the end is a win.
	/// </summary>
	public class KillerModeController : GG2BaseBattleController
	{
		public KillerModeController(Transform root, ArenaProfileBase arena, float duration) : base(root, arena)
		{
			_duration = duration;
		}

		public override void Start()
		{
			base.Start();
			_dalayedActions.Add(new BCDalayedAction(_timer + _duration, OnTimerCompleted));
		}

		protected override void AddWaveProgress()
		{
			base.AddWaveProgress();
			if (_currentWave >= _arena.WavesCount)
			{
				_currentWave = 0;
			}
		}

		protected override void OnKilling(HumanCharacter killer, HumanCharacter victim)
		{
			if (_enemies.Contains(victim))
			{
				_score++;
			}
			base.OnKilling(killer, victim);
		}

		void OnTimerCompleted()
		{
			if (OnTimeIsUp != null)
			{
				OnTimeIsUp();
			}

			GG2BattleUtilitys.StopAllCharacters();
			_dalayedActions.Add(new BCDalayedAction(_timer + 1, OnBattleCompleted));
		}
	}
}
