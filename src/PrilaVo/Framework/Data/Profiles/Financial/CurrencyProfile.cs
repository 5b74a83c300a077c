/*
 * In-game profile holding a CurrencyModel. The field has no initializer, so this class creates the
 * model only in InitProfile, after the base setup; otherwise it comes from serialized data.
 */
using PeldaTia.Framework.Data.Models;
using PeldaTia.Framework.Data.Profiles;
using UnityEngine;

namespace PrilaVo.Framework.Data.Profiles.Financial
{
    [System.Serializable]
    public class CurrencyProfile : EntityProfileInGame
    {
        [SerializeField]
        private CurrencyModel currency;

        public CurrencyModel Currency { get { return currency; } }

        public override void InitProfile(int id)
        {
            base.InitProfile(id);
            currency = new CurrencyModel();
        }
    }
}
