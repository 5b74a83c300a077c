/*
 * ScriptableObject asset, created from the Create menu, that holds a main and an extra background
 * sprite with a colour for each. The properties give read-only access to the serialized fields, so
 * the values can be changed only in the asset itself.
 */
using System;
using UnityEngine;

namespace PeldaTia.Features.UI
{
    [Serializable]
    [CreateAssetMenu(fileName = "NewUIDataScreen", menuName = "PeldaTia / UI / Data / Create new UIDataScreen",
        order = 1)]
    public class UIDataScreen : UIData
    {
        #region Properties

        public Sprite MainBackground
        {
            get { return mainBackground; }
        }


        public Color MainBackgroundColor
        {
            get { return mainBackgroundColor; }
        }


        public Sprite ExtraBackground
        {
            get { return extraBackground; }
        }


        public Color ExtraBackgroundColor
        {
            get { return extraBackgroundColor; }
        }

        #endregion

        #region Preferences

        [Header("Attributes:")]
        [SerializeField] private Sprite mainBackground;

        [SerializeField] private Color mainBackgroundColor;

        [SerializeField] private Sprite extraBackground;

        [SerializeField] private Color extraBackgroundColor;

        #endregion
    }
}
