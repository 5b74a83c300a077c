/*
 * Copies font, style, size and colour from a UIDataText asset onto the attached Text, and
 * upper-cases the current string when the asset asks for it. The work runs from SetupParams
 * through the base class, or from the context menu.
 */
using UnityEngine;
using UnityEngine.UI;

namespace PeldaTia.Features.UI
{
    [RequireComponent(typeof(Text))]
    public class UISkinText : UISkin
    {
        #region Veriables

        private Text text;

        #endregion

        #region Properties

        public override string Tooltip
        {
            get { return "..."; }
        }

        #endregion

        #region MonoBehavioiurs

        protected override void GetReferences()
        {
            if (!text)
            {
                text = GetComponent<Text>();
            }
        }

        #endregion

        #region Methods

        [ContextMenu("OnSkinUi")]
        public override void OnSkinUI()
        {
            base.OnSkinUI();

            if (text && data)
            {
                text.font = (data as UIDataText).Font;

                text.fontStyle = (data as UIDataText).FontStyle;

                text.fontSize = (data as UIDataText).Size;

                // Color32 from the asset is cast to Color for Text.
                text.color = (Color) (data as UIDataText).Color;

                // Upper-casing changes only the text present now, so text set later is not
                // affected; running this again changes nothing.
                switch ((data as UIDataText).UpperCase)
                {
                    case BooleanStates.True:
                        text.text = text.text.ToUpper();
                        break;

                    case BooleanStates.False:
                        // Do nothing
                        break;

                    // Any other BooleanStates value is treated like False.
                    default:
                        break;
                }
            }
        }

        #endregion
    }
}
