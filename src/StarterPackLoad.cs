/*
 * Decides when to show the starter pack offer and fills its two tiers. ShowPanel counts triggers
 * and opens only when a threshold is reached; otherwise it closes at once and runs the exit
 * callback. Once open, Init runs again after each completed purchase, and ClosePanel unsubscribes,
 * runs the callback once and hides the object.
 */
using System;
using UnityEngine;
using PrilaVo.Framework.Systems;
using PrilaVo.Framework.Systems.IAP;
using PeldaTia;
using RALTEVIK.UI.Bank;

public class StarterPackLoad : MonoBehaviour
{
    [SerializeField] private IAPElement StarterPackTier1;

    [SerializeField] private IAPElement StarterPackTier2;

    private const int CountPveLose = 2;

    private const int CountPvpPveWin = 5;

    private const int CountLoginGame = 4;

    /// <summary>
    /// The loss and win counters live only in this instance; the login count is stored in
    /// PlayerPrefs, so it carries over between sessions.
    /// </summary>
    private int currentCountPveLose;

    private int currentCountPvpPveWin;

    private const string KeyCountLoginGame = "CountLoginGame";

    private int CurrentCountLoginGame
    {
        get
        {
            return PlayerPrefs.GetInt(KeyCountLoginGame, 0);
        }
        set
        {
            PlayerPrefs.SetInt(KeyCountLoginGame, value);
        }
    }

    private Action callBack;

    private bool isActive;

    /// <summary>
    /// Hides the object on first activation unless ShowPanel has already opened it.
    /// </summary>
    private void Awake()
    {
        if (!isActive)
        {
            gameObject.SetActive(false);
        }
    }

    public void ShowPanel(Action exitCallBack, StarterPackTrigger starterPackTrigger)
    {
        // A second call while the panel is open is ignored, and its callback is dropped.
        if (isActive)
        {
            return;
        }
        isActive = true;
        callBack = exitCallBack;
        switch (starterPackTrigger)
        {
            case StarterPackTrigger.LosePvp:
                break;
            case StarterPackTrigger.LosePve:              
                // Counts up to the threshold: the first PvE loss gives 1, which is below 2, so the
                // panel closes; the second gives 2, resets the count to 0 and shows the panel.
                currentCountPveLose++;
                if (currentCountPveLose < CountPveLose)
                {
                    ClosePanel();
                    return;
                }
                currentCountPveLose = 0;
                break;
            case StarterPackTrigger.WinPvpPve:
                currentCountPvpPveWin++;
                if (currentCountPvpPveWin < CountPvpPveWin)
                {
                    ClosePanel();
                    return;
                }
                currentCountPvpPveWin = 0;
                break;

            case StarterPackTrigger.LoginGame:
                CurrentCountLoginGame++;
                if (CurrentCountLoginGame < CountLoginGame)
                {
                    ClosePanel();
                    return;
                }
                CurrentCountLoginGame = 0;
                break;

            case StarterPackTrigger.None:
                
                ClosePanel();
                return;

            default:
                throw new ArgumentOutOfRangeException("starterPackTrigger", starterPackTrigger, null);
        }
        // Init may close the panel when a tier is missing, which clears isActive; this check then
        // skips the subscription and the activation.
        Init();
        if (!isActive) return;
        IAPListenerAdapter.OnCompletePurchase += Init;

        gameObject.SetActive(true);
    }
    void Init()
    {
        // Both tiers must exist; otherwise the offer is closed.
        if (PlayerDataManager.GetStarterPackInSpecial(1) == null || PlayerDataManager.GetStarterPackInSpecial(2) == null) { ClosePanel(); return; }
        StarterPackTier1.InitStarterPack(PlayerDataManager.GetStarterPackInSpecial(1));
        StarterPackTier2.InitStarterPack(PlayerDataManager.GetStarterPackInSpecial(2));
    }
    public void ClosePanel()
    {
        IAPListenerAdapter.OnCompletePurchase -= Init;
        isActive = false;
        if (callBack!=null)
        callBack();
        callBack = null;
        gameObject.SetActive(false);
    }
}
