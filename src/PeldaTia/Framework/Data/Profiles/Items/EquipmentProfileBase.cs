/*
 * Base class for armor and weapon profiles; its InitProfile only forwards to ItemProfileBase and
 * adds no state.
 */
using System;
using PeldaTia.Framework.Data.Models.Items;
using UnityEngine;

namespace PeldaTia.Framework.Data.Profiles.Items
{
    [Serializable]
    public class EquipmentProfileBase : ItemProfileBase
    {
        public override void InitProfile(int id)
        {
            base.InitProfile(id);
        }
    }
}
