/*
 * Writes the player's current level into the attached Text every frame, optionally after the
 * localized "Level@UIText" text and a space.
 */
using I2.Loc;
using PrilaVo.Framework.Systems;
using UnityEngine;
using UnityEngine.UI;

namespace RALTEVIK.UI
{
    public class GetLevelPlayer : MonoBehaviour
    {
        #region prop

        [SerializeField] bool useLocalization;
        Text currentText = null;
        #endregion

        #region setup

        void Start()
        {
            // currentText is only set here, and the null check in Update keeps it silent when the
            // object has no Text.
            if (currentText == null)
            {
                currentText = GetComponent<Text>();
            }
        }

        #endregion

        void Update()
        {
            if (currentText!=null)
                currentText.text = useLocalization
                    ? LocalizationManager.GetTranslation("Level@UIText") + " " +
                      PlayerDataManager.GetPlayerAvatar().GetCurrentLevel()
                    : PlayerDataManager.GetPlayerAvatar().GetCurrentLevel().ToString();
        }

    }
}
