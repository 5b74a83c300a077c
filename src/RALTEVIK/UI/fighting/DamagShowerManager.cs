/*
 * Spawns a DamagShower under this transform for every block and miss event from the global combat
 * event system, and subscribes only while the component is enabled.
 */
using TPC_Controller;
using TPC_Controller.DZInteractiveObject;
using UnityEngine;
using UnityEngine.UI;


namespace RALTEVIK.UI.fighting
{
    public class DamagShowerManager : MonoBehaviour
    {
        [SerializeField] private DamagShower _dmgShwPrefub;

        private void OnEnable()
        {
            // Block events are routed to OnDamage, so their parameters fill the damage label,
            // which turns a value of 0 into a block alert.
            TPCGlobalEventSystem.OnBlock += OnDamage;
            TPCGlobalEventSystem.OnMiss += OnMiss;
        }
        private void OnDisable()
        {
            TPCGlobalEventSystem.OnBlock -= OnDamage;
            TPCGlobalEventSystem.OnMiss -= OnMiss;
        }

        private void Update()
        {

        }

        private void OnDamage(DamageParameters damag, InteractiveObject reciver)
        {
            Instantiate(_dmgShwPrefub, transform).Init(damag, reciver);
            Debug.Log($"BattleLog: Damage taked: {damag.ValueDamag}");
        }
        private void OnMiss(InteractiveObject reciver, InteractiveObject source)
        {
            Instantiate(_dmgShwPrefub, transform).Init(reciver, source);
        }
    }
}
