using PeldaTia.Framework.Data.Profiles;
using PeldaTia.Framework.Data.Profiles.Items;

namespace PrilaVo.Framework.Systems
{
    /// <summary>
    /// Fuses duplicate equipment of the player: every copy beyond the first is fusion material
    /// for the one kept, so a stack of 4 leaves 1 item with 3 fusions applied.
    /// </summary>
    public static class MergeInventoryUtility
    {
        public static void Merge()
        {
            foreach (var slot in PlayerDataManager.GetPlayerAvatar().Unit.Inventory.Inventory)
            {
                if (slot.Second <= 1 || !(EntityProfilesDb.GetProfile(slot.First.First) is EquipmentProfileBase))
                    continue;

                slot.First.ApplyFusion(slot.First, slot.Second - 1);
                slot.Second = 1;
            }
        }
    }
}
