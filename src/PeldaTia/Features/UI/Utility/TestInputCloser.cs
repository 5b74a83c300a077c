/*
 * Deactivates its GameObject on the first frame the configured key is pressed.
 */
using UnityEngine;
using UnityEngine.UI;
using PeldaTia.Framework.Data.Variables;

namespace PeldaTia.Features.UI.Utility
{
    public class TestInputCloser : MonoBehaviour
    {
        #region Serialize fields
        [SerializeField]
        private KeyCode closeButton;
        #endregion Serialize fields

        #region Private functions
        private void Update()
        {
            if (Input.GetKeyDown(closeButton))
            {
                // Once the object is inactive, Update no longer runs, so the key cannot reopen it.
                gameObject.SetActive(false);
            }
        }
		#endregion Private functions
	}
}
