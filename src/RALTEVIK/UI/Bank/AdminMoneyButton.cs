/*
 * Grants fixed amounts of soft, hard and iron currency when AddMoney is called, but only while
 * useInProduction is left at False.
 */
using PrilaVo.Framework.Systems;
using PeldaTia;
using UnityEngine;
using PlayFab;

namespace RALTEVIK.UI.Bank
{
    [DisallowMultipleComponent]
    public class AdminMoneyButton : MonoBehaviour
    {
        [SerializeField]
        private BooleanStates useInProduction = BooleanStates.False;

        [Space(10)]
        [SerializeField]
        private int goldAmount = 5000;
        [SerializeField]
        private int realAmount = 250;
        [SerializeField]
        private int ironAmount = 250;

        public void AddMoney()
        {
            // Any value other than False turns AddMoney into a no-op. The grant is not saved here.
            if (useInProduction == BooleanStates.False)
            {
                PlayerDataManager.AddCurrency(Currency.Soft, goldAmount);
                PlayerDataManager.AddCurrency(Currency.Hard, realAmount);
                PlayerDataManager.AddCurrency(Currency.Iron, ironAmount);
            }
        }
    }
}
