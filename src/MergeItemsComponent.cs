/*
 * Exposes MergeInventoryUtility.Merge as a public instance method on a component, so a scene
 * object can start the inventory merge.
 */
using PrilaVo.Framework.Systems;
using PeldaTia.Framework.Data.Profiles.Items;
using PeldaTia.Framework.Data.Properties;
using UnityEngine;
using UnityEngine.EventSystems;

public class MergeItemsComponent : MonoBehaviour
{
    public void Mergeitems()
    {
        MergeInventoryUtility.Merge();
    }
}
