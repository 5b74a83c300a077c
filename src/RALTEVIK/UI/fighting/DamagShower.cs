/*
 * A floating combat label that shows a damage number, a block alert or an evade alert at the
 * screen position of the receiver's head. Each public Init first runs the private Init, which
 * fixes the position, picks the player or enemy color and schedules the label's destruction one
 * second later; the overload then writes its text.
 */
using TPC_Controller;
using TPC_Controller.DZInteractiveObject;
using UnityEngine;
using UnityEngine.UI;


namespace RALTEVIK.UI.fighting
{
    public class DamagShower : MonoBehaviour
    {
        private float _value;
        private Transform _target;
        private Color _color = Color.red;
        
        [SerializeField] private Text _text;
        [SerializeField] private Color _colorPlayer = Color.yellow;
        [SerializeField] private Color _colorEnemie = Color.red;
        private Vector3 _pos = Vector3.zero;

        private void Init(InteractiveObject reciver)
        {
            // The screen point is taken once here and Update keeps reapplying it, so the label
            // stays where the hit happened even if the character or the camera moves.
            _target = reciver.ObjTransform.GetComponentInChildren<Animator>().GetBoneTransform(HumanBodyBones.Head);
            _pos = Camera.main.WorldToScreenPoint(_target.position);
            if ((AdapterRPGtoTPC.RPGGOTransformsManager.GetRPGGO(reciver.ObjTransform) as DZ_RPG_Engine.HumanCharacter).FractionMask == PrilaVo.Fraction.Player)
            {
                _color = _colorPlayer;
            }
            else
            {
                _color = _colorEnemie;
            }

            _text.color = _color;
            Destroy(gameObject, 1);
        }
        public void Init(DamageParameters damag, InteractiveObject reciver)
        {
            Init(reciver);
            _value = damag.ValueDamag;
            // Shown as a truncated negative, so 12.8 damage becomes -12.
            _text.text = ((int)-_value).ToString();
            if (_value > 0 && damag.IsCrit)
            {
                // Overrides the fraction color set by the private Init, so crits show red on
                // either side.
                _text.color = Color.red;
            }
            if (_value == 0)
            {
                _text.text = LocalizationUtility.GetText("BlockAlert@UIText");
            }
        }
        public void Init(InteractiveObject reciver, InteractiveObject source)
        {
            Init(reciver);
            _text.text = LocalizationUtility.GetText("EvadeAlert@UIText");
        }

        private void Start()
        {
        }

        private void Update()
        {
            transform.position = _pos;
        }
    }
}
