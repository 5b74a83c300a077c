/*
 * Static combat-event delegates shared across the whole program. Any code can subscribe to or
 * raise them, and each stays null until something subscribes.
 */
using System;
using UnityEngine;
using TPC_Controller.DZInteractiveObject;

namespace TPC_Controller
{
    public class TPCGlobalEventSystem
    {
        public static Action<DamageParameters, InteractiveObject> OnDamage;

        public static Action<DamageParameters, InteractiveObject> OnPush;

        public static Action<DamageParameters, InteractiveObject> OnBlock;

        public static Action<Vector3> OnSyncroneAttacks;

        public static Action<InteractiveObject, InteractiveObject> OnMiss;

        public static Action<AttackInteraction> OnStartAttack;
    }
}
