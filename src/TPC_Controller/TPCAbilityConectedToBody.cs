/*
 * Stays active while the shared data holds a connected body and does nothing itself, so its
 * sub-abilities run only during that time.
 */
using UnityEngine;

namespace TPC_Controller {
    public class TPCAbilityConectedToBody : TPCAbstractAbility {
        public TPCAbilityConectedToBody(DataTPC data) : base(data) {}
        public override int Codition() {
            if (_tpcData.ConnectedToOtherBody != null) {
                return 15;
            }
            return 0;
        }

        protected override void FixedUpdate(float deltaTime) {
        }

    }
}
