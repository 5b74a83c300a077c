/*
 * On Start, moves the UI to the province screen unless a dialog is showing. It then moves to the
 * leaderboard if GG2WaveSpawner.ArenaMode is PvP.
 */
using BattleGenerator;
using PeldaTia;
using PeldaTia.Core;
using PeldaTia.Features.UI;
using UnityEngine;

namespace raltevik.ui
{
    public class MainMenuScreenOnStart : MonoBehaviour
    {
        void Start()
        {
            SwitchScreen();
        }

        private void SwitchScreen()
        {
            if (GameManager.Instance.UIControl.CurrentScreen.ScreenType != UIController.ScreenTypes.dialog)
                GameManager.Instance.UIControl.SwitchScreen(UIController.ScreenTypes.province);

            // This check runs even when a dialog kept the screen unchanged.
            if (GG2WaveSpawner.ArenaMode == ArenaMode.PvP)
                GameManager.Instance.UIControl.SwitchScreen(UIController.ScreenTypes.leaderBoard);
        }
    }
}
