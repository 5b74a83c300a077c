/*
 * Has no behaviour of its own; it is the ability built for any unrecognised type and acts as a
 * grouping node whose sub-abilities the base class drives.
 */
using UnityEngine;

namespace TPC_Controller {
    public class TPCAbilityManager : TPCAbstractAbility {

        public TPCAbilityManager (DataTPC data) : base(data) { }

        protected override void Start() {

        }

        protected override void FixedUpdate(float deltaTime) {

        }

    }
}
