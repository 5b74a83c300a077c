/*
 * Skins a button from a UIDataButton asset: it sets sprite-swap states and a sliced background
 * sprite. When an Icon child is used, it also sets the background colour and icon sprite for the
 * chosen button type. References are taken in GetReferences and then used in OnSkinUI.
 */
using UnityEngine;
using UnityEngine.UI;

namespace PeldaTia.Features.UI
{
    [RequireComponent(typeof(Button), typeof(Image))]
    public class UISkinButton : UISkin
    {
        #region Veriables

        /// <summary>
        /// Chooses which colour and icon pair is applied when an icon is used.
        /// </summary>
        [SerializeField] private ButtonType type;

        [Space(4)] private Button button;
        private Image image;
        private Image icon;

        [SerializeField] private BooleanStates useIcon = BooleanStates.False;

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
            if (!button)
            {
                button = GetComponent<Button>();
            }


            if (!image)
            {
                image = GetComponent<Image>();
            }


            // The "Icon" child is looked up only when useIcon is True. Otherwise icon stays null
            // and the colour and icon switch below is skipped.
            if (useIcon == BooleanStates.True)
            {
                // Needs a direct child named Icon that has an Image.
                icon = transform.Find("Icon").GetComponent<Image>();
            }
        }

        #endregion

        #region Methods

        public override void OnSkinUI()
        {
            base.OnSkinUI();

            // data is cast with as, so it is expected to be a UIDataButton.
            if (button && data)
            {
                button.spriteState = (data as UIDataButton).ButtonSpriteState;
                // Sprite swap uses the spriteState set above, with the button's own Image as its
                // target.
                button.transition = Selectable.Transition.SpriteSwap;
                button.targetGraphic = image;
            }


            if (image && data)
            {
                image.sprite = (data as UIDataButton)?.ButtonSprite;
                // Sliced draws the sprite as a nine-slice so it can stretch.
                image.type = Image.Type.Sliced;
            }

            if (icon && data)
            {
                // A type that matches none of these cases leaves the colour and icon unchanged.
                switch (type)
                {
                    case ButtonType.Default:
                        image.color = (data as UIDataButton).DefaultColor;
                        icon.sprite = (data as UIDataButton).DefaultIcon;
                        break;

                    case ButtonType.Confirm:
                        image.color = (data as UIDataButton).ConfirmColor;
                        icon.sprite = (data as UIDataButton).ConfirmIcon;
                        break;

                    case ButtonType.Decline:
                        image.color = (data as UIDataButton).DeclineColor;
                        icon.sprite = (data as UIDataButton).DeclineIcon;
                        break;

                    case ButtonType.Warning:
                        image.color = (data as UIDataButton).WarningColor;
                        icon.sprite = (data as UIDataButton).WarningIcon;
                        break;
                }
            }
        }

        #endregion
    }
}
