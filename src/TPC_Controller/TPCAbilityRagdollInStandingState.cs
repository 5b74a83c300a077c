/*
 * Ability with no behaviour of its own; its Codition yields 1 while the ragdoll state is standable
 * and -1 otherwise.
 */
using TPC_Controller;

namespace TPC_Controller
{
	public class TPCAbilityRagdollInStandingState : TPCAbstractAbility
	{
		public override int Codition()
		{
			if (_tpcData.CurrentRagdollState == DataTPC.RagdollState.standable)
			{
				return 1;
			}
			return -1;
		}

		protected override void Start()
		{
		}

		protected override void FixedUpdate(float deltaTime)
		{
		}

		public TPCAbilityRagdollInStandingState(DataTPC data) : base(data)
		{
		}
	}
}
