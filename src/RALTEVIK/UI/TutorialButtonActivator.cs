/*
 * Keeps the listed buttons disabled every frame until the tutorial is complete, then enables them
 * once and stops checking.
 */
using System.Collections.Generic;
using PrilaVo.Framework.Systems.Tutorial;
using PeldaTia;
using UnityEngine;
using UnityEngine.UI;

namespace RALTEVIK.UI
{
    public class TutorialButtonActivator: MonoBehaviour
    {
        [SerializeField] private TutorialTypes tutorialType;
        /// <summary>
        /// Latches after the first completed check, so later tutorial state is ignored.
        /// </summary>
        private bool completed = false;

        [SerializeField] private List<Button> targetButtons = new List<Button>();
        
        private void Update()
        {
            if (completed)
            {
                return;
            }
            if (TutorialController.IsTutorialCompleted(tutorialType))
            {
                foreach (var button in targetButtons)
                {
                    // Only the Button component is toggled, so the button stays visible but does
                    // not respond while disabled.
                    button.enabled = true;
                }

                completed = true;
            }
            else
            {
                foreach (var button in targetButtons)
                {
                    button.enabled = false;
                }
            }
        }
    }
}
