/*
 * Defines one quest target: a description, an action, a target category, the target profile id and
 * count, and a list of precursor links. The constructor allocates the nested property and the
 * list, and defaults the action to KillMob. The description and target category keep their field
 * defaults.
 */
using System;
using System.Collections.Generic;
using PeldaTia.Framework.Data;

namespace PeldaTia.Framework.Data.Properties
{
    [Serializable]
    public class QuestTargetComponent
    {
        [UnityEngine.SerializeField]
        private string description;

        [UnityEngine.SerializeField]
        private QuestActionCategories action;

        [UnityEngine.SerializeField]
        private QuestTargetCategories targetCategory;

        [UnityEngine.SerializeField]
        private QuestTargetsProperty questTargetProperty;

        [UnityEngine.SerializeField]
        private List<QuestTargetLinkProperty> precursors;

        public QuestTargetComponent()
        {
            action = QuestActionCategories.KillMob;
            // A new target starts with no profile (-1) and a required count of 1.
            questTargetProperty = new QuestTargetsProperty();
            precursors = new List<QuestTargetLinkProperty>();
        }

        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        public QuestActionCategories Action
        {
            get { return action; }
            set { action = value; }
        }

        public QuestTargetCategories TargetCategory
        {
            get { return targetCategory; }
            set { targetCategory = value; }
        }

        public QuestTargetsProperty QuestTargetProperty
        {
            get { return questTargetProperty; }
        }

        public List<QuestTargetLinkProperty> Precursors
        {
            get { return precursors; }
        }

        public string GetLocalizedDescription()
        {
            // The description is used as a translation key; a null lookup result falls back to the
            // raw description.
            var dataValue = I2.Loc.LocalizationManager.GetTranslation(description);

            return dataValue ?? description;
        }
    }
}
