/*
 * Base component that holds a UIData asset and applies it in SetupParams by calling the virtual
 * OnSkinUI. OnSkinUI does nothing here; subclasses override it to copy data onto their components,
 * and the context menu lets it run from the editor.
 */
using UnityEngine;

namespace PeldaTia.Features.UI
{
    [DisallowMultipleComponent]
    public class UISkin : MonoBlueprint
    {
        #region Veriables

        [SerializeField]
        [Tooltip("All skin' datas are kept in Assets/Resources/UI folder")]
        protected UIData data;

        #endregion

        #region Properties

        public virtual string Tooltip
        {
            get { return "Tips about the skin..."; }
        }

        public UIData Data
        {
            get { return data; }
        }

        #endregion

        #region MonoBehavoiurs

        protected override void SetupParams()
        {
            OnSkinUI();
        }

        #endregion

        #region Methods

        [ContextMenu("Execute OnSkinUI()")]
        public virtual void OnSkinUI()
        {
            // Do nothing
        }

        #endregion
    }
}
