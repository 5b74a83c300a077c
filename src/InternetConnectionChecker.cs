/*
 * Checks the connection every frame from one persistent instance. When the device has no network,
 * the game pauses: the error screen is shown with localized text and Time.timeScale is set to 0.
 * Outside the "Boot" scene it also pauses when CloudSaver reports no PlayFab connection or the
 * PlayFab client is not logged in. Once every check passes, time is restored and the error screen
 * is hidden.
 */
using RALTEVIK.UI;
using PrilaVo.Framework.Systems;
using PeldaTia.Core;
using PlayFab;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
 

/// <summary>
/// Этот скрипт, должен проверять интернет соединения.Если интернета нет, то на экран должно появлятся окно, с просьбой
/// включить интернет, и игроку не должно быть дано возможности войти/продолжить в игре.
/// </summary>
public class InternetConnectionChecker : MonoBehaviour
{
    private static InternetConnectionChecker instance;
    /// <summary>
    /// Tracks whether the last frame passed all checks, so time is restored only on the change from
    /// failing to passing.
    /// </summary>
    private bool connected = false;
    [SerializeField] private GameObject errorScreen;
    [SerializeField] private Text statusText;
    [SerializeField] private Text errorMessageText;

    private void Awake()
    {
        // The first instance survives scene loads, and any later copy destroys itself, so only one
        // checker runs.
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            Destroy(this.gameObject);
        }
    }


    void Update()
    {
        
        // Network reachability is checked first and in every scene, including "Boot".
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            errorScreen.SetActive(true);
            statusText.text = LocalizationUtility.GetText("DisabledInternet@UIText");
            errorMessageText.text = LocalizationUtility.GetText("CheckInternetConnection@UIText");
            Time.timeScale = 0f;
            connected = false;
            return;
        }
        else if (SceneManager.GetActiveScene().name != "Boot")
        {
            if (!CloudSaver.Instance.IsConnectedToPlayfab)
            {
                errorScreen.SetActive(true);
                statusText.text = LocalizationUtility.GetText("TryConnecting@UIText");
                errorMessageText.text = LocalizationUtility.GetText("PleaseWait@UIText");
                Time.timeScale = 0f;
                connected = false;
                return;
            }
            else if (!PlayFabClientAPI.IsClientLoggedIn())
            {
                errorScreen.SetActive(true);
                statusText.text = LocalizationUtility.GetText("TryConnecting@UIText");
                errorMessageText.text = LocalizationUtility.GetText("PleaseWait@UIText");
                Time.timeScale = 0f;
                connected = false;
                return;
            }
        }


        // Because the reset happens only on this transition, other code can change timeScale while
        // connected without it being forced back to 1 every frame.
        if (!connected)
        {
            Time.timeScale = 1f;
            connected = true;
        }

 
        errorScreen.gameObject.SetActive(false);
    }
}
