/*
 * Fills a UI Image with a character's health, or its rage in the subclass, as a share of the
 * maximum. Each frame Update reads the current ratio into TargetValue. A change schedules
 * StartLerping after the delay, and Update then eases the fill from its current amount toward the
 * new ratio. The character comes from Init or, if none was set, from the transform registered by
 * the third-person controller.
 */
using DownTheRiver;
using DZ_RPG_Engine;
using TPC_Controller;
using UnityEngine;
using UnityEngine.UI;

namespace AdapterRPGtoTPC
{
    public class HealthBar : MonoBehaviour
    {
        private Image _image;
        /// <summary>
        /// How fast _currentLerp climbs per unscaled second; at 2 a full transition takes 0.5 s.
        /// </summary>
        [SerializeField] private float _lerpSpeed = 2f;
        [SerializeField] private float _delay;

        /// <summary>
        /// Starts at 1 so that no transition runs until StartLerping resets it to 0.
        /// </summary>
        private float _currentLerp = 1f;
        private float _startLerpValue;
        private float _targetLerpValue;
        private float _targetValue;
        private HumanCharacter _targetHumanCharacter;

        public HealthBar()
        {
        }

        private float TargetValue
        {
            get { return _targetValue; }
            set
            {
                // Only a changed value queues a transition; otherwise the per-frame reading would
                // re-invoke StartLerping every frame.
                if (_targetValue == value) {
                    return;
                }

                _targetValue = value;
                Invoke("StartLerping", _delay);
            }
        }

        public void Init(HumanCharacter human)
        {
            _targetHumanCharacter = human;
        }

        private void Start()
        {
            _image = GetComponent<Image>();
        }

        private void Update()
        {
            TargetValue = CalculateCurrentNormVal();

            if (_currentLerp < 1f) {
                // Unscaled time keeps the bar moving while Time.timeScale is 0. Mathf.Lerp clamps
                // its factor, so going past 1 holds the fill at the target.
                _currentLerp += Time.unscaledDeltaTime * _lerpSpeed;
            }

            _image.fillAmount = Mathf.Lerp(_startLerpValue, _targetLerpValue, _currentLerp);
        }

        private void StartLerping()
        {
            _currentLerp = 0f;
            // TargetValue is read when the delayed call fires, so the latest ratio is used even if
            // it changed during the delay.
            _startLerpValue = _image.fillAmount;
            _targetLerpValue = TargetValue;
        }

        private float CalculateCurrentNormVal()
        {
            HumanCharacter human = null;
            if (_targetHumanCharacter != null) {
                human = _targetHumanCharacter;
            }
            else {
                human = RPGGOTransformsManager.GetRPGGO(TPCStaticActionListner.TPCTransform) as HumanCharacter;
            }

            if (human != null) {
                // For example, 30 current over 120 max gives a fill of 0.25; with no character
                // found the bar shows full.
                return GetCurrentValue(human) / GetMaxValue(human);
            }
            else {
                return 1f;
            }
        }

        protected virtual float GetCurrentValue(HumanCharacter human)
        {
            return human.CurrentHealth;
        }

        protected virtual float GetMaxValue(HumanCharacter human)
        {
            return human.MaxHealth;
        }
    }

    public class RageBar : HealthBar
    {
        public RageBar()
        {
        }

        protected override float GetCurrentValue(HumanCharacter human)
        {
            return human.CurrentRage;
        }

        protected override float GetMaxValue(HumanCharacter human)
        {
            return human.MaxRage;
        }
    }
}
