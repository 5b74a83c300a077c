/*
 * Cycles through the player avatar's attack list on each press and chooses the attack action by
 * chance. The button is interactable only while the human has some attack. On press it takes the
 * next AttackProperty in order; with probability Second it uses that property's First type,
 * otherwise Base. It then starts the matching middle, simple or heavy action if that action
 * exists.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using PrilaVo.Framework.Systems;
using System;
using System.Collections.Generic;
using PeldaTia;
using PeldaTia.Framework.Data.Properties;

namespace TPC_Controller.UI
{
    public class PowerAndSimpleAttackButton : BaseBtnLogic
    {
        /// <summary>
        /// _pressedTime, _isPressed beyond its reset, and the analytic senders are not used by the
        /// shown press logic.
        /// </summary>
        float _pressedTime = 0;
        bool _isPressed = false;
        Button _button;

        const string analyticAttack = "Fight_Attack";
        const string analyticForceAttack = "Fight_Force_Attack";
        private int comboAttackNum;

        /// <summary>
        /// Sends the event once per device: a PlayerPrefs flag keyed as Saved plus the event name
        /// is set first, so later calls do nothing.
        /// </summary>
        void SendAnalyticAttack()
        {
            if (PlayerPrefs.GetInt("Saved" + analyticAttack, 0) == 0)
            {
                PlayerPrefs.SetInt("Saved" + analyticAttack, 1);
                MediatorUnityAnalytics.SendEvent(analyticAttack, new Dictionary<string, object>());
            }
        }

        void SendAnalyticPowerAttack()
        {
            if (PlayerPrefs.GetInt("Saved" + analyticForceAttack, 0) == 0)
            {
                PlayerPrefs.SetInt("Saved" + analyticForceAttack, 1);
                MediatorUnityAnalytics.SendEvent(analyticForceAttack, new Dictionary<string, object>());
            }
        }

        protected override void Start()
        {
            // base.Start is what wires pointer down and up to BtnDown and BtnUp.
            base.Start();
            _button = GetComponent<Button>();
        }

        protected override void Update()
        {
            if (TPCStaticActionListner.TPCHuman == null)
            {
                _button.interactable = false;
                return;
            }

            _button.interactable = TPCStaticActionListner.TPCHuman.Actions.Attacks.AnyAttack != null;
        }

        protected override void BtnDown(PointerEventData data)
        {

			if (TPCStaticActionListner.TPCHuman == null || TPCStaticActionListner.TPCHuman.Actions.Attacks.AnyAttack == null)
			{
				return;
			}
            var attacks = PlayerDataManager.GetPlayerAvatar().Unit.Attacks;
            // Wraps the index back to 0 when it reaches the list length, so with 3 attacks the
            // order is 0, 1, 2, 0, and so on.
            if (comboAttackNum >= attacks.Count)
            {
                comboAttackNum = 0;
            }
            AttackProperty attack = attacks[comboAttackNum % attacks.Count];
            comboAttackNum++;
            AttackType attackType = AttackType.Base;
            // Random.value lies in 0..1, so Second works as a probability: 0.3 picks First about
            // 30% of the time, and 1 always does.
            if (UnityEngine.Random.value <= attack.Second)
            {
                attackType = attack.First;
            }
            switch (attackType)
            {
                // Base maps to MidleAttack, Light to SimpleAttack and Heavy to AttackHavy; the ?.
                // skips a missing action, which still uses up this combo slot.
                case AttackType.Base:
                    TPCStaticActionListner.TPCHuman.Actions.Attacks.MidleAttack?.StartAction();
                    break;
                case AttackType.Light:
                    TPCStaticActionListner.TPCHuman.Actions.Attacks.SimpleAttack?.StartAction();
                    break;
                case AttackType.Heavy:
                    TPCStaticActionListner.TPCHuman.Actions.Attacks.AttackHavy?.StartAction();
                    break;
            }
        }

        protected override void BtnUp(PointerEventData data)
        {

        }

        /// <summary>
        /// base.OnDisable is not called here; the override only runs the power-attack check and
        /// resets the press flag.
        /// </summary>
        protected override void OnDisable()
        {
            TryExecutePowerAttack();
            _isPressed = false;
        }

        void TryExecutePowerAttack()
        {
            if (TPCStaticActionListner.TPCHuman == null)
            {
                return;
            }
        }
    }
}
