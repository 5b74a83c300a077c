/*
 * Each frame, shows statPoints only while the first player avatar holds more than zero Stats
 * currency. Each time the panel is enabled, it reloads the totem list.
 */
using PrilaVo.Framework.Systems;
using PeldaTia;
using UnityEngine;

namespace RALTEVIK.UI.Profile
{
    public class HeroPanel : MonoBehaviour
    {
        [SerializeField]
        private GameObject statPoints;

        [SerializeField]
        private Bank.TotemList totemList;

        private void OnEnable()
        {
            this.UpdateTotems();
        }
        
        private void Update()
        {
            this.UpdateStats();
        }
        
        public void UpdateStats()
        {
            statPoints.SetActive(PlayerDataManager.GetPlayerAvatar(0).Avatar.Wallet.GetCurrencyAmount(Currency.Stats) > 0);
        }
        
        public void UpdateTotems()
        {
            totemList.Load();
        }
    }
}
