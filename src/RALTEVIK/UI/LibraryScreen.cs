/*
 * Library screen whose only behavior is toggling its quest info panel on and off.
 */
using UnityEngine;

namespace RALTEVIK.UI
{
    public class LibraryScreen : ScreenSpecial
    {
        [SerializeField]
        private GameObject questInfoPanel;

        public void OpenCloseQuestInfoPanel()
        {
            questInfoPanel.SetActive(!questInfoPanel.activeSelf);
        }
    }
}
