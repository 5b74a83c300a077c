/*
 * Holds two mutable ability flags for a character, alive and able to melee attack, and both start
 * as true.
 */
using UnityEngine;
namespace TPC_Controller
{
    public class AbilitysActivatorsData
    {
        private bool _isAlive = true;
        public bool IsAlive { get { return _isAlive; } set { _isAlive = value; } }

        private bool _canMeleeAttack = true;
        public bool CanMeleeAttack { get { return _canMeleeAttack; } set { _canMeleeAttack = value; } }

    }
}
