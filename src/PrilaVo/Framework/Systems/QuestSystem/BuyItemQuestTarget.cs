/*
 * Quest target that turns item purchases into progress. It subscribes to
 * PlayerDataManager.OnBuyItem when constructed and unsubscribes in Break.
 */
using PeldaTia.Framework.Data.Profiles;
using PeldaTia.Framework.Data.Profiles.Items;
using PeldaTia.Framework.Data.Profiles.Quests;
using PeldaTia.Framework.Data.Properties;
using UnityEngine;

namespace PrilaVo.Framework.Systems.QuestSystem
{
    public class BuyItemQuestTarget : QuestTarget
    {
        
        public BuyItemQuestTarget(QuestProfileBase questProfile, int id, QuestTargetComponent target)
                 : base(questProfile,id, target)
        {
            PlayerDataManager.OnBuyItem += OnBuyItem;
        }

        /// <summary>
        /// In the Any category every purchase adds its count. Otherwise only purchases whose
        /// profile id equals the target property's First value count.
        /// </summary>
        public void OnBuyItem(ItemProfileBase profile,int count)
        {
            if(target.TargetCategory ==  PeldaTia.QuestTargetCategories.Any)
            {
                AddProgress(count);
            }
            else
            {
                if(target.QuestTargetProperty.First == profile.Id ) { AddProgress(count);  }
            }
        }



        /// <summary>
        /// Break must run to unsubscribe; without it the static event keeps the target alive and
        /// still adding progress.
        /// </summary>
        public override void Break()
        {
            base.Break();
            PlayerDataManager.OnBuyItem -= OnBuyItem;
        }
    }
}
