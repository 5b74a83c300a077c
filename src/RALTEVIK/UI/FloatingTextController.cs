/*
 * Shows short-lived text labels over world objects. The singleton finds the UI root canvas by
 * name, and each Populate call spawns the prefab there, styles its Text and destroys it three
 * seconds later.
 */
using UnityEngine;
using UnityEngine.UI;
using PeldaTia;

namespace RALTEVIK.UI
{
    [DisallowMultipleComponent]
    public class FloatingTextController : SingletonBlueprint<FloatingTextController>
    {
        #region Serialize fields
        [SerializeField]
        private GameObject prefab;
        #endregion Serialize fields

        #region Private fields
        private GameObject canvas;
        #endregion Private fields

        #region Protected functions
        protected override void GetReferences()
        {
            // The canvas must be a GameObject named "[UIRoot]"; if none exists, Find returns null.
            canvas = GameObject.Find("[UIRoot]");
        }
        #endregion Protected functions

        #region Public functions
        public void Populate(Transform parent, string label, Color color, int size)
        {
            GameObject instance = Instantiate(prefab, parent.position, parent.rotation);
            // The label keeps the prefab's scale under the canvas and is then moved onto the
            // object's world position.
            instance.transform.SetParent(canvas.transform, false);
            instance.transform.position = parent.position;

            Text text = instance.GetComponent<Text>();

            // Prefabs without a Text component are still placed and destroyed, just not styled.
            if (text)
            {
                text.color = color;
                text.fontSize = size;
                text.text = label;
            }

            Destroy(instance, 3f);
        }
        #endregion Public functions
	}
}
