/*
 * Holds only a quest category as serializable data, which defaults to Story in the constructor.
 */
using System;
using UnityEngine;

namespace PeldaTia.Framework.Data.Models.Quests
{
    [Serializable]
    public class QuestTypeModel
    {
        public QuestTypeModel()
        {
            category = QuestCategories.Story;
        }

        [SerializeField] private QuestCategories category;
        public QuestCategories Category { get => category; set => category = value; }
    }
}
