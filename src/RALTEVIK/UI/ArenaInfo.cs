/*
 * Refreshes the arena info panel whenever its UIScreen starts, but only once an arena has been
 * chosen into StaticBattleGenerator.CurrentArena.
 */
using UnityEngine;
using PeldaTia.Features.UI;
using BattleGenerator;

namespace RALTEVIK.UI
{
    public class ArenaInfo : MonoBehaviour
    {
        [SerializeField]
        ArenaInfoPanel arenaInfoPanel;

        UIScreen screen;

        private void Start()
        {
            screen = GetComponent<UIScreen>();
            if (screen == null)
                return;
            screen.OnScreenStarts.AddListener(OnScreenStart);
            // Also called once directly, since the screen may already be running when Start
            // subscribes.
            OnScreenStart();
        }

        private void OnDestroy()
        {
            if (screen == null)
                return;
            screen.OnScreenStarts.RemoveListener(OnScreenStart);
        }

        private void OnScreenStart()
        {
            if (StaticBattleGenerator.CurrentArena == null)
                return;
            arenaInfoPanel.Init();
        }
    }
}
