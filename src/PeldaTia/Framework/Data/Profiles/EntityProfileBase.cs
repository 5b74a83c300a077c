/*
 * Base profile wrapping an EntityModelBase, where Identifier.First is the id and Info holds the
 * name key (First) and description key (Second). InitProfile replaces the whole model, so
 * subclasses call it first and fill fields afterwards. The localized getters pass the stored keys
 * to LocalizationUtility.GetText.
 */
using RALTEVIK.UI;
using I2.Loc;
using PeldaTia.Framework.Data.Common;
using PeldaTia.Framework.Data.Models;
using PeldaTia.Framework.Data.Properties;
using UnityEngine;

namespace PeldaTia.Framework.Data.Profiles {
    [System.Serializable]
    public class EntityProfileBase : SOWrapper, IEntityProfile {
        [SerializeField]
        protected EntityModelBase entity = new EntityModelBase();
        public EntityModelBase Entity { get { return entity; } }
        
        public int Id           { get { return entity.Identifier.First; } }

        public string Name { 
            get { return entity.Info.First; } 
            set { entity.Info.First = value; } 
        }
        
        public string Description {
            get { return entity.Info.Second; }
        }

        /// <summary>
        /// Builds a new model instead of editing the current one, so references taken earlier from
        /// Entity no longer reflect this profile.
        /// </summary>
        public virtual void InitProfile(int id) {
            entity = new EntityModelBase();
            entity.Identifier.First = id;
        }

        /// <summary>
        /// When GetTranslation returns null the key itself is returned, so a non-null key never
        /// yields null.
        /// </summary>
        private string GetLocalization(string key)
        {
            var result = LocalizationManager.GetTranslation(key);
            return result == null ? key : result;
        }

        public string GetLocalizedName()
        {
            return LocalizationUtility.GetText(entity.Info.First);
        }

        public string GetLocalizedDescription()
        {
            return LocalizationUtility.GetText(entity.Info.Second);
        }
    }
}
