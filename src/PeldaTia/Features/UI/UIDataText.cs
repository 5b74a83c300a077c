/*
 * Asset describing a text style: size, colour, font, font style and an upper-case flag. UISkinText
 * reads these values through the properties and copies them onto a Text component. A context-menu
 * command builds a descriptive name string from the colour, font, size and target.
 */
using System;
using UnityEngine;

namespace PeldaTia.Features.UI
{
    [Serializable]
    [CreateAssetMenu(fileName = "NewUIDataText", menuName = "PeldaTia / UI / Data / Create new UIDataText",
        order = 3)]
    public class UIDataText : UIData
    {
        #region Properties

        public int Size
        {
            get { return size; }
        }

        public Color32 Color
        {
            get { return color; }
        }

        public Font Font
        {
            get { return font; }
        }

        public FontStyle FontStyle
        {
            get { return fontStyle; }
        }

        public BooleanStates UpperCase
        {
            get { return upperCase; }
        }

        #endregion

        #region Veriables

        /// <summary>
        /// Used as the font size; the default of 0 stays until the asset sets it.
        /// </summary>
        [SerializeField] private int size = 0;

        [SerializeField] private Color32 color = default;

        [Space(10)]
        [SerializeField] private Font font = default;

        [SerializeField] private FontStyle fontStyle = default;

        [SerializeField] private BooleanStates upperCase = default;

        /// <summary>
        /// Used only as the last part of the name that RenameFile builds.
        /// </summary>
        [SerializeField] private string target = "UIText";

        #endregion

        #region Methods

        /// <summary>
        /// Each colour check runs on its own. The five reference colours all differ, so at most one
        /// name matches, and an unmatched colour leaves colorName empty.
        /// </summary>
        [ContextMenu("Set name via properties")]
        private void RenameFile()
        {
            var colorName = string.Empty;

            var black = new Color32(0, 0, 0, 255);
            var white = new Color32(255, 255, 255, 255);
            var orange = new Color32(255, 165, 0, 255);
            var grey = new Color32(125, 125, 125, 255);
            var red = new Color32(122, 35, 31, 255);

            if (color.Equals(black))
            {
                colorName = "Black";
            }

            if (color.Equals(white))
            {
                colorName = "White";
            }

            if (color.Equals(orange))
            {
                colorName = "Orange";
            }

            if (color.Equals(grey))
            {
                colorName = "Grey";
            }

            if (color.Equals(red))
            {
                colorName = "Red";
            }

            // Example: white, size 24 and target UIText give White_, then the font's string form,
            // then _24@UIText.
            var newName = $"{colorName}_{font}_{size}@{target}";
        }

        #endregion
    }
}
