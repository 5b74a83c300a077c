/*
 * Keeps a world-space UI element turned toward the main camera every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using PeldaTia.Framework.Data.Variables;

namespace PeldaTia.Features.UI.Utility
{
	[AddComponentMenu("PeldaTia / UI / Utility / UI element looks at cam")]
	[DisallowMultipleComponent]
	public class UIElementLooksAtCamera : MonoBehaviour
    {
		#region Private functions
		private void Awake()
        {
            // Mirrors the element on X because LookAt points its forward axis at the camera, which
            // would otherwise show the content reversed.
            transform.localScale = new Vector3(-1, 1, 1);
        }

        // Update is called once per frame
        private void Update()
        {
            transform.LookAt(Camera.main.transform);
        }
        #endregion Private functions
    }
}
