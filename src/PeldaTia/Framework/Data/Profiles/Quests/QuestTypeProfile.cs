/*
 * Holds the serialized QuestTypeModel that QuestProfileBase looks up by matching categories.
 */
using System;
using PeldaTia.Framework.Data.Models.Quests;
using UnityEngine;

namespace PeldaTia.Framework.Data.Profiles.Quests
{
    [Serializable]
    public class QuestTypeProfile : EntityProfileInGame
    {
        [SerializeField]
        private QuestTypeModel model;

        public QuestTypeModel Model => model;
        
        public override void InitProfile(int id)
        {
            // The model is set before the base setup runs.
            model = new QuestTypeModel();
            base.InitProfile(id);
            
        }
    }
}
