/*
 * Applies active totem bonuses to player characters. On enable, every totem profile is mapped to a
 * stat modifier, or to null when the totem is inactive. From then on, each generated
 * player-controlled human gets every non-null modifier, and usage is recorded only while a battle
 * controller exists.
 */
using System.Collections.Generic;
using AdapterRPGtoTPC;
using BattleGenerator;
using PrilaVo.Framework.Systems;
using PeldaTia;
using PeldaTia.Framework.Data.Profiles;
using PeldaTia.Framework.Data.Profiles.Items;
using PeldaTia.Project.Features.Stats.Data;
using UnityEngine;

public class TotemsController : MonoBehaviour
{
	Dictionary<TotemProfile, StatModifier> totemsDict = new Dictionary<TotemProfile, StatModifier>();

	void OnEnable()
	{
		// Cleared first, since Add throws on a key left from an earlier enable.
		totemsDict.Clear();
		var totems = EntityProfilesDb.GetProfiles<TotemProfile>();
		foreach (var totem in totems)
		{
			if (PlayerDataManager.IsTotemActive(totem))
			{
				var sm = CreateStatModifier(totem);
				totemsDict.Add(totem, sm);
			}
			else
			{
				totemsDict.Add(totem, null);
			}
		}
		// The map is built before subscribing, and OnDisable removes the handler, so each enable
		// leaves exactly one handler attached.
		RPGObjectByDataBaseGenerator.OnGenerateHuman += OnGenerateHuman;
	}

	void OnGenerateHuman(DZ_RPG_Engine.HumanCharacter created)
	{
		if (!created.ControlledByPlayer) { return; }
		foreach (var item in totemsDict)
		{
			if (item.Value != null)
			{
				created.StatsController.AddStatModifier(item.Value.StatType, item.Value);
				if (GG2WaveSpawner.CurrentBattleController != null)
				{
					PlayerDataManager.TriggerTotemUsage(item.Key);
				}
				Debug.Log($"[TotemsController] Add stat modifier : {item.Key.Totem.Modifier.Index} {item.Key.Totem.Modifier.First}");
			}
		}
	}

	void OnDisable()
	{
		RPGObjectByDataBaseGenerator.OnGenerateHuman -= OnGenerateHuman;
	}

	StatModifier CreateStatModifier(TotemProfile totem)
	{
		// Modifier.First picks the modifier kind, and Index and Second go to its constructor
		// unchanged.
		switch (totem.Totem.Modifier.First)
		{
			case StatModifierType.AbsoluteBase:
				return new StatModifierBaseAdd(totem.Totem.Modifier.Index, totem.Totem.Modifier.Second);
			case StatModifierType.AbsoluteTotal:
				return new StatModifierTotalAdd(totem.Totem.Modifier.Index, totem.Totem.Modifier.Second);
			case StatModifierType.PercentBase:
				return new StatModifierBasePercent(totem.Totem.Modifier.Index, totem.Totem.Modifier.Second);
			case StatModifierType.PercentTotal:
				return new StatModifierTotalPercent(totem.Totem.Modifier.Index, totem.Totem.Modifier.Second);
			default:
				// An unknown kind throws out of OnEnable, which leaves the map half built and
				// OnGenerateHuman not subscribed.
				throw new System.ArgumentOutOfRangeException();
		}
	}
}
