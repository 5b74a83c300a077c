/*
 * A screen-space marker above an AI attacker's head that counts down the attack's preparation
 * delay and fades its text from yellow to red. When time runs out it asks BotStatusShowerManager
 * to clear it. Init must run first, since it supplies the attack, the starting delay and the head
 * bone.
 */
using TPC_Controller;
using TPC_Controller.AI;
using UnityEngine;
using UnityEngine.UI;

namespace RALTEVIK.UI.fighting
{
    public class PreperingShower : MonoBehaviour
    {
        [SerializeField] private Text _text;
        
        private Transform _target;
        private AttackAIv2Job _attack;
        private float _delay;

        private void Start()
        {

        }

        private void FixedUpdate()
        {
            _delay -= Time.fixedDeltaTime;
            if (_delay < 0)
            {
                // Once the delay has expired, this call repeats on every fixed step until
                // something disables or removes this object.
                BotStatusShowerManager.Inst.ClearAttack(Attack);
                return;
            }
            
            if (_target == null)
            {
                return;
            }
            transform.position = Camera.main.WorldToScreenPoint(_target.position + Vector3.up * 0.5f);
            // The lerp uses the share of the delay that has elapsed: with a 2 s delay and 1.5 s
            // left, the color is a quarter of the way to red.
            _text.color = Color.Lerp(Color.yellow, Color.red, (_attack.PreperingAttackDelay - _delay) / _attack.PreperingAttackDelay);
        }

        public AttackAIv2Job Attack { get => _attack; }

        public void Init(AttackAIv2Job attack)
        {
            _attack = attack;
            _delay = _attack.PreperingAttackDelay;
            _target = attack.AiController.transform.GetComponentInChildren<Animator>().GetBoneTransform(HumanBodyBones.Head);
            if (_target != null)
            {
                transform.position = Camera.main.WorldToScreenPoint(_target.position + Vector3.up * 0.5f);
            }
        }
    }
}
