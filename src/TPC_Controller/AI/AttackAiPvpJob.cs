/*
 * Close-range combat job driven each physics step: it turns toward the target along a navigation
 * path, walks in until within AttackDist, then alternates between attacks and random evasive
 * moves. A random stupidity value bounds the reaction delay between attack rounds, and
 * maxComboCount bounds how many attacks chain. Events on the Human track whether an attack or
 * dodge is in progress, and a move block around the target is registered on Start and removed on
 * Break.
 */
using System;
using PrilaVo.Framework.Systems;
using PeldaTia;
using PeldaTia.Framework.Data.Properties;
using TPC_Controller.DZInteractiveObject;
using UnityEngine;

namespace TPC_Controller.AI
{
	public class AttackAiPvpJob : AbstractAttackAiJob
	{
		
		public float AttackDist
		{
			get { return attackDist; }
			set { attackDist = value; }
		}
		
		public bool ExtraHard { get; set; }

		public AttackAiPvpJob()
		{
			// Stupidity is a float in [1, 4] and maxComboCount an int from 1 to 5, since the
			// integer Range excludes its upper bound.
			stupidity = UnityEngine.Random.Range(minStupidity, maxStupidity);
			maxComboCount = UnityEngine.Random.Range(1, 6);
		}

		public AttackAiPvpJob(float stupidity, int maxComboCount)
		{
			this.stupidity = stupidity;
			this.maxComboCount = maxComboCount;
		}

		public override void Start(AIController aiController)
		{
			base.Start(aiController);
			pathFinder = new PathFinderHelper(_aiController.transform, false);
			pathFinder.GetNavMoveDirectionToPoint(Target.position, false);
			// The move block's radius is half the attack distance, 0.75 by default, and the null
			// check prevents creating a second one until Break clears it.
			if (blockMoveForLookTarget == null && Target != null)
			{
				blockMoveForLookTarget = new TPCMoveBlock(Target, attackDist * 0.5f, _aiController.Human);
				_aiController.Human.MoveBlockes.Add(blockMoveForLookTarget);
			}
			Subscribe();
		}

		private void Subscribe()
		{
			_aiController.Human.OnAddActiveInteraction += OnAddActiveInteraction;
			_aiController.Human.OnRemoveActiveInteraction += OnRemoveActiveInteraction;
		}

		private void OnAddActiveInteraction(Interaction action)
		{
			if (action is AttackInteraction)
				currentAttack = action as AttackInteraction;
			if (action is DodgeInteraction)
				currentDodge = action as DodgeInteraction;
		}

		private void OnRemoveActiveInteraction(Interaction action)
		{
			if (action is AttackInteraction)
				currentAttack = null;
			if (action is DodgeInteraction)
				currentDodge = null;
		}

		private void Unsubscribe()
		{
			_aiController.Human.OnAddActiveInteraction -= OnAddActiveInteraction;
			_aiController.Human.OnRemoveActiveInteraction -= OnRemoveActiveInteraction;
		}

		public override void Update(float deltaTime)
		{
			if (Target == null)
				return;
			TurnToTarget();
			float distanceToTarget = (Target.transform.position - AiController.transform.position).magnitude;
			if (distanceToTarget > AttackDist)
			{
				MoveForward(1f);
			}
			else
			{
				MoveForward(0f);
				// The reaction delay counts down only while in range; unless ExtraHard, nothing
				// new starts while an attack or dodge is active.
				currentReactionDelay -= deltaTime;
				if (!ExtraHard && Acting())
					return;

				// An expired delay or an unfinished combo starts an attack and rerolls the delay
				// in [0, stupidity]; otherwise one of five evasive or defensive moves is picked at
				// random from integer Range 1..5.
				if (currentReactionDelay < 0f || combo)
				{
					currentReactionDelay = UnityEngine.Random.Range(0f, stupidity);
					Attack();
				}
				else
				{
					switch (UnityEngine.Random.Range(1, 6))
					{
						case 1:
							_aiController.Human.Actions.Moving.Dodge?.OnDodge(Vector3.left);
							break;
						case 2:
							_aiController.Human.Actions.Moving.Dodge?.OnDodge(Vector3.right);
							break;
						case 3:
							_aiController.Human.Actions.Moving.Dodge?.OnDodge(Vector3.back);
							break;
						case 4:
							_aiController.Human.Actions.Attacks.AttackKick?.StartAction();
							break;
						case 5:
							_aiController.Human.Actions.Attacks.BlockStart?.StartAction();
							break;
					}
				}
			}
		}

		private bool Acting()
		{
			return currentAttack != null || currentDodge != null;
		}

		private void UpdateDoingNothing(float deltaTime)
		{
			doingNothingTimeLeft -= deltaTime;
			if (doingNothingTimeLeft < 0f)
				doingNothing = false;
		}

		private void DoNothing()
		{
			doingNothingTimeLeft = UnityEngine.Random.Range(0f, stupidity);
			doingNothing = true;
		}

		private void MoveForward(float forwardValue)
		{
			_aiController.Human.Actions.Moving.Move.ForwardAxis = forwardValue;
		}

		private void Attack()
		{
			// Attacks cycle through the player avatar's attack list by comboAttackNum, wrapping to
			// the first entry after the last.
			var attacks = PlayerDataManager.GetPlayerAvatar().Unit.Attacks;
			if (comboAttackNum >= attacks.Count)
				comboAttackNum = 0;
			AttackProperty attack = attacks[comboAttackNum % attacks.Count];
			var randomAttackType = AttackType.Base;
			var randomAdditional = UnityEngine.Random.value;
			// Second acts as a chance against Random.value in [0, 1]: with Second 0.3, about three
			// in ten attacks use type First and the rest Base.
			if (randomAdditional <= attack.Second)
			{
				randomAttackType = attack.First;
			}

			switch (randomAttackType)
			{
				case AttackType.Base:
					// If the chosen action is missing, the method returns before the combo counter
					// or comboAttackNum advance, so the same list entry is tried next time.
					if (_aiController.Human.Actions.Attacks.MidleAttack == null)
						return;
					_aiController.Human.Actions.Attacks.MidleAttack.StartAction();
					IncrementComboCounter();
					break;
				case AttackType.Light:
					if (_aiController.Human.Actions.Attacks.SimpleAttack == null)
						return;
					_aiController.Human.Actions.Attacks.SimpleAttack?.StartAction();
					IncrementComboCounter();
					break;
				case AttackType.Heavy:
					if (_aiController.Human.Actions.Attacks.AttackHavy == null)
						return;
					_aiController.Human.Actions.Attacks.AttackHavy?.StartAction();
					IncrementComboCounter();
					break;
			}
			comboAttackNum++;
		}

		private void IncrementComboCounter()
		{
			combo = true;
			comboCurrentAttackIndex++;
			// With the max starting at zero, the first attack ends its combo at once: index 1
			// reaches max 0, so the delay is rerolled, a new max in [0, maxComboCount - 1] is
			// drawn and combo turns off.
			if (currentComboMaxAttackCount <= comboCurrentAttackIndex)
			{
				currentReactionDelay = UnityEngine.Random.Range(0f, stupidity);
				currentComboMaxAttackCount = UnityEngine.Random.Range(0, maxComboCount);
				comboCurrentAttackIndex = 0;
				combo = false;
			}
		}

		private void TurnToTarget()
		{
			if (_aiController.Human.Actions.Moving.Move == null)
				return;
			Vector3 navMoveDirection = pathFinder.GetNavMoveDirectionToPoint(Target.position);
			// Beyond attack distance along the nav path, the Human steers by the path direction's
			// local x; closer in, it aims straight at the target's local x.
			if (pathFinder.DistByNav > AttackDist)
				_aiController.Human.Actions.Moving.Move.TurnAxis = AiController.transform.InverseTransformVector(navMoveDirection).x;
			else
				_aiController.Human.Actions.Moving.Move.TurnAxis = AiController.transform.InverseTransformPoint(Target.position).x;
		}

		public override void Break()
		{
			// base.Break runs first so the controller's completion handler drops this job before
			// the handlers and move block are removed.
			base.Break();
			Unsubscribe();
			_aiController.Human.MoveBlockes.Remove(blockMoveForLookTarget);
			blockMoveForLookTarget = null;
		}

		private TPCMoveBlock blockMoveForLookTarget;
		private PathFinderHelper pathFinder;
		private float attackDist = 1.5f;
		private float minStupidity = 1f;
		private float maxStupidity = 4f;
		private float stupidity;
		private float currentReactionDelay;
		private int maxComboCount;
		private int currentComboMaxAttackCount;
		private int comboCurrentAttackIndex;
		private bool combo;
		private int comboAttackNum;
		private bool doingNothing;
		private float doingNothingTimeLeft;

		private DZInteractiveObject.AttackInteraction currentAttack;
		private DZInteractiveObject.DodgeInteraction currentDodge;
	}
}
