/*
 * Shows short captions in one panel for battle events: a Ready, Steady, Go sequence after a battle
 * starts, a Time is up flash, and a per-second countdown before the next wave. It listens to
 * static battle-controller events from Awake until OnDestroy. All timing runs through
 * MonoBehaviour.Invoke by method name, so renaming any Invoke* or Repeat* method silently breaks
 * its chain. InvokeClear is the shared end state: it cancels every pending invoke on this
 * component, hides the panel and empties the text.
 */
using BattleGenerator;
using PeldaTia;
using UnityEngine;
using UnityEngine.UI;



namespace raltevik.ui
{   
    public class TooltipController : MonoBehaviour
    {   
        [SerializeField] private GameObject  panel;
        [SerializeField] private Text        text;
        /// <summary>
        /// Localization keys read by index, with 0 to 2 driving the start sequence and 3 the
        /// time-up message, so the array needs at least four entries.
        /// </summary>
        [SerializeField] private string[]    getRadyTexts = new[] { "Ready@UIText", "Steady@UIText", "Go@UIText", "TimeIsUp@UIText" };
        [SerializeField] private string      delayTextPrefix = "DelayBeforeNextWave@UIText"; 

        private float delayBeforeNextWave;

        private void Awake()
        {
            GG2BaseBattleController.OnStartAnyBattle += OnBattleStart;
            GG2BaseBattleController.OnDelayBeforeNextWaveAnyBattle += OnDelayBeforeNextWave;
            GG2BaseBattleController.OnTimeIsUp += InvokeTimeIsUp;
        }

        private void OnDestroy()
        {
            GG2BaseBattleController.OnStartAnyBattle -= OnBattleStart;
            GG2BaseBattleController.OnDelayBeforeNextWaveAnyBattle -= OnDelayBeforeNextWave;
            GG2BaseBattleController.OnTimeIsUp -= InvokeTimeIsUp;
        }

        private void OnDisable()
        {
            InvokeClear();
        }

        private void OnBattleStart()
        {
            Invoke("InvokeReady", 1f);
        }

        private void OnDelayBeforeNextWave(float delay)
        {
            delayBeforeNextWave = delay;
            InvokeRepeating("RepeatDelayNextWave", 0f, 1f);
        }

        private void InvokeReady()
        {
            panel.SetActive(true);
            text.text = RALTEVIK.UI.LocalizationUtility.GetText(getRadyTexts[0]);

            Invoke("InvokeSteady", 1f);
        }

        private void InvokeSteady()
        {
            text.text = RALTEVIK.UI.LocalizationUtility.GetText(getRadyTexts[1]);
        
            Invoke("InvokeGo", 1f);
        }

        private void InvokeGo()
        {
            text.text = RALTEVIK.UI.LocalizationUtility.GetText(getRadyTexts[2]);
        
            Invoke("InvokeClear", 1f);
        }

        private void InvokeTimeIsUp()
        {
            panel.SetActive(true);
            text.text = RALTEVIK.UI.LocalizationUtility.GetText(getRadyTexts[3]);
        
            Invoke("InvokeClear", 1f);
        }

        private void InvokeClear()
        {
            // Cancelling here also stops a running wave countdown or a half-finished start
            // sequence, so whichever path clears first ends the others.
            CancelInvoke();
            panel.SetActive(false);
            text.text = string.Empty;
        }

        private void RepeatDelayNextWave()
        {
            // Counts whole seconds: a delay of 3.7 shows 3, 2 and 1 on successive ticks, then
            // truncates to 0 and clears.
            if ((int)delayBeforeNextWave <= 0)
            {
            InvokeClear();
            return;
            }

            panel.SetActive(true);
            text.text = RALTEVIK.UI.LocalizationUtility.GetText(delayTextPrefix) + " " + (int)delayBeforeNextWave;
            delayBeforeNextWave--;
        }
    }
}
