/*
 * Toggles its own GameObject on or off each time OpenClose is called, using the object's own
 * active flag rather than its parents'.
 */
using UnityEngine;
using UnityEngine.UI;
using PeldaTia.Framework.Data.Variables;

namespace PeldaTia.Features.UI.Utility
{
    [DisallowMultipleComponent]
    public class PanelOpenCloseController : MonoBehaviour
    {
        #region Public functions
        public void OpenClose()
        {
            gameObject.SetActive(!gameObject.activeSelf);
        }
        #endregion Public functions
    }
}
