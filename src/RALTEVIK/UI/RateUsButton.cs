/*
 * Wires the rate-us panel's buttons. Every close button marks the rate-us window as completed,
 * returns to the previous screen and saves. Every market button opens the stored store link.
 */
using PrilaVo.Framework.Systems;
using PeldaTia;
using PeldaTia.Core;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections.Generic;
namespace RALTEVIK.UI
{
    [RequireComponent(typeof(Button))]
    public class RateUsButton : MonoBehaviour
    {
		[SerializeField]
		private string appUrlAndroid;
		[SerializeField]
		private string appUrlIOS;

        [SerializeField]
        private List<Button> closePanels = new List<Button>();

        [SerializeField]
        private List<Button> openMarkets = new List<Button>();

        void Awake()
        {
            foreach (Button closePanel in closePanels)
            {
                closePanel.onClick.AddListener(ClosePanel);
            }
            foreach (Button openMarket in openMarkets)
            {
                openMarket.onClick.AddListener(OpenMarket);
            }
        }

        private void ClosePanel()
        {
            // The flag is set before leaving the screen and is persisted by the Save that follows.
            PlayerDataManager.RateUsWindowCompleted = true;
            GameManager.Instance.UIControl.ToPreviousScreen();
            PlayerDataManager.Save();
        }

        private void OpenMarket()
        {
            // Opens the link stored in appUrlAndroid.
            Application.OpenURL(appUrlAndroid);
        }

        void OnClick()
        {
        }
    }
}
