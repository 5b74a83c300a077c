/*
 * Rebuilds a list of TotemElement children every time the object is enabled. Load destroys the
 * current elements, then walks all totem profiles sorted by modifier index, filters them, and
 * instantiates and initializes one element for each profile that passes.
 */
using System.Collections.Generic;
using System.Linq;
using PeldaTia.Framework.Data.Properties;
using PeldaTia.Framework.Data.Profiles;
using PeldaTia.Framework.Data.Profiles.Items;
using UnityEngine;
using PrilaVo.Framework.Systems;
using PeldaTia;

namespace RALTEVIK.UI.Bank
{
    public class TotemList : MonoBehaviour
    {
        [SerializeField] private TotemElement elementPrefab;
        [SerializeField] private bool onlyBuyedOrActiveTotems;
        [SerializeField] private bool showSpecialTotems;

        private List<TotemElement> elements = new List<TotemElement>();
        public List<TotemElement> Elements
        {
            get
            {
                return elements;
            }
        }

        private void OnEnable()
        {
            Load();
        }

        public void Load()
        {
            // Existing child elements are collected and destroyed; Destroy takes effect at the end
            // of the frame, and the list is cleared so only the new elements end up in Elements.
            elements = GetComponentsInChildren<TotemElement>().ToList();
            for (int i = 0; i < elements.Count; i++)
            {
                Destroy(elements[i].gameObject);
            }
            elements.Clear();
            var profiles = EntityProfilesDb.GetProfiles<TotemProfile>().OrderBy(x => x.Totem.Modifier.Index);
            foreach (var profile in profiles)
            {
                // With this flag set, a totem is kept only if the player owns at least one or it
                // is active.
                if (onlyBuyedOrActiveTotems)
                {
                    var status = PlayerDataManager.IsTotemActive(profile);
                    var slot = PlayerDataManager.GetPlayerAvatar(0).GetInventorySlot(profile);
                    if (slot == null || slot.Second == 0)
                    {
                        if (!status)
                        {
                            continue;
                        }
                    }
                }

                // Totems hidden from the store are shown only when they auto-activate and
                // showSpecialTotems is set.
                if (!profile.Store.IsVisibleInStore && !(profile.Totem.AutoActivation && showSpecialTotems))
                {
                    continue;
                }
                if (elementPrefab == null)
                {
                    // Without a prefab the loop stops, and Elements stays empty.
                    return;
                }
                var element = Instantiate(elementPrefab, transform);
                element.gameObject.SetActive(true);
                element.Init(profile);
                elements.Add(element);
            }
        }
    }
}
