using PeldaTia;
using PeldaTia.Features.UI;

namespace PrilaVo.Framework.Systems.Notifies
{
    /// <summary>
    /// Tells the player a price can't be paid: the not-enough-currency panel offers packs that
    /// cover the shortfall.
    /// </summary>
    public static class CurrencyNotifyActivator
    {
        public static void Trigger(Currency currency, int shortfall)
        {
            UIController.ShowNotEnoughCurrencyPanel(currency, shortfall);
        }
    }
}
