/*
 * Applies stat modifiers from active totems to the player-controlled character and removes them
 * when a totem runs out. The character comes either from the generation event, for
 * player-controlled characters only, or from polling in Update. Either way SetModifiers then
 * applies a modifier for every status in totemStatuses, which is fetched on enable. statModifiers
 * maps each totem id to its applied modifier, so a repeat is skipped and the same instance can be
 * removed later. Totems set during play are applied through OnSetTotem if they are active.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AdapterRPGtoTPC;
using DZ_RPG_Engine;
using PrilaVo.Framework.Systems;
using PeldaTia;
using PeldaTia.Core;
using PeldaTia.Framework.Data.Profiles;
using PeldaTia.Framework.Data.Profiles.Items;
using PeldaTia.Framework.Data.Properties.Totems;
using PeldaTia.Project.Features.Stats.Data;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

namespace RALTEVIK.UI
{
    public class TotemsmenuController: MonoBehaviour
    {
        private HumanCharacter humanCharacter;
        /// <summary>
        /// Keyed by totem profile id, which matches each status's First value.
        /// </summary>
        private Dictionary<int,StatModifier> statModifiers = new Dictionary<int, StatModifier>();

        private List<TotemStatusProperty> totemStatuses = new List<TotemStatusProperty>();

        private void OnEnable()
        {
            RPGObjectByDataBaseGenerator.OnGenerateHuman += RpgObjectByDataBaseGeneratorOnGenerateHuman;
            totemStatuses = PlayerDataManager.GetActiveTotems();
            PlayerDataManager.OnSetTotem += PlayerDataManagerOnSetTotem;
        }

        private void PlayerDataManagerOnSetTotem(TotemProfile profile)
        {
            // Totems set before a character is known are not applied here.
            if (humanCharacter != null && PlayerDataManager.IsTotemActive(profile))
            {
                SetModifier(profile);
            }
        }

        private void OnDisable()
        {
            RPGObjectByDataBaseGenerator.OnGenerateHuman -= RpgObjectByDataBaseGeneratorOnGenerateHuman;
            PlayerDataManager.OnSetTotem -= PlayerDataManagerOnSetTotem;
        }

        private void RpgObjectByDataBaseGeneratorOnGenerateHuman(HumanCharacter obj)
        {
            if (!obj.ControlledByPlayer)
            {
                return;
            }
            humanCharacter = obj;
            // A new character starts without modifiers, so the map is emptied; otherwise the
            // ContainsKey check would stop them from being added again.
            statModifiers.Clear();
            SetModifiers();
        }

        private void Update()
        {
            if (humanCharacter == null)
            {
                // Searches each frame until a player-controlled character exists. Stays null if
                // the array is not empty but none is player-controlled.
                var arr = RPGGOTransformsManager.GetAllRPG<HumanCharacter>();
                if (arr.Length > 0)
                {
                    humanCharacter = arr.FirstOrDefault(x =>
                    {
                        return x.ControlledByPlayer;
                    });
                }
                if (humanCharacter != null)
                {
                    SetModifiers();
                }
                
            }
            else
            {
                // A status whose Second value has dropped to zero or below loses its modifier and
                // is removed from both collections.
                for (int i = 0; i < totemStatuses.Count; i++)
                {
                    TotemStatusProperty totemStatus = totemStatuses[i];
                    if (totemStatus.Second <= 0)
                    {
                        // Looks up the modifier stored for this id; the dictionary indexer throws
                        // KeyNotFoundException if none was stored.
                        humanCharacter.StatsController.RemoveStatModifier(statModifiers[totemStatus.First].StatType, statModifiers[totemStatus.First]);
                        statModifiers.Remove(totemStatus.First);
                        totemStatuses.RemoveAt(i);
                        // Steps back after RemoveAt so the entry that shifted into slot i is also
                        // checked; removing index 2 of 4 moves index 3 to 2.
                        i--;
                    }
                }
            }
           
        }


        private void SetModifier(TotemProfile totemProfile)
        {
            StatModifier modifier;
            // The modifier kind comes from Modifier.First, and every constructor gets
            // Modifier.Index and Modifier.Second; any other kind throws
            // ArgumentOutOfRangeException.
            switch (totemProfile.Totem.Modifier.First)
            {
                case StatModifierType.AbsoluteBase:
                    modifier = new StatModifierBaseAdd(totemProfile.Totem.Modifier.Index, totemProfile.Totem.Modifier.Second);
                    break;
                case StatModifierType.AbsoluteTotal:
                    modifier = new StatModifierTotalAdd(totemProfile.Totem.Modifier.Index, totemProfile.Totem.Modifier.Second);
                    break;
                case StatModifierType.PercentBase:
                    modifier = new StatModifierBasePercent(totemProfile.Totem.Modifier.Index, totemProfile.Totem.Modifier.Second);
                    break;
                case StatModifierType.PercentTotal:
                    modifier = new StatModifierTotalPercent(totemProfile.Totem.Modifier.Index, totemProfile.Totem.Modifier.Second);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            
            // A repeated totem only extends its time, so its modifier is applied once.
            if (statModifiers.ContainsKey(totemProfile.Id))
                return;
            humanCharacter.StatsController.AddStatModifier(modifier.StatType, modifier);
            statModifiers.Add(totemProfile.Id,modifier);
        }

        private void SetModifiers()
        {
            foreach (var status in totemStatuses)
            {
                // The as cast gives null for a profile that is not a TotemProfile, and SetModifier
                // reads its Totem with no check.
                var totemProfile = EntityProfilesDb.GetProfile(status.First) as TotemProfile;
                SetModifier(totemProfile);
            }
        }
    }
}
