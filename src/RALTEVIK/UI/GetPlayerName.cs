/*
 * Copies CloudSaver.DisplayName into the attached Text every frame, once Start has found the
 * component.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

namespace RALTEVIK.UI
{
    public class GetPlayerName : MonoBehaviour
    {
        #region prop

        int currentValue = 0;
        Text currentText = null;
        #endregion

        #region setup

        void Start()
        {
            if (currentText == null)
            {
                currentText = GetComponent<Text>();
            }
        }
        #endregion

        void Update()
        {
            // Polling each frame shows a changed name without any event.
            if (currentText!=null)
                currentText.text = CloudSaver.DisplayName;
        }

    }
}
