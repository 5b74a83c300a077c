/*
 * A revive button for the defeat screen that brings the player's character back after a rewarded
 * ad or for soft or hard currency, at the price set through Init. Each successful path runs the
 * same steps in order: it sets current health to maximum, starts the ragdoll-to-stand action,
 * calls the wave spawner's OnRevive, and then raises OnResurrect with this button so the owning
 * screen can record which kind of revive was used.
 */
using PrilaVo;
using PrilaVo.Framework.Systems;
using PrilaVo.Framework.Systems.Notifies;
using PeldaTia;
using TPC_Controller;
using UnityEngine;
using Object = UnityEngine.Object;

namespace RALTEVIK.UI
{
    public class ReviveBtn : MonoBehaviour
    {
        /// <summary>
        /// Chooses which branch of Revive runs; it is set in the inspector, so each button instance
        /// handles one payment kind.
        /// </summary>
        [SerializeField] private Types      _type;
        private int                         price;
        [SerializeField] private UnityEngine.UI.Text priceText;
        [SerializeField] private UnityEngine.UI.Button button;
        /// <summary>
        /// Raised only after a revive has actually happened, never on a failed payment or when no
        /// ad is ready.
        /// </summary>
        public event System.Action<ReviveBtn> OnResurrect;
        private void Awake()
        {
            button.onClick.AddListener(Revive);
        }

        /// <summary>
        /// Callback handed to the ad system; it repeats the revive steps of the paid branches
        /// without charging anything.
        /// </summary>
        private void OnCompleteAds()
        {
            var hum = AdapterRPGtoTPC.RPGGOTransformsManager.GetRPGGO(TPCStaticActionListner.TPCHuman.ObjTransform) as DZ_RPG_Engine.HumanCharacter;
            hum.CurrentHealth = hum.MaxHealth;
            TPCStaticActionListner.TPCHuman.Actions.Moving.RagdollToStand.StartAction();
            BattleGenerator.GG2WaveSpawner.OnRevive();
            OnResurrect?.Invoke(this);
        }

        private void Revive()
        {
            // Bails out when there is no player human or it lacks the ragdoll-to-stand action,
            // since every branch ends by starting that action.
            if (TPCStaticActionListner.TPCHuman == null || TPCStaticActionListner.TPCHuman.Actions.Moving.RagdollToStand == null)
                return;
            var hum = AdapterRPGtoTPC.RPGGOTransformsManager.GetRPGGO(TPCStaticActionListner.TPCHuman.ObjTransform) as DZ_RPG_Engine.HumanCharacter;

            switch (_type)
            {
                case Types.forAds:
                    // If no rewarded video is ready, the click does nothing and no event fires.
                    if (AdvertisingManager.Instance.IsReadyRewardedVideo(PrilaVo.AdvertisingManager.UnityPlacementIDs.rewardedVideo))
                    {
                        AdvertisingManager.Instance.ShowRewardedVideo(OnCompleteAds, PrilaVo.AdvertisingManager.UnityPlacementIDs.recoveryAfterDeath);
                        // OnResurrect fires from OnCompleteAds, once the ad is finished.
                    }
                    break;
                case Types.forGold:
                    int curAmount = PlayerDataManager.GetCurrency(Currency.Soft);
                    // The soft-currency price comes from Init (the fail screen's doubling cost).
                    int goldPrice = price;
                    // An exact balance is enough: a price of 50 with 50 soft currency pays and
                    // leaves 0.
                    if (curAmount >= goldPrice)
                    {
                        PlayerDataManager.RemoveCurrency(Currency.Soft, goldPrice);
                        hum.CurrentHealth = hum.MaxHealth;
                        TPCStaticActionListner.TPCHuman.Actions.Moving.RagdollToStand.StartAction();
                        BattleGenerator.GG2WaveSpawner.OnRevive();
                        OnResurrect?.Invoke(this);
                    }
                    else
                    {
                        // Reports only the shortfall: a price of 50 with 30 in hand triggers a
                        // notice for 20.
                        CurrencyNotifyActivator.Trigger(Currency.Soft, goldPrice - curAmount);
                    }
                    break;
                case Types.forHard:
                    int curAmountHard = PlayerDataManager.GetCurrency(Currency.Hard);
                    // Same check as the soft branch, but a shortfall opens the not-enough-currency
                    // panel for the missing amount instead of a notice.
                    if (curAmountHard >= price)
                    {
                        PlayerDataManager.RemoveCurrency(Currency.Hard, price);
                        hum.CurrentHealth = hum.MaxHealth;
                        TPCStaticActionListner.TPCHuman.Actions.Moving.RagdollToStand.StartAction();
                        BattleGenerator.GG2WaveSpawner.OnRevive();
                        OnResurrect?.Invoke(this);
                    }
                    else
                    {
                        PeldaTia.Features.UI.UIController.ShowNotEnoughCurrencyPanel(Currency.Hard, price - curAmountHard);
                    }
                    break;
            }
        }

        /// <summary>
        /// Stores the price used by both currency branches and shows it if a label is wired; call
        /// it before the first click, because until then the price is 0.
        /// </summary>
        public void Init(int price)
        {
            this.price = price;
            if(priceText != null)
                priceText.text = price.ToString();
        }

        public enum Types
        {
            forGold,
            forAds,
            forHard
        }
    }
}
