/*
 * Drives the arena-mode HUD: an icon with a counter, a timer object and a progress slider. Update
 * keeps trying Init every frame until a battle controller exists. Init lays the elements out for
 * the current arena mode and then installs UpdateUI, which refreshes the values each frame.
 * OnDisable resets the texts, icon and slider and drops the updater, so the next enable lays
 * everything out again for whatever battle is current.
 */
using System;
using BattleGenerator;
using DZ_RPG_Engine;
using PrilaVo;
using PrilaVo.Framework.Systems;
using PeldaTia;
using UnityEngine;
using UnityEngine.UI;

namespace gg.ui
{
    [DisallowMultipleComponent]
    public class ModeElement : MonoBehaviour
    {
        [SerializeField] private UnityEngine.UI.Image modeCounterBackground;
        [SerializeField] private UnityEngine.UI.Text modeCounterText;
        [SerializeField] private Text modeTimer;
        [Space(10)]
        [SerializeField] private Sprite masterIcon;
        [SerializeField] private Sprite killerIcon;
        [SerializeField] private Sprite survivalIcon;
        [SerializeField] private Sprite resistanceIcon;
        [Space(10)]
        [SerializeField] private Slider modeProgress;

        private Action updater;

        void Update()
        {
            // Retried every frame until Init finds a battle controller and installs the updater.
            if(updater == null)
                Init();
            
            if (updater == null)
                return;
            
            updater();
        }

        void OnDisable()
        {
            updater = null;
            modeCounterText.text = string.Empty;
            modeCounterBackground.sprite = masterIcon;
            modeProgress.value = 0f;
        }

        private void Init()
        {
            if (GG2WaveSpawner.CurrentBattleController == null)
                return;
            
            // Everything is switched back on first, so each mode only needs to hide what it
            // doesn't use, and modes not listed keep the full layout.
            modeProgress.transform.parent.gameObject.SetActive(true);
            modeCounterText.text = string.Empty;
            modeCounterBackground.enabled = true;
            modeTimer.gameObject.SetActive(true);

            switch(GG2WaveSpawner.ArenaMode) 
            {
                // Normal and PvP hide the counter icon, the timer and the progress bar; UpdateUI
                // has no case for them, so nothing is refreshed.
                case ArenaMode.Normal:
                case ArenaMode.PvP:
                    modeCounterBackground.enabled = false;
                    modeTimer.gameObject.SetActive(false);
                    modeProgress.transform.parent.gameObject.SetActive(false);
                    break;
                case ArenaMode.Killer:
                    modeCounterBackground.sprite = killerIcon;
                    break;
                case ArenaMode.Master:
                    modeCounterBackground.sprite = masterIcon;
                    break;
                case ArenaMode.Resistance:
                    modeCounterBackground.sprite = resistanceIcon;
                    modeProgress.transform.parent.gameObject.SetActive(false);
                    break;
                // Survivor hides the icon background and shows only progress; modeCounterText is
                // emptied above and never written for this mode.
                case ArenaMode.Survivor:
                    modeCounterBackground.sprite = survivalIcon;
                    modeCounterBackground.enabled = false;
                    break;
            }
            updater = UpdateUI;
        }

        private void UpdateUI()
        {
            switch(GG2WaveSpawner.ArenaMode) 
            {
                case ArenaMode.Killer:
                    // Progress is the elapsed share of the battle, so 30 s into a 120 s battle
                    // gives 0.25.
                    modeProgress.value = GG2WaveSpawner.CurrentBattleController.Timer / GG2WaveSpawner.CurrentBattleController.Duration;
                    modeCounterText.text = GG2WaveSpawner.CurrentBattleController.Score.ToString();
                    
                    break;
                case ArenaMode.Survivor:
                    modeProgress.value = GG2WaveSpawner.CurrentBattleController.Timer / GG2WaveSpawner.CurrentBattleController.Duration;
                    break;
                case ArenaMode.Master:
                    modeProgress.value = GG2WaveSpawner.CurrentBattleController.Timer / GG2WaveSpawner.CurrentBattleController.Duration;
                    // Shows Score over EnemiesScore, for example 3 / 5.
                    modeCounterText.text = GG2WaveSpawner.CurrentBattleController.Score + " / " + GG2WaveSpawner.CurrentBattleController.EnemiesScore;
                    break;
                case ArenaMode.Resistance:
                    // Resistance shows only the score, since Init hides its progress bar.
                    modeCounterText.text = GG2WaveSpawner.CurrentBattleController.Score.ToString();
                    break;
            }
        }
    }
    
}
