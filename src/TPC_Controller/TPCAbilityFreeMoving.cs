/*
 * Active whenever no connected body is set, which is the opposite condition to
 * TPCAbilityConectedToBody. It adds no behaviour, so its sub-abilities run only while the
 * character is free.
 */
using UnityEngine;

namespace TPC_Controller {
    public class TPCAbilityFreeMoving:TPCAbstractAbility {

        public TPCAbilityFreeMoving (DataTPC data) : base(data) {
            }

        public override int Codition() {
            if(_tpcData.ConnectedToOtherBody == null) {
                return 15;
            }
            return 0;
        }

        protected override void FixedUpdate(float deltaTime) {
        }
    }
}
