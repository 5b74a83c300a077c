/*
 * Shows a PreperingShower for each AI attack that is being prepared. A start event replaces any
 * shower for the same attack with a new one, unless the attack has no prepare delay; a stop event
 * removes it. Inst points to the last enabled instance, and disabling destroys all showers.
 */
using System.Collections.Generic;
using TPC_Controller.AI;
using UnityEngine;

namespace RALTEVIK.UI.fighting
{
    public class BotStatusShowerManager : MonoBehaviour
    {
        [SerializeField] private PreperingShower _prefub;

        private static BotStatusShowerManager _inst = null;
        public static BotStatusShowerManager Inst { get { return _inst; } }

        private List<PreperingShower> _currentShowers = new List<PreperingShower>();

        private void OnEnable()
        {
            _inst = this;
            PreperingAttackState.OnStartPreperingAttack += OnStartPrepering;
            PreperingAttackState.OnStopPreperingAttack += OnStopPrepering;
        }

        private void OnDisable()
        {
            PreperingAttackState.OnStartPreperingAttack -= OnStartPrepering;
            PreperingAttackState.OnStopPreperingAttack -= OnStopPrepering;
            // Showers are destroyed here because no stop events arrive after unsubscribing.
            foreach (var shower in _currentShowers)
            {
                Destroy(shower.gameObject);
            }

            _currentShowers.Clear();
        }

        private void OnStartPrepering(AttackAIv2Job attack)
        {
            // Clearing first keeps at most one shower per attack when a start event fires again.
            ClearAttack(attack);
            if (attack.PreperingAttackDelay <= 0f) return;

            var newShower = Instantiate(_prefub, transform);
            _currentShowers.Add(newShower);
            newShower.Init(attack);
        }

        private void OnStopPrepering(AttackAIv2Job attack)
        {
            ClearAttack(attack);
        }

        public void ClearAttack(AttackAIv2Job attack)
        {
            // Iterates a copy so the list can be changed inside the loop; only the first matching
            // shower is removed.
            foreach (var shower in _currentShowers.ToArray())
            {
                if (shower.Attack==attack)
                {
                    _currentShowers.Remove(shower);
                    Destroy(shower.gameObject);
                    return;
                }
            }
        }

        void Update()
        {
        
        }
    }
}
