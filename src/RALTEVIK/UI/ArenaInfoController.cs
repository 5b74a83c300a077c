/*
 * Shows a world-space label for one arena. Init places it at the ArenaTrigger and shows the
 * arena's localized name, or destroys the label when the arena is undiscovered or outside the
 * range of the first avatar's level. Update keeps the label turned toward the main camera.
 * SetQuestMarker replaces any existing markers with one new ArenaQuestMarker for the given quest.
 */
using PrilaVo.Framework.Systems;
using PrilaVo.Framework.Systems.QuestSystem;
using PeldaTia;
using PeldaTia.Framework.Data.Profiles.Quests;
using UnityEngine;
using UnityEngine.UI;

namespace RALTEVIK.UI
{
	public class ArenaInfoController : MonoBehaviour
	{
		[SerializeField]
		private ArenaQuestMarker questMarkerPrefab;
		[SerializeField]
		private RectTransform questMarkersContainer;

		// Update is called once per frame
		void Update()
		{
			// Looking at a point along the camera's forward axis keeps the label parallel to the
			// camera plane instead of aimed at the camera's position.
			transform.LookAt(transform.position + Camera.main.transform.forward);
		}

		public void Init(ArenaTrigger arenaTrigger)
		{
			if (PlayerDataManager.GetArenaStatus(arenaTrigger.ArenaProfile.Id) == ArenaStatus.Undiscovered || !arenaTrigger.ArenaProfile.InLevelRange( PlayerDataManager.GetPlayerAvatar(0).GetCurrentLevel()))
			{
				Destroy(gameObject);
				return;
			}

			if (arenaTrigger.ArenaProfile)
			{
				gameObject.SetActive(true);
			}
			transform.position = arenaTrigger.transform.position;
			GetComponentInChildren<Text>().text = arenaTrigger.ArenaProfile.GetLocalizedName();
		}

		public void SetQuestMarker(QuestProfileBase questProfileBase)
		{
			var markers = questMarkersContainer.GetComponentsInChildren<ArenaQuestMarker>();
			foreach (var m in markers)
			{
				Destroy( m.gameObject );
			}
			var i = Instantiate(questMarkerPrefab, questMarkersContainer);
			i.gameObject.SetActive(true);
			i.Init(questProfileBase);
		}
	}
}
