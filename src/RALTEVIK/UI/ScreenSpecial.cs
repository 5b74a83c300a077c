/*
 * Switches between panels like tabs. OpenPanel hides the current selectedPanel and shows the given
 * one. Each frame, Update gives every button its disabled sprite and then gives the highlighted
 * sprite to the button at the same list index as selectedPanel in panels. The panels and buttons
 * lists are paired by index.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
namespace RALTEVIK.UI
{
    [DisallowMultipleComponent]
    public class ScreenSpecial : MonoBehaviour
    {
        [SerializeField] protected GameObject selectedPanel;
        private GameObject savedLastOpenedPanel;
        [SerializeField, Space(10)] protected List<GameObject> panels = new List<GameObject>();
        [SerializeField] protected List<Button> buttons = new List<Button>();

        protected virtual void Update()
        {
            UpdateUI();
        }

        private void UpdateUI()
        {
            foreach (var t in buttons)
                t.GetComponent<Image>().sprite = t.spriteState.disabledSprite;
            // When the selected panel is not in panels, or its index has no matching button, no
            // button is highlighted.
            var index = panels.IndexOf(selectedPanel);
            if (index >= 0 && index < buttons.Count)
                buttons[index].GetComponent<Image>().sprite = buttons[index].spriteState.highlightedSprite;
        }

        public void OpenPanel(GameObject panel)
        {
            if (selectedPanel != null)
                selectedPanel.SetActive(false);
            selectedPanel = panel;
            selectedPanel.SetActive(true);
        }

        public void SaveLastOpenedPanel()
        {
            savedLastOpenedPanel = selectedPanel;
        }

        public void OpenSavedPanel()
        {
        }
    }
}
