/*
 * Toggles the screen's chest reward panel. Each time the panel becomes visible, every active
 * ChestsElement under the screen is re-initialised.
 */
using UnityEngine;

namespace RALTEVIK.UI.Bank
{
    public class BankScreen : ScreenSpecial
    {
        [Space(10)]
        [SerializeField]
        private GameObject chestRewardPanel;

        public void OpenCloseChestRewardPanel()
        {
            chestRewardPanel.SetActive(!chestRewardPanel.activeSelf);
            if (chestRewardPanel.activeSelf)
            {
                var elements = GetComponentsInChildren<ChestsElement>();
                foreach (var element in elements)
                {
                    element.Init();
                }
            }
        }

    }
}
