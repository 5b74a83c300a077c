/*
 * Ragdoll toggle ability with a single action that switches between dead and standable. Dying
 * clears move blocks, fires the death trigger, disables interaction and full-body IK, and cancels
 * any pending re-enable. Reviving fires the revive trigger and re-enables both components 2
 * seconds later, counted down in the physics step. Each switch rebuilds the action for the
 * opposite state, and Codition always returns 1.
 */
using RootMotion.Dynamics;
using RootMotion.FinalIK;
using TPC_Controller;
using UnityEngine;

namespace TPC_Controller
{
	public class TPCAbilityRagdollController : TPCAbstractAbility
	{
		public override int Codition()
		{
			return 1;
		}

		protected override void Start()
		{
			CreateNewAction();
		}

		protected override void FixedUpdate(float deltaTime)
		{
			if (_dalayToEnableIK > 0f)
			{
				_dalayToEnableIK -= deltaTime;
				if (_dalayToEnableIK <= 0f)
				{
					_tpcData.TransformTPC.GetComponent<InteractionSystem>().enabled = true;
					_tpcData.TransformTPC.GetComponent<FullBodyBipedIK>().enabled = true;
				}
			}
		}

		private void SetRagdollToDead()
		{
			_tpcData.HumanInteractiveObject.MoveBlockes.Clear();
			_tpcData.CurrentRagdollState = DataTPC.RagdollState.dead;
			_tpcData.AnimatorTPC.SetTrigger("DeathTrigger");
			_tpcData.TransformTPC.GetComponent<InteractionSystem>().enabled = false;
			_tpcData.TransformTPC.GetComponent<FullBodyBipedIK>().enabled = false;
			CreateNewAction();
			// Setting -1 stops a pending re-enable from a revive from turning IK back on after
			// death.
			_dalayToEnableIK = -1f;
		}

		private void SetRagdollToStand()
		{
			_tpcData.CurrentRagdollState = DataTPC.RagdollState.standable;
			_tpcData.AnimatorTPC.SetTrigger("ReviveTrigger");
			CreateNewAction();
			_dalayToEnableIK = 2f;
		}

		private void CreateNewAction()
		{
			// Removing the previous action first keeps only one toggle action registered.
			if (_action != null)
			{
				RemoveTPCAction(_action);
			}

			if (_tpcData.CurrentRagdollState == DataTPC.RagdollState.dead)
			{
				_action = new TPCActionOnStartUniversal(SetRagdollToStand, TPCActionTypes.ragdollToStand);
			}
			else
			{
				_action = new TPCActionOnStartUniversal(SetRagdollToDead, TPCActionTypes.ragdollToDead);
			}

			AddTPCAction(_action);
		}

		private TPCAbstractAction _action;
		private float _dalayToEnableIK = -1f;
		private PuppetMaster _puppetMaster;

		public TPCAbilityRagdollController(DataTPC data) : base(data)
		{
			_puppetMaster = _tpcData.TransformTPC.parent.GetComponentInChildren<PuppetMaster>();
		}
	}
}
