/*
 * Applies an alpha, an interactable flag and a raycast-blocking flag to the sibling CanvasGroup.
 * GetReferences caches the component, SetupParams pushes the serialized values, and
 * SetupCanvasGroup lets other code reapply any state later.
 */
using UnityEngine;
using UnityEngine.UI;
using PeldaTia.Framework.Data.Variables;

namespace PeldaTia.Features.UI.Utility
{
    [AddComponentMenu("PeldaTia / UI / Utility / CanvasGroup initializer")]
    [DisallowMultipleComponent]
    [RequireComponent(typeof(CanvasGroup))]
    public class CanvasGroupInitializer : MonoBlueprint
    {
        #region Private fields
        private CanvasGroup canvasGroup;
        #endregion Private fields

        #region Serialize fields
        [SerializeField]
        private float alpha;

        [SerializeField]
        private bool interactable;

        [SerializeField]
        private bool blockRaycast;
        #endregion Serialize fields

        #region Protected functions
        protected override void GetReferences()
        {
            // Skips the lookup when the reference is already set, so repeated calls cost nothing.
            if (!canvasGroup)
            {
                canvasGroup = GetComponent<CanvasGroup>();
            }
        }

        protected override void SetupParams()
        {
            SetupCanvasGroup(alpha, interactable, blockRaycast);
        }
        #endregion Protected functions

        #region Public functions
        /// <summary>
        /// Needs canvasGroup to have been cached by GetReferences first, since the field is
        /// assigned nowhere else.
        /// </summary>
        public void SetupCanvasGroup(float alpha, bool interactable, bool blockRaycast)
        {
            canvasGroup.alpha = alpha;
            canvasGroup.interactable = interactable;
            canvasGroup.blocksRaycasts = blockRaycast;
        }
        #endregion Public functions
    }
}
