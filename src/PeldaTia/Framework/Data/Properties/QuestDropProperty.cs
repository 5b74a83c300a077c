/*
 * Configures a quest drop: the dropped id, its source (a category plus specific source ids), a
 * chance and an attempt count. The current attempt counter is a private field without
 * SerializeField, so Unity does not save it and it exists only in memory.
 */
using System;
using System.Collections.Generic;

namespace PeldaTia.Framework.Data.Properties
{
    [Serializable]
    public class QuestDropProperty
    {
        [UnityEngine.SerializeField]
        private int dropId;

        [UnityEngine.SerializeField]
        private QuestDropSourceCategories dropSource;

        [UnityEngine.SerializeField]
        private List<int> dropSourceIds;

        [UnityEngine.SerializeField]
        private double chance;

        [UnityEngine.SerializeField]
        private int attempCount;

        private int currentAttempCount;

        /// <summary>
        /// The defaults are no drop id (-1), every arena as the source, an empty id list and chance
        /// 1. As a result, Guaranteed returns true until the chance is changed.
        /// </summary>
        public QuestDropProperty()
        {
            dropId = -1;
            dropSource = QuestDropSourceCategories.AllArenas;
            dropSourceIds = new List<int>();
            chance = 1;
        }

        public int DropId
        {
            get { return dropId; }
            set { dropId = value; }
        }

        public QuestDropSourceCategories DropSource
        {
            get { return dropSource; }
            set { dropSource = value; }
        }

        public List<int> DropSourceIds
        {
            get { return dropSourceIds; }
        }

        public double Chance
        {
            get { return chance; }
            set { chance = value; }
        }

        public int CurrentAttempCount
        {
            get { return currentAttempCount; }
            set { currentAttempCount = value; }
        }

        public int AttempCount
        {
            get { return attempCount; }
            set { attempCount = value; }
        }

        public bool Guaranteed()
        {
            // Uses an exact comparison, so a chance of 0.999 counts as not guaranteed.
            return chance == 1;
        }
    }
}
