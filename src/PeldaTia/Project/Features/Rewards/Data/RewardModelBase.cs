/*
 * Serialized settings of one reward table: the overall chance, the inclusive range for how many
 * item rewards one roll may give, a timer and the list of bonus entries.
 * RewardProfileBase.GetReward reads all of these except the timer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PeldaTia.Framework.Data.Models;
using PeldaTia.Framework.Data.Properties;

namespace PeldaTia.Project.Features.Rewards.Data
{
    [Serializable]
    public class RewardModelBase : EntityModelBase
    {
        [SerializeField] private double chance;
        [SerializeField] private int minItemElements;
        [SerializeField] private int maxItemElements;
        [SerializeField] private TimingProperty timer;
        

        [SerializeField] private List<BonusElement> elements = new List<BonusElement>();

        /// <summary>
        /// Every new model starts with the InitModel defaults.
        /// </summary>
        public RewardModelBase()
        {
            InitModel();
        }

        public double Chance
        {
            get => chance;
            set => chance = value;
        }

        public int MinItemElements
        {
            get => minItemElements;
            set => minItemElements = value;
        }

        public int MaxItemElements
        {
            get => maxItemElements;
            set => maxItemElements = value;
        }

        public List<BonusElement> Elements => elements;
        public TimingProperty Timer => timer;

        /// <summary>
        /// Resets to chance 1, so the overall roll always passes, exactly one item reward per roll,
        /// an empty entry list and a new timer; any entries already present are dropped.
        /// </summary>
        public void InitModel()
        {
            chance = 1f;
            minItemElements = 1;
            maxItemElements = 1;
            elements = new List<BonusElement>();
            timer = new TimingProperty();
        }
    }
}
