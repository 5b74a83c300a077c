/*
 * Describes a mob type as serializable data: category, role, inventory, AI settings and a list of
 * integer reward entries. The constructor defaults to Base and Warrior and creates empty
 * components and an empty reward list.
 */
using System;
using System.Collections.Generic;
using PeldaTia.Framework.Data.Properties;
using UnityEngine;

namespace PeldaTia.Framework.Data.Models.Units
{
    [Serializable]
    public class MobModel
    {
        public MobModel()
        {
            category = MobCategory.Base;
            role = MobRole.Warrior;
            inventory = new InventoryComponent();
            rewards = new List<int>();
            aiSettings = new AISettingsComponent();
        }

        [SerializeField] private MobCategory category;
        [SerializeField] private MobRole role;
        [SerializeField] private InventoryComponent inventory;
        [SerializeField] private AISettingsComponent aiSettings;
        [SerializeField] private List<int> rewards = new List<int>();

        public MobCategory Category { get => category; set => category = value; }
        public MobRole Role { get => role; set => role = value; }
        /// <summary>
        /// Inventory, Rewards and AiSettings are get-only, so their contents are changed in place
        /// and the instances themselves are never replaced through these properties.
        /// </summary>
        public InventoryComponent Inventory => inventory;
        public List<int> Rewards => rewards;
        public AISettingsComponent AiSettings => aiSettings;
    }
}
