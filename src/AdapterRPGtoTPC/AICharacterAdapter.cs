/*
 * Drives a non-player fighter each physics step by turning what it sees into jobs on its AI
 * controller. With no active job it runs a small state machine: it checks whether a weapon is
 * held, otherwise wanders and queues a job to pick up a visible free weapon, then looks for a
 * living character of another faction to attack, or walks to a random point. While a job runs it
 * keeps attack jobs fed with health and allies, drops jobs whose target has died, switches to
 * nearer enemies and now and then grabs a better weapon. In PvP arena mode the attack job's
 * difficulty is drawn from leaderboard scores and win history.
 */
using System.Collections.Generic;
using System.Linq;
using BattleGenerator;
using DZ_RPG_Engine;
using PrilaVo.Framework.Systems;
using PeldaTia;
using PeldaTia.Framework.Data.Properties;
using PeldaTia.Framework.Data.Profiles.Units;
using TPC_Controller.AI;
using TPC_Controller.DZInteractiveObject;
using UnityEngine;
using Weapon = DZ_RPG_Engine.Weapon;


namespace AdapterRPGtoTPC
{
    public class AICharacterAdapter : MonoBehaviour
    {
        /// <summary>
        /// Resolved in Start through the transform registry; the cast yields null if the object is
        /// not a HumanCharacter.
        /// </summary>
        private HumanCharacter _humanRPGObject;
        private AIController _aiController;
        /// <summary>
        /// Seconds left to search for a weapon; reset to 5 on each entry into FindWeapons and
        /// counted down by fixedDeltaTime.
        /// </summary>
        private float _findWeaponDuration = 5f;
		private AIState _currentState;
		private float _nextTimeSearchFriendly = 0f;
		/// <summary>
		/// A negative value means the pickup timer is not yet armed; see
		/// CheckVisibleWeaponsForTake.
		/// </summary>
		private float _nextTimeDetectWeapForTake = -1f;
		/// <summary>
		/// Starts empty so attack jobs get an empty array rather than null before the first ally
		/// scan.
		/// </summary>
		private Transform[] _friendsArray = new Transform[0];
		/// <summary>
		/// Reach used for attack jobs; stays at 1.5 until CheckWeapon finds a held Weapon and sets
		/// it to that weapon's Length plus 1.
		/// </summary>
		private float _attackDist = 1.5f;

		private enum AIState
        {
            CheckWeapon,
            FindWeapons,
            FindEnemies = 5
        }

		private void Start()
        {
            _humanRPGObject = RPGGOTransformsManager.GetRPGGO(transform) as HumanCharacter;
            _aiController = GetComponent<AIController>();
        }

        /// <summary>
        /// Called only while the active job is an AttackAIv2Job; if the target's transform is not
        /// among the visible objects, the attack is replaced by a job that walks to the target's
        /// current position.
        /// </summary>
        private void CheckAttackTargetIsVisible()
		{
			bool isVisible = false;

			foreach (InteractiveObject io in _aiController.Human.GetVisible())
			{
				if(io.ObjTransform == (_aiController.ActiveJob as AttackAIv2Job).Target)
				{
					isVisible = true;
					break;
				}
			}

			if(!isVisible)
			{
				MoveToPointAIJob job = new MoveToPointAIJob();
				job.Point = (_aiController.ActiveJob as AttackAIv2Job).Target.position;
				_aiController.ActiveJob = job;
			}
		}

		/// <summary>
		/// Проверяет возможно взять в руки видимое оружие
		/// </summary>
		/// <returns>Желательное для взаимодействия действие</returns>
		private Interaction CheckVisibleWeaponsForTake()
		{
			// The first call only arms the timer with a random 5–10 second delay and returns null,
			// so no pickup happens right at spawn.
			if(_nextTimeDetectWeapForTake < 0f)
			{
				_nextTimeDetectWeapForTake = Time.time + (5f + 5f * Random.value);
				return null;
			}

			if (_nextTimeDetectWeapForTake > Time.time)
			{
				return null;
			}

			// Re-armed before scanning, so a scan happens at most once per 5–10 seconds whatever
			// it finds.
			_nextTimeDetectWeapForTake = Time.time + (5f + 5f * Random.value);

			MeleeWeapon overWeap = null;
			TakingTypes overTakingType = TakingTypes.none;

			MeleeWeapon otherHand = null;

			// Records what is currently held: the right- or two-handed weapon with its grip, and
			// the left-hand weapon.
			foreach (Interaction interaction in _aiController.Human.ActiveInteractions)
			{
				MeleeWeapon mw = (interaction.SubmessiveObject as MeleeWeapon);
				TakingTypes takingType = HoldInteraction.GetCurrentTakingType(mw);

				if(takingType == TakingTypes.inRightHand || takingType == TakingTypes.inBothHands)
				{
					overWeap = mw;
					overTakingType = takingType;
				}

				if(takingType == TakingTypes.inLeftHand)
				{
					otherHand = mw;
				}
			}

			Interaction othBestOption = null;

			foreach (Interaction interaction in _aiController.Human.GetPosibleInteractionsOnVisible())
			{
				// Only take interactions that put the object in one or both hands are considered.
				if(interaction is TakeInteraction == false ||
					(interaction as TakeInteraction).TakingType != TakingTypes.inBothHands &&
					(interaction as TakeInteraction).TakingType != TakingTypes.inLeftHand &&
					(interaction as TakeInteraction).TakingType != TakingTypes.inRightHand)
				{
					continue;
				}

				TakeInteraction ti = interaction as TakeInteraction;
				MeleeWeapon weap = (interaction.SubmessiveObject as MeleeWeapon);

				if (ti != null && weap != null)
				{
					if(ti.TakingType == TakingTypes.inRightHand ||
						ti.TakingType == TakingTypes.inBothHands)
					{
						// A right- or two-hand option is returned at once when nothing is held in
						// the main hand or its AttackPower beats the held one, so it is the first
						// such match, not the strongest.
						if(overWeap == null || weap.AttackPower > overWeap.AttackPower)
						{
							return interaction;
						}
					}

					if(ti.TakingType == TakingTypes.inLeftHand)
					{
						// A left-hand option needs a higher MaxBlockPower than the current left
						// item and is kept only when the main weapon is held in the right hand
						// alone, never with a two-handed grip or an empty hand; the last such
						// option is returned if no main-hand option was.
						if(otherHand == null || weap.MaxBlockPower > otherHand.MaxBlockPower)
						{
							if (overTakingType == TakingTypes.inRightHand)
							{
								othBestOption = interaction;
							}
						}
					}
				}
			}

			return othBestOption;
		}

		void FixedUpdate()
        {
			// Selected abilities run every step before any decision, whether or not a job is
			// active.
			_aiController.Human.Actions.ActiveAbilitiesContainer.ExecuteSelected();

            if (_aiController.ActiveJob != null)
            {
				// Characters whose AILevelMask has bit 16 set skip weapon pickups while running an
				// AttackAIv2Job; in every other case the throttled check runs.
				if ((_humanRPGObject.AILevelMask & 16) == 16 &&
				    _aiController.ActiveJob is AttackAIv2Job)
				{
				}
				else
				{
					Interaction bestInteraction = CheckVisibleWeaponsForTake();
					if (bestInteraction != null)
					{

						bestInteraction.Start();
					}
				}

				if(_aiController.ActiveJob is AttackAIv2Job)
				{
					AttackAIv2Job attackJob = _aiController.ActiveJob as AttackAIv2Job;

					// Example: 30 current of 120 max health gives 0.25.
					attackJob.CurrentHealthNormalized = _humanRPGObject.CurrentHealth / _humanRPGObject.MaxHealth;

					// Refreshes the ally list at most every 1–2 seconds; the job receives whatever
					// array was last built.
					SearchFreandly();
					RPGGameObject targetRPGGo = RPGGOTransformsManager.GetRPGGO((_aiController.ActiveJob as AttackAIv2Job).Target);
					attackJob.Friandly = _friendsArray;
					// A target with no health left breaks the job and ends this step before the
					// visibility check.
					if(targetRPGGo is HumanCharacter &&
						(targetRPGGo as HumanCharacter).CurrentHealth <= 0f)
					{
						_aiController.ActiveJob.Break();
						return;
					}

					CheckAttackTargetIsVisible();
				}

				// PvP attack jobs get the same dead-target check but no health, ally or visibility
				// updates.
				if(_aiController.ActiveJob as AttackAiPvpJob != null)
				{
					AttackAiPvpJob attackJob = _aiController.ActiveJob as AttackAiPvpJob;
					RPGGameObject targetRPGGo = RPGGOTransformsManager.GetRPGGO(attackJob.Target);
					if (targetRPGGo is HumanCharacter &&
						(targetRPGGo as HumanCharacter).CurrentHealth <= 0f)
					{
						attackJob.Break();
						return;
					}
				}

                // While hunting, any visible living human of another faction nearer than the
                // current target, or any one at all when the job is not an attack or has no
                // target, gets a fresh attack job; distances are compared with the target held
                // before the loop, so the last qualifying enemy in visible order ends up as the
                // job.
                if (_currentState == AIState.FindEnemies)
                {
                    AbstractAttackAiJob attackEnemie = _aiController.ActiveJob as AbstractAttackAiJob;
					foreach (InteractiveObject IO in _aiController.Human.GetVisible())
                    {
						RPGGameObject iORPGGo = RPGGOTransformsManager.GetRPGGO(IO.ObjTransform);
						if (iORPGGo is HumanCharacter && (iORPGGo as HumanCharacter).FractionMask != _humanRPGObject.FractionMask &&
							(iORPGGo as HumanCharacter).CurrentHealth > 0f)
						{
							if(attackEnemie == null || attackEnemie.Target == null ||
								Vector3.Distance(IO.ObjTransform.position, _aiController.transform.position) <
								Vector3.Distance(attackEnemie.Target.position, _aiController.transform.position))
							{
								InitAttackJob(IO);
							}
						}
					}
                }
				
                return;
            }

			// Reached only with no active job.
			switch (_currentState)
			{
                case AIState.CheckWeapon:
                    bool isWeaponInRight = false;
                    foreach (CarredObject cobj in _humanRPGObject.ClosedOnHuman.AllCarringObjects)
                    {
                        // Only a right- or two-hand carried object counts as armed; a non-Weapon
                        // item there still counts but leaves _attackDist unchanged. Example: a
                        // Weapon of Length 1.2 gives _attackDist 2.2 and attack jobs an AttackDist
                        // of 3.2.
                        if (cobj.UsedClosingType == CarringType.inRightHand || cobj.UsedClosingType == CarringType.inBothHands)
                        {
                            if (cobj.CarredRPGGameObject is Weapon)
                            {
							    _attackDist = (cobj.CarredRPGGameObject as Weapon).Length + 1f;
                            }
 
                            isWeaponInRight = true;
                            break;
                        }
                    }

                    if (isWeaponInRight)
                    {
                        _currentState = AIState.FindEnemies;
                    }
                    else
                    {
                        _currentState = AIState.FindWeapons;
						// The search window restarts at 5 seconds each time the fighter is found
						// unarmed.
						_findWeaponDuration = 5f;
                    }

                    break;

                case AIState.FindWeapons:

                    foreach (InteractiveObject io in _aiController.Human.GetVisible())
                    {
						RPGGameObject ioRPGGo = RPGGOTransformsManager.GetRPGGO(io.ObjTransform);
						// Only uncarried Weapons are picked; one-handed ones go to the right hand,
						// two-handed ones and shields are skipped when something is in the left
						// hand, and other weapon types keep the job's default take type.
						if (ioRPGGo.CarredBy == null && ioRPGGo is Weapon)
						{
							TakeObjectAIJob job = new TakeObjectAIJob();
							job.ObjectForTake = io;
							if((ioRPGGo as Weapon).Weapon_Type == WeaponType.oneHand)
							{
								job.TakeType = TakingTypes.inRightHand;
							}
							else if((ioRPGGo as Weapon).Weapon_Type == WeaponType.twoHand)
							{
                                // выходо из попыток взять в обе руки - если другая рука занята
                                bool isLeftHand = true;
                                foreach (CarredObject cobj in _humanRPGObject.ClosedOnHuman.AllCarringObjects)
                                {
									if(cobj.UsedClosingType == CarringType.inLeftHand)
									{
										isLeftHand = false;
									}
								}

								if(!isLeftHand)
								{
									// This continue moves on to the next visible object.
									continue;
								}

								job.TakeType = TakingTypes.inBothHands;
							}
							else if ((ioRPGGo as Weapon).Weapon_Type == WeaponType.shield)
							{
								// выходо из попыток взять в левую руку - если другая рука занята
								bool isLeftHand = true;
								foreach (CarredObject cobj in _humanRPGObject.ClosedOnHuman.AllCarringObjects)
								{
									if (cobj.UsedClosingType == CarringType.inLeftHand)
									{
										isLeftHand = false;
									}
								}

								if (!isLeftHand)
								{
									continue;
								}

								job.TakeType = TakingTypes.inLeftHand;
							}

							// The first acceptable weapon becomes the job and the state returns to
							// CheckWeapon, so the grip is checked again once the job ends.
							_aiController.ActiveJob = job;
							_currentState = AIState.CheckWeapon;
							if (_aiController.Human.Actions.Moving.Move != null)
							{
								_aiController.Human.Actions.Moving.Move.TurnAxis = 0f;
							}

							break;
						}
					}

                    // With no job the fighter turns and creeps forward to sweep its view; once a
                    // job is set the axes are zeroed so the job drives movement.
                    if (_aiController.Human.Actions.Moving.Move != null)
                    {
						if (_aiController.ActiveJob == null)
						{
							_aiController.Human.Actions.Moving.Move.TurnAxis = 0.5f;
							_aiController.Human.Actions.Moving.Move.ForwardAxis = 0.3f;
						}
						else
						{
							_aiController.Human.Actions.Moving.Move.TurnAxis = 0f;
							_aiController.Human.Actions.Moving.Move.ForwardAxis = 0f;
						}
                        
                    }

					// After 5 seconds without a pickup the state goes back to CheckWeapon, which
					// re-enters FindWeapons with a fresh 5 seconds while still unarmed.
					_findWeaponDuration -= Time.fixedDeltaTime;
					if(_findWeaponDuration < 0f)
					{
						_currentState = AIState.CheckWeapon;
					}

                    break;

                case AIState.FindEnemies:
					// The first visible living human of another faction gets an attack job and the
					// step ends.
					foreach (InteractiveObject io in _aiController.Human.GetVisible())
					{
						RPGGameObject ioRPGGo = RPGGOTransformsManager.GetRPGGO(io.ObjTransform);
						if (ioRPGGo is HumanCharacter && (ioRPGGo as HumanCharacter).FractionMask != _humanRPGObject.FractionMask &&
							(ioRPGGo as HumanCharacter).CurrentHealth > 0f)
						{
							InitAttackJob(io);
							return;
						}
                    }

					MoveToPointAIJob moveToPointJob = new MoveToPointAIJob();
					// Integer Random.Range excludes its maximum, so the wander point lies on a
					// grid from -10 to 9 on x and z around the world origin.
					moveToPointJob.Point = Vector3.zero + new Vector3(Random.Range(-10, 10), 0, Random.Range(-10, 10));
					_aiController.ActiveJob = moveToPointJob;

                    break;
			}

            return;
        }

		private void SearchFreandly()
		{
			// Throttled to one scan every 1–2 seconds; collects visible living humans with an
			// equal FractionMask and replaces the array as a whole.
			if(Time.time < _nextTimeSearchFriendly)
			{
				return;
			}

			_nextTimeSearchFriendly = Time.time + (1.0f + Random.value);

			List<Transform> allFreands = new List<Transform>();

			foreach (InteractiveObject io in _aiController.Human.GetVisible())
			{
				RPGGameObject ioRPGGo = RPGGOTransformsManager.GetRPGGO(io.ObjTransform);
				if(ioRPGGo is HumanCharacter && (ioRPGGo as HumanCharacter).FractionMask == _humanRPGObject.FractionMask &&
					(ioRPGGo as HumanCharacter).CurrentHealth > 0f)
				{
					allFreands.Add(io.ObjTransform);
				}
			}

			_friendsArray = allFreands.ToArray();
		}

		private void InitAttackJob(InteractiveObject io)
		{
			AbstractAIJob attackAiJob;
			// PvP arenas pick a difficulty tier; other modes always use the PvE attack job.
			if (GG2WaveSpawner.ArenaMode == ArenaMode.PvP)
			{
				attackAiJob = CreatePvpAttackJob(io);
			}
			else
            {
				attackAiJob = CreatePveAttackJob(io);
            }

            _aiController.ActiveJob = attackAiJob;
        }
		
		private AbstractAIJob CreatePvpAttackJob(InteractiveObject io)
        {
	        var desiredWinProbability = CalculateDesiredWinProbability();

	        var easyChance = desiredWinProbability / 2f;
	        var easyMediumChance = desiredWinProbability / 2f;
	        var mediumChance = Mathf.Pow(0.5f, PlayerDataManager.AveragePvpWinSeries);

	        AbstractAIJob opponentJob = null;
	        // Tiers are tried in turn against one uniform draw: the first p/2 of the range gives
	        // easy, the next p/2 easy-medium, the next 0.5^AveragePvpWinSeries medium, and
	        // anything beyond hard. Example: p = 0.9, draw 0.5, average series 2: 0.5 is not below
	        // 0.45, the remaining 0.05 is, so easy-medium.
	        var chance = Random.Range(0f, 1f);
	        // Players with fewer than 3 PvP victories always get the easy opponent and the draw is
	        // not used.
	        if (PlayerDataManager.PlayerData.PvpVictories < 3)
	        {
		        opponentJob = CreateEasyPvpOpponent(io);
		        Debug.Log($"[AiCharacterAdapter] Created easy opponent <3 pvp battles");
	        }
	        if (opponentJob == null && chance < easyChance)
	        {
		        // In the easy band, an opponent at leaderboard position 100 or better is made hard
		        // instead.
		        if (StaticBattleGenerator.PvpEnemiePlayfub.Position < 101)
		        {
			        opponentJob = CreateHardPvpOpponent(io);
			        Debug.Log($"[AiCharacterAdapter] Created hard opponent as easy in top 100");
		        }
		        else
		        {
			        opponentJob = CreateEasyPvpOpponent(io);
			        Debug.Log($"[AiCharacterAdapter] Created easy opponent");
		        }
	        }

	        chance -= easyChance;
	        if (opponentJob == null && chance < easyMediumChance)
			{
				opponentJob = CreateEasyMediumPvpOpponent(io);
				Debug.Log($"[AiCharacterAdapter] Created easy-medium opponent");
			}

	        chance -= easyMediumChance;
	        if (opponentJob == null && chance < mediumChance)
	        {
		        opponentJob = CreateMediumPvpOpponent(io);
		        Debug.Log($"[AiCharacterAdapter] Created medium opponent");
	        }

	        chance -= mediumChance;
	        if (opponentJob == null)
	        {
		        opponentJob = CreateHardPvpOpponent(io);
		        Debug.Log($"[AiCharacterAdapter] Created hard opponent");
	        }

	        return opponentJob;
        }

        /// <summary>
        /// Scales 0.225 by the player's share of the total score raised to 1 minus the score ratio,
        /// times 4 minus the current win series. Example: 1000 against 1000 with no wins gives
        /// 0.225 × 0.5^0 × 4 = 0.9; 500 against 1000 gives 0.225 × (1/3)^0.5 × 4 ≈ 0.52. From 4
        /// wins the result is zero or negative, which empties the easy and easy-medium bands.
        /// </summary>
        private float CalculateDesiredWinProbability()
        {
	        var playerScore = StaticBattleGenerator.PlayerLeaderboardEntry.StatValue;
	        var opponentScore = StaticBattleGenerator.PvpEnemiePlayfub.StatValue;
	        var scoreRatio = (float) playerScore / opponentScore;
	        var scoreSum = (float)playerScore + opponentScore;
	        var playerVictories = PlayerDataManager.PvpWinSeries;

	        return 0.225f * Mathf.Pow(playerScore / scoreSum, 1 - scoreRatio) * (4 - playerVictories);
        }

        private AbstractAIJob CreateEasyPvpOpponent(InteractiveObject io)
        {
	        // Easy PvP opponents reuse the PvE attack job.
	        return CreatePveAttackJob(io);
        }

        private AbstractAIJob CreateEasyMediumPvpOpponent(InteractiveObject io)
        {
	        // Differs from the medium tier only by stupidity 4 and maxComboCount 1; every tier
	        // reaches one unit beyond _attackDist.
	        AttackAiPvpJob job = new AttackAiPvpJob(stupidity: 4f, maxComboCount: 1) 
	        { 
		        Target = io.ObjTransform, 
		        AttackDist = _attackDist + 1f,
		        ExtraHard = false
	        };
	        return job;
        }

        private AbstractAIJob CreateMediumPvpOpponent(InteractiveObject io)
        {
	        AttackAiPvpJob job = new AttackAiPvpJob() 
	        { 
		        Target = io.ObjTransform, 
		        AttackDist = _attackDist + 1f,
		        ExtraHard = false
	        };
	        return job;
        }

        private AbstractAIJob CreateHardPvpOpponent(InteractiveObject io)
        {
	        // The hard tier is the medium setup with ExtraHard set.
	        AttackAiPvpJob job = new AttackAiPvpJob()
	        {
		        Target = io.ObjTransform, 
		        AttackDist = _attackDist + 1f,
		        ExtraHard = true
	        };
	        return job;
        }

        private AbstractAIJob CreatePveAttackJob(InteractiveObject io)
        {
	        // IsPvPMode is set true for every job made here, PvE included; block and dodge chances
	        // come from the character's stats.
	        AttackAIv2Job job = new AttackAIv2Job() { IsPvPMode = true, ChanceToBlock = _humanRPGObject.BlockChance, ChanceToDodge = _humanRPGObject.AvoidChance, Target = io.ObjTransform, AttackDist = _attackDist + 1f };

	        MobProfileBase mobProfile = _humanRPGObject.UnitProfile as MobProfileBase;
	        // Timings and combo come from the mob profile's AI settings when present; otherwise a
	        // 0–3 second wait and a six-attack Base combo with values 1.0, 0.8 and then 0.6 four
	        // times.
	        if (mobProfile != null && mobProfile.AiSettings != null)
	        {
		        job.PreperingAttackDelay = mobProfile.AiSettings.PrepareAttackTime;
		        job.WaitOnExitMinInterval = mobProfile.AiSettings.PostAttackDelayMinValue;
		        job.WaitOnExitMaxInterval = mobProfile.AiSettings.PostAttackDelayMaxValue;
		        job.WaitMinInterval = mobProfile.AiSettings.PreAttackDelayMinValue;
		        job.WaitMaxInterval = mobProfile.AiSettings.PreAttackDelayMaxValue;
		        job.CurrentCombo = mobProfile.Unit.Attacks.ToArray();
	        }
	        else
	        {
		        job.WaitMinInterval = 0f;
		        job.WaitMaxInterval = 3f;
		        job.CurrentCombo = new AttackProperty[6];
		        job.CurrentCombo[0] = new AttackProperty(AttackType.Base, 1.0);
		        job.CurrentCombo[1] = new AttackProperty(AttackType.Base, 0.8f);
		        job.CurrentCombo[2] = new AttackProperty(AttackType.Base, 0.6f);
		        job.CurrentCombo[3] = new AttackProperty(AttackType.Base, 0.6f);
		        job.CurrentCombo[4] = new AttackProperty(AttackType.Base, 0.6f);
		        job.CurrentCombo[5] = new AttackProperty(AttackType.Base, 0.6f);
	        }

	        return job;
        }

		private abstract class JobNode
		{
			private AbstractAIJob _job;

			private JobNode _jobAfterComplite;

			private JobNode _jobAfterFailed;
		}
    }
}
