/*
 * Runs the combat tutorial on top of EntityTutorialActivator. Step 0 is completed by dragging on
 * the highlight, which drives the on-screen joystick. Steps 1 and 2 fire a simple attack and a
 * block when their highlights are clicked, and case 3 turns NPC damage back on. Once started,
 * damage is switched off and every RPG human gets maximal health, and Breack restores the damage
 * flags and button visuals. Steps started before step 3 add a zero time-scale limit, which
 * OnStepComplite removes.
 */
using RALTEVIK.UI;
using RALTEVIK.UI.fighting;
using DZTimeScale;
using PrilaVo.Framework.Data.Profiles.Notifications;
using PeldaTia;
using PeldaTia.Core;
using PeldaTia.Features.UI;
using PeldaTia.Framework.Data.Profiles.Quests;
using PeldaTia.Framework.Data.Profiles.WorldMap;
using PeldaTia.Framework.Data.Profiles;
using PeldaTia.Framework.Data.Properties;
using PlayFab.ClientModels;
using PlayFab;
using System.Collections.Generic;
using TPC_Controller.AI;
using TPC_Controller;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine;
using System;

namespace PrilaVo.Framework.Systems.Tutorial
{
	public class FightingTA : EntityTutorialActivator
	{
		protected override void Init()
		{
			base.Init();
			// The drag threshold is a tenth of the screen height in pixels, using integer
			// division: a 1080 px tall screen gives 108.
			dragTargetDist = Screen.height / 10;
			// Overrides whatever type was set in the inspector.
			tutorialType = TutorialTypes.fighting;
		}

		protected override void OnClick()
		{
			// Step 0 ignores clicks, because only the drag in OnDrag can finish it.
			if (currentStepNum == 0) return;

			if (currentStepNum == 1)
				TPC_Controller.TPCStaticActionListner.TPCHuman.Actions.Attacks.SimpleAttack?.StartAction(null);

			if (currentStepNum == 2)
				GG2BlockBtn.Inst?.OnBlock();

			base.OnClick();
		}

		private Vector2 dragStartPosition;
		private Vector2 stickStartPosition;
		private float dragTargetDist = 100;
		/// <summary>
		/// A single instance is kept so that Remove in OnStepComplite takes away the same limit
		/// that Add put in.
		/// </summary>
		private DZTimeScale.TimeScaleLimit zeroTimeScale = new DZTimeScale.TimeScaleLimit(0);

		protected override void OnDown(PointerEventData eventData)
		{
			// The drag handlers below act only during step 0, the movement step.
			if (currentStepNum != 0) return;
			MobileJoystick.TutorialMode = false;
			dragStartPosition = eventData.position;
		}

		protected override void OnDrag(PointerEventData eventData)
		{
			if (currentStepNum != 0) return;

			// The stick follows the pointer. Once the drag passes the threshold, the normalised
			// direction becomes the move axes. For example, with a threshold of 108, a drag of
			// (60,100) has length about 116.6 and gives strafe 0.51 and forward 0.86.
			MobileJoystick.Inst.Stick.anchoredPosition = eventData.position;
			Vector2 dragDelta = eventData.position - dragStartPosition;
			if (dragDelta.magnitude > dragTargetDist)
			{
				dragDelta.Normalize();
				MobileJoystick.TutorialMode = false;
				TPC_Controller.TPCStaticActionListner.TPCHuman.Actions.Moving.Move.ForwardAxis = dragDelta.y;
				TPC_Controller.TPCStaticActionListner.TPCHuman.Actions.Moving.Move.StrafeAxis = dragDelta.x;
				OnStepComplite();
			}
		}

		protected override void OnUp(PointerEventData eventData)
		{
			if (currentStepNum != 0) return;

			// Releasing before the threshold re-centres the stick and puts the joystick back in
			// tutorial mode; the step stays open.
			MobileJoystick.Inst.Stick.localPosition = Vector3.zero;
			MobileJoystick.TutorialMode = true;
		}

		protected override void StartNextStep()
		{
			// На втором этапе игрок сможет контролировать атаки, поэтому
			// нужно предотвратить атаки компьютера, иначе есть шанс проиграть
			if (currentStepNum < 3)
			{
				// Only steps 0 to 2 freeze time.
				TimeScaleManager.Add(zeroTimeScale);
			}

			base.StartNextStep();
		}

		protected override void OnStepComplite()
		{
			base.OnStepComplite();

			// Runs after the base completion has already advanced currentStepNum.
			TimeScaleManager.Remove(zeroTimeScale);
		}

		protected override bool CheckConditions()
		{
			if (!base.CheckConditions()) return false;
			if (TPCStaticActionListner.TPCHuman == null) return false;
			// Also requires the main camera to be within 3 units of the player.
			if (Vector3.Distance(Camera.main.transform.position, TPCStaticActionListner.TPCHuman.ObjTransform.position) > 3) return false;

			// Shield NPCs from dying
			AdapterRPGtoTPC.HumanAdapter.NoDamageToAll = true;
			AdapterRPGtoTPC.HumanAdapter.NoDamageToPlayer = true;

			foreach (var human in AdapterRPGtoTPC.RPGGOTransformsManager.GetAllRPG<DZ_RPG_Engine.HumanCharacter>())
			{
				human.CurrentHealth = float.MaxValue;
			}

			// Hides the step 1 object and the block images. CheckConditionsNextStep shows them
			// again when steps 1 and 2 begin.
			stepsGameObjects[1].SetActive(false);
			GG2BlockBtn.Inst?.HideImages();
			return true;
		}

		/// <summary>
		/// Undoes the damage flags and button visibility set by CheckConditions, and leaves the
		/// joystick out of tutorial mode.
		/// </summary>
		protected override void Breack()
		{
			base.Breack();

			AdapterRPGtoTPC.HumanAdapter.NoDamageToAll = false;
			AdapterRPGtoTPC.HumanAdapter.NoDamageToPlayer = false;
			stepsGameObjects[1].SetActive(true);
			GG2BlockBtn.Inst?.ShowImages();
			MobileJoystick.TutorialMode = false;
		}

		protected override bool CheckConditionsNextStep()
		{
			if (!base.CheckConditionsNextStep()) return false;

			// The gates per step are: step 0 waits 3 s after the start; step 1 needs an attack
			// action and a look target within 3 units; step 2 waits until someone is attacking.
			switch (currentStepNum)
			{
				case 0:
					if (Time.unscaledTime - startTutorialTime < 3) return false;
					if (TPCStaticActionListner.TPCHuman == null) return false;
					MobileJoystick.TutorialMode = true;
					break;
				case 1:
					MobileJoystick.TutorialMode = false;
					if (TPCStaticActionListner.TPCHuman.Actions.Attacks.AnyAttack == null) return false;
					if (UserController.Inst == null || UserController.Inst.LookTarget == null) return false;
					if (Vector3.Distance(UserController.Inst.transform.position, UserController.Inst.LookTarget.position) > 3) return false;

					stepsGameObjects[1].SetActive(true);
					break;
				case 2:
					if (!ComboAttackState.IsAnyoneAttacking) return false;
					GG2BlockBtn.Inst?.ShowImages();
					break;
				case 3:
					AdapterRPGtoTPC.HumanAdapter.NoDamageToAll = false;
					stepsGameObjects[1].SetActive(true);
					GG2BlockBtn.Inst?.ShowImages();
					break;
				case 4:
					break;
			}

			return true;
		}

		private void OnStartPreperingAttack(AttackAIv2Job attack)
		{
			blockState = 1;
			PreperingAttackState.OnStartPreperingAttack -= OnStartPreperingAttack;
		}

		private int blockState = -1;
	}
}
