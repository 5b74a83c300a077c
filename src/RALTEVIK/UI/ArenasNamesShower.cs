/*
 * Rebuilds the arena labels under _parent once, shortly after the component is enabled, and again
 * whenever a quest is activated, cancelled or completed. Init destroys the old labels, gathers
 * every ArenaTrigger under the parent of the first one found, orders them by descending ArenaNum
 * and creates a label for each. Active quests are shared among the visible arenas: each unfinished
 * quest goes to the first arena in that order that contains it, and each arena marks the quest
 * whose category sorts lowest.
 */
using System.Collections.Generic;
using System.Linq;
using PrilaVo.Framework.Systems;
using PrilaVo.Framework.Systems.QuestSystem;
using PeldaTia;
using PeldaTia.Framework.Data.Profiles.Quests;
using UnityEngine;
using UnityEngine.UI;

namespace RALTEVIK.UI
{
	public class ArenasNamesShower : MonoBehaviour
	{
		[SerializeField]
		private ArenaInfoController _prefubText;
		[SerializeField]
		private Transform _parent;

		void OnEnable()
		{
			Invoke("Init", 0.1f);
			// The handlers are removed in OnDisable, so a disabled shower stops rebuilding.
			PlayerDataManager.OnActivateQuest += PlayerDataManagerOnActivateQuest;
			PlayerDataManager.OnCancelQuest += PlayerDataManagerOnCancelQuest;
			PlayerDataManager.OnCompleteQuest += PlayerDataManagerOnCompleteQuest;
		}
		void OnDisable()
		{
			PlayerDataManager.OnActivateQuest -= PlayerDataManagerOnActivateQuest;
			PlayerDataManager.OnCancelQuest -= PlayerDataManagerOnCancelQuest;
			PlayerDataManager.OnCompleteQuest -= PlayerDataManagerOnCompleteQuest;
		}

		void PlayerDataManagerOnActivateQuest(QuestProfileBase profile)
		{
			Init();
		}
		void PlayerDataManagerOnCompleteQuest(QuestProfileBase obj)
		{
			Init();
		}

		void PlayerDataManagerOnCancelQuest(QuestProfileBase obj)
		{
			Init();
		}

		void Init()
		{
			var names = _parent.GetComponentsInChildren<ArenaInfoController>();
			foreach (var n in names)
			{
				Destroy(n.gameObject);
			}

			var arenas = FindObjectOfType<ArenaTrigger>().transform.parent.GetComponentsInChildren<ArenaTrigger>(true).ToList();
			arenas = arenas.OrderByDescending(x => x.ArenaNum).ToList();
			// The working copy lets a quest claimed by one arena be removed so later arenas skip
			// it, while PlayerDataManager.ActiveQuests stays unchanged.
			var quests = (new List<Quest>());
			quests.AddRange(PlayerDataManager.ActiveQuests);
			foreach (var arena in arenas)
			{
				var t = Instantiate(_prefubText, _parent);
				t.Init(arena);

				var status = PlayerDataManager.GetArenaStatus(arena.ArenaProfile.Id);
				var levelRange = arena.ArenaProfile.InLevelRange(PlayerDataManager.GetPlayerAvatar(0).GetCurrentLevel());
				if (status != ArenaStatus.Undiscovered && levelRange)
				{
					var arenasQuests = new List<QuestProfileBase>();
					for (int i = 0;i < quests.Count;i++)
					{
						var quest = quests[i];
						if (!quest.Completed && quest.QuestProfile.HasQuestInArena(arena.ArenaProfile))
						{
							arenasQuests.Add(quest.QuestProfile);
							quests.Remove(quest);
							// Stepping back keeps the index on the element that moved into the
							// removed slot.
							i--;
						}
					}

					if (arenasQuests.Count > 0)
					{
						arenasQuests = arenasQuests.OrderBy(x => x.Model.Category).ToList();
						t.SetQuestMarker(arenasQuests[0]);
					}
				}
				
			}
		}
	}
}
