/*
 * Once per second, starting one second after Start, checks whether the province screen is showing.
 * When it is, points the main-menu camera at the arena of the active quest whose profile id equals
 * questID, then stops polling.
 */
using PrilaVo.Framework.Systems.QuestSystem;
using PeldaTia;
using PeldaTia.Core;
using PeldaTia.Features.UI;
using UnityEngine;

namespace PrilaVo.Framework.Systems.Tutorial
{
    public class QuestLookOnArena : MonoBehaviour
    {
        [SerializeField]
        private int questID = 244;
        

        private void Start()
        {
            InvokeRepeating("TryLook", 1f, 1f);
        }

        private void TryLook()
        {
            if (SingletonBlueprint<GameManager>.Instance.UIControl.CurrentScreen.ScreenType !=
                UIController.ScreenTypes.province)
            {
                return;
            }


            foreach (var quest in PlayerDataManager.ActiveQuests)
            {
                if (quest.QuestProfile.Id == questID)
                {
                    MainMenuCameraController.LookOnQuestArena(quest.QuestProfile);
                }
            }

            // Reached only on the province screen, so polling ends after one pass there whether or
            // not any quest matched.
            CancelInvoke("TryLook");
        }

        // Update is called once per frame
        void Update()
        {

        }

    }

}
