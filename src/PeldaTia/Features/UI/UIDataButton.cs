/*
 * Button skin asset, made from the editor's Create menu, that holds one sprite set for the
 * button's states plus a colour and an icon for each of the four button roles. Values are set in
 * the inspector and exposed only through getters, so code reading the shared asset cannot change
 * it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace PeldaTia.Features.UI
{
    [Serializable]
    [CreateAssetMenu(fileName = "NewUIDataButton", menuName = "PeldaTia / UI / Data / Create new UIDataButton",
        order = 2)]
    public class UIDataButton : UIData
    {
        #region Properties

        /// <summary>
        /// Sprites the button swaps to for its highlighted, pressed and disabled states; left at
        /// its default, no sprite is set for any state.
        /// </summary>
        public SpriteState ButtonSpriteState
        {
            get { return buttonSpriteState; }
        }

        public Sprite ButtonSprite
        {
            get { return buttonSprite; }
        }

        public Color DefaultColor
        {
            get { return defaultColor; }
        }

        public Color ConfirmColor
        {
            get { return confirmColor; }
        }

        public Color DeclineColor
        {
            get { return declineColor; }
        }

        public Color WarningColor
        {
            get { return warningColor; }
        }

        public Sprite DefaultIcon
        {
            get { return defaultIcon; }
        }

        public Sprite ConfirmIcon
        {
            get { return confirmIcon; }
        }

        public Sprite DeclineIcon
        {
            get { return declineIcon; }
        }

        public Sprite WarningIcon
        {
            get { return warningIcon; }
        }

        #endregion

        #region Veriables

        [SerializeField] private SpriteState buttonSpriteState = default;

        [SerializeField] private Sprite buttonSprite = default;

        /// <summary>
        /// Space puts a 10-pixel gap above this group in the inspector; all four role colours start
        /// white until set there.
        /// </summary>
        [Space(10)]
        [SerializeField] private Color defaultColor = Color.white;

        [SerializeField] private Color confirmColor = Color.white;

        [SerializeField] private Color declineColor = Color.white;

        [SerializeField] private Color warningColor = Color.white;

        /// <summary>
        /// Role icons stay null until assigned, so a role can have no icon.
        /// </summary>
        [Space(10)]
        [SerializeField] private Sprite defaultIcon = default;

        [SerializeField] private Sprite confirmIcon = default;

        [SerializeField] private Sprite declineIcon = default;

        [SerializeField] private Sprite warningIcon = default;

        #endregion
    }
}
