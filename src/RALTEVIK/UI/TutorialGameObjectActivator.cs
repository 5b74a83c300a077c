/*
 * Keeps the listed objects inactive every frame until the tutorial is complete, then activates
 * them once and stops checking.
 */
using System.Collections.Generic;
using PrilaVo.Framework.Systems.Tutorial;
using PeldaTia;
using UnityEngine;
using UnityEngine.UI;

namespace RALTEVIK.UI
{
    public class TutorialGameObjectActivator: MonoBehaviour
    {
        [SerializeField] private TutorialTypes tutorialType;
        /// <summary>
        /// Latches after the first completed check, so later tutorial state is ignored.
        /// </summary>
        private bool completed = false;

        [SerializeField] private List<GameObject> targetGameObjects = new List<GameObject>();
        
        private void Update()
        {
            if (completed)
            {
                return;
            }
            if (TutorialController.IsTutorialCompleted(tutorialType))
            {
                foreach (var target in targetGameObjects)
                {
                    target.SetActive(true);
                }

                completed = true;
            }
            else
            {
                foreach (var target in targetGameObjects)
                {
                    // If this component's own object is a target, deactivating it stops Update, so
                    // it would never be reactivated.
                    target.SetActive(false);
                }
            }
        }
    }
}
