/*
 * Base entry of a reward table: a category and the entity id it grants, with default rules that
 * subclasses override. By default it grants a count of 1, has chance 1 and passes any level.
 * Sprite, name and description all come from the profile that GetRewardProfile finds.
 */
using PeldaTia.Framework.Data.Common;
using PeldaTia.Framework.Data.Profiles;
using PeldaTia.Framework.Data.Properties;
using UnityEngine;
using UnityEngine.Serialization;

namespace PeldaTia.Project.Features.Rewards.Data
{
    [System.Serializable]
    public class BonusElement : SOWrapper
    {
        [SerializeField] protected BonusCategories category;
        [SerializeField] protected int entityId;

        public BonusCategories Category
        {
            get => category;
            set => category = value;
        }

        public int EntityId
        {
            get => entityId;
            set => entityId = value;
        }

        /// <summary>
        /// Empty hook; subclasses override it to set their Category.
        /// </summary>
        protected virtual void OnEnable()
        {
        }

        public virtual int GetCount()
        {
            return 1;
        }

        public virtual double GetChance()
        {
            return 1d;
        }

        public virtual bool CheckLevel(int level)
        {
            return true;
        }

        public virtual EntityProfileBase GetRewardProfile()
        {
            return EntityProfilesDb.GetProfile(EntityId);
        }

        public Sprite GetSprite(SpriteUsageTypes type)
        {
            // Assumes the profile is an EntityProfileInGame; otherwise the cast gives null and the
            // call throws.
            return (GetRewardProfile() as EntityProfileInGame).EntityWithArt.Icons.GetSprite(type);
        }

        public string GetName()
        {
            return GetRewardProfile().GetLocalizedName();
        }

        public string GetDescription()
        {
            return GetRewardProfile().GetLocalizedDescription();
        }
    }
}
