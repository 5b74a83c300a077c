/*
 * Shows the privacy policy screen and stores acceptance in PlayerPrefs. Button visibility reflects
 * the stored state: accept only when not yet accepted, discard and close only after acceptance.
 * Every change persists immediately and refreshes the buttons.
 */
using PeldaTia;
using PeldaTia.Core;
using UnityEngine;
using UnityEngine.UI;

namespace RALTEVIK.UI
{
    public class PrivacyPolicyScreen : MonoBehaviour
    {
        [SerializeField]
        private Button acceptButton;
        [SerializeField]
        private Button discardButton;
        [SerializeField]
        private Button closeButton;

        public static bool Accepted
        {
            // A missing key reads as 0, meaning not accepted.
            get { return PlayerPrefs.GetInt("PrivacyPolicy", 0) == 1; }
            set
            {
                PlayerPrefs.SetInt("PrivacyPolicy", value ? 1 : 0);
                // Saved at once so the choice survives an abrupt exit.
                PlayerPrefs.Save();
            }
        }

        private void Awake()
        {
            acceptButton.onClick.AddListener(AcceptButton_OnClick);
            discardButton.onClick.AddListener(DiscardButton_OnClick);
            if (closeButton)
            {
                closeButton.onClick.AddListener(CloseButton_OnClick);
            }
        }

        private void OnEnable()
        {
            Init();
        }

        private void Init()
        {
            acceptButton.gameObject.SetActive(Accepted == false);
            discardButton.gameObject.SetActive(Accepted);
            if (closeButton)
            {
                closeButton.gameObject.SetActive(Accepted);
            }
        }
        private void AcceptButton_OnClick()
        {
            // Accepting again when already accepted returns to the previous screen; a first
            // acceptance stays here and swaps the buttons.
            if (Accepted)
            {
                if (GameManager.Instance.UIControl != null)
                {
                    GameManager.Instance.UIControl.ToPreviousScreen();
                }
            }
            Accepted = true;
            Init();
        }

        private void DiscardButton_OnClick()
        {
            Accepted = false;
            Init();
        }

        private void CloseButton_OnClick()
        {
            GameManager.Instance.UIControl.ToPreviousScreen();
        }
    }
}
