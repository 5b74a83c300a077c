using System;
using System.Collections.Generic;
using AdapterRPGtoTPC;
using DZ_RPG_Engine;
using PrilaVo.Framework.Systems;
using PeldaTia.Features.Spawning.Data;
using PeldaTia.Framework.Data.Profiles.Units;
using PeldaTia.Framework.Data.Profiles.WorldMap;
using UnityEngine;

namespace BattleGenerator
{
	/// <summary>
	/// Base battle: spawns the player and the arena's waves at the spawn points under the root
	/// (child i holds the points of team i: 0 the player's, 1 the enemies'), counts time, kills and
	/// waves, and ends in PlayerDataManager.EndBattle. A player death is a failure, the last wave
	/// cleared a win. After a failure the clock stands until the player is revived.
	/// </summary>
	public class GG2BaseBattleController
	{
		public Action OnCompleted;
		public Action OnFiled;

		public static Action OnTimeIsUp;
		public static Action OnStartAnyBattle;
		public static Action<float> OnDelayBeforeNextWaveAnyBattle;

		protected Transform _root;
		protected ArenaProfileBase _arena;
		protected int _currentWave;
		protected float _timer;
		protected float _duration;
		protected int _score;
		protected int enemiesScore;
		protected List<BCDalayedAction> _dalayedActions = new List<BCDalayedAction>();
		protected List<MobProfileBase> killedMobs = new List<MobProfileBase>();
		protected List<List<Transform>> _spawnPoints = new List<List<Transform>>();
		protected List<HumanCharacter> _enemies = new List<HumanCharacter>();
		protected HumanCharacter _player;

		int _mobsToSpawn;
		float _waveCooldown = 1f;
		bool _playerDead;
		bool _ended;

		public float Duration { get { return _duration; } }
		// A timed battle's clock stands at its duration from time-up on, while the delayed result runs on _timer.
		public float Timer { get { return _duration > 0 ? Mathf.Min(_timer, _duration) : _timer; } }
		public int Score { get { return _score; } }
		public int EnemiesScore { get { return enemiesScore; } }

		public GG2BaseBattleController(Transform root, ArenaProfileBase arena)
		{
			_root = root;
			_arena = arena;
			for (int i = 0; i < root.childCount; i++)
			{
				var team = root.GetChild(i);
				var points = new List<Transform>();
				for (int j = 0; j < team.childCount; j++)
				{
					points.Add(team.GetChild(j));
				}
				if (points.Count == 0)
				{
					points.Add(team);
				}
				_spawnPoints.Add(points);
			}
		}

		protected int PlayerLevel
		{
			get { return PlayerDataManager.GetPlayerAvatar().GetCurrentLevel(); }
		}

		public virtual void Start()
		{
			HumanAdapter.OnKillingHum += OnKillingHum;
			_player = Spawn(PlayerDataManager.GetPlayerAvatar(), 0, 0);
			if (OnStartAnyBattle != null)
			{
				OnStartAnyBattle();
			}
			// The first wave comes a second later, once the player's components have started.
			_dalayedActions.Add(new BCDalayedAction(_timer + 1f, NextWave));
		}

		public virtual void Stop()
		{
			HumanAdapter.OnKillingHum -= OnKillingHum;
		}

		/// <summary>
		/// Advances the clock (stopped while the battle stands ended) and runs the delayed actions
		/// that are due; actions added meanwhile wait for the next call.
		/// </summary>
		public virtual void Update(float deltaTime)
		{
			if (_playerDead && _player != null && _player.CurrentHealth > 0)
			{
				_playerDead = false;
				_ended = false;
			}
			if (!_ended)
			{
				_timer += deltaTime;
			}

			var due = _dalayedActions.FindAll(a => a.Time <= _timer);
			foreach (var action in due)
			{
				_dalayedActions.Remove(action);
				action.Action();
			}
		}

		/// <summary>
		/// Queues the mobs of the current wave, one each SpawnTime seconds at the enemies' points.
		/// </summary>
		protected virtual void NextWave()
		{
			var waves = _arena.GetWaves(PlayerLevel);
			if (waves.Count == 0)
			{
				_dalayedActions.Add(new BCDalayedAction(_timer + _waveCooldown, OnWaveCompleted));
				return;
			}

			WaveProfileBase wave = waves[_currentWave % waves.Count];
			_waveCooldown = (float)wave.Wave.NextWaveCooldown;
			var spawnTime = (float)wave.Wave.SpawnTime;
			var mobs = wave.GetMobs(PlayerLevel);
			for (int i = 0; i < mobs.Count; i++)
			{
				if (mobs[i] == null)
					continue;
				var mob = mobs[i];
				var point = i;
				_mobsToSpawn++;
				_dalayedActions.Add(new BCDalayedAction(_timer + spawnTime * (_mobsToSpawn), delegate
				{
					_mobsToSpawn--;
					_enemies.Add(Spawn(mob, 1, point));
				}));
			}
			if (_mobsToSpawn == 0)
			{
				_dalayedActions.Add(new BCDalayedAction(_timer + _waveCooldown, OnWaveCompleted));
			}
		}

		protected virtual void AddWaveProgress()
		{
			_currentWave++;
		}

		/// <summary>
		/// After the last wave the battle is won; otherwise the next wave follows the cooldown.
		/// </summary>
		protected virtual void OnWaveCompleted()
		{
			AddWaveProgress();
			if (_currentWave >= _arena.WavesCount)
			{
				OnBattleCompleted();
				return;
			}

			if (OnDelayBeforeNextWaveAnyBattle != null)
			{
				OnDelayBeforeNextWaveAnyBattle(_waveCooldown);
			}
			_dalayedActions.Add(new BCDalayedAction(_timer + _waveCooldown, NextWave));
		}

		protected virtual void OnBattleFailed()
		{
			if (_ended)
				return;
			_ended = true;
			PlayerDataManager.EndBattle(new BattleResult(_arena, killedMobs, ArenaType.Content, _score, BattleResultType.Fail));

			if (OnFiled != null)
			{
				OnFiled();
			}
		}

		protected virtual void OnBattleCompleted()
		{
			if (_ended)
				return;
			_ended = true;
			PlayerDataManager.EndBattle(new BattleResult(_arena, killedMobs, ArenaType.Content, _score, BattleResultType.Win));

			if (OnCompleted != null)
			{
				OnCompleted();
			}
		}

		void OnKillingHum(HumanCharacter killer, HumanCharacter victim)
		{
			OnKilling(killer, victim);
		}

		/// <summary>
		/// The player's death fails the battle once; an enemy's death is counted once, and the wave
		/// is completed when none is left alive or waiting to spawn.
		/// </summary>
		protected virtual void OnKilling(HumanCharacter killer, HumanCharacter victim)
		{
			if (victim == _player)
			{
				if (_playerDead)
					return;
				_playerDead = true;
				OnBattleFailed();
				return;
			}

			if (!_enemies.Remove(victim))
				return;
			var mob = victim.UnitProfile as MobProfileBase;
			if (mob != null)
			{
				killedMobs.Add(mob);
			}
			if (_enemies.Count == 0 && _mobsToSpawn == 0)
			{
				OnWaveCompleted();
			}
		}

		/// <summary>
		/// Builds the unit from its profile and puts it in the scene at point pointIndex of team
		/// cmd; the team is also its fraction.
		/// </summary>
		protected virtual HumanCharacter Spawn(UnitProfileBase unit, int cmd = 0, int pointIndex = 0)
		{
			var human = RPGObjectByDataBaseGenerator.Generate(unit) as HumanCharacter;
			var point = _root;
			if (cmd < _spawnPoints.Count)
			{
				point = _spawnPoints[cmd][pointIndex % _spawnPoints[cmd].Count];
			}
			human.Position = point.position;
			human.Orientation = point.rotation;
			human.FractionMask = cmd;
			SpawnerRPGObjects.Spawn(human);
			return human;
		}
	}
}
