/*
 * In-game profile holding an AbilityModel. The field has no initializer, so this class creates the
 * model only in InitProfile, after the base setup; otherwise it comes from serialized data.
 */
using PrilaVo.Framework.Data.Models.Abilities;
using PeldaTia.Framework.Data.Profiles;
using UnityEngine;

namespace PrilaVo.Framework.Profiles.Abilities
{
    [System.Serializable]
    public class AbilityProfile : EntityProfileInGame
    {
        [SerializeField]
        private AbilityModel ability;

        public AbilityModel Ability { get { return ability; } }

        public override void InitProfile(int id)
        {
            base.InitProfile(id);
            ability = new AbilityModel();
        }
    }
}
