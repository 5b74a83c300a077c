/*
 * Checks where quest markers and quest event UI appear. It covers arena icons on the province map,
 * markers on targeted mobs in a fight, the quest-finished banner, and quest dialogues shown around
 * a fight. StartGame reaches the main menu, opens the province screen and runs a few frames.
 * Fights either start from the arena screen's Fight button, with the test polling until the battle
 * controller exists and the fighting screen is current, or are settled at once through
 * PlayerDataManager.EndBattle with a built BattleResult.
 */
using System.Linq;
using AdapterRPGtoTPC;
using BattleGenerator;
using PeldaTia;
using PeldaTia.Core;
using PeldaTia.Framework.Data.Profiles;
using PeldaTia.Framework.Data.Profiles.Quests;
using PeldaTia.Framework.Data.Profiles.Units;
using PeldaTia.Framework.Data.Profiles.WorldMap;
using PeldaTia.Framework.Tests;
using PrilaVo.Framework.Systems;
using TPC_Controller;
using RALTEVIK.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;
using ScreenTypes = PeldaTia.Features.UI.UIController.ScreenTypes;

namespace Game.Tests
{
	public class QuestMarkerTests : GameTest
	{
		static void StartGame()
		{
			StartToMainMenu();
			GameManager.Instance.UIControl.SwitchScreen(ScreenTypes.province);
			// Five frames let the province screen build its arena markers before they are
			// searched.
			EngineHost.Run(5);
		}

		[Fact]
		public void AnArenaWithAnOpenQuestShowsTheQuestTypesIcon()
		{
			StartGame();
			ArenaQuestMarker[] markers = Object.FindObjectsOfType<ArenaQuestMarker>();
			// Asserted first so that the check on every marker below cannot pass on an empty
			// array.
			Assert.NotEmpty(markers);
			Assert.All(markers, m => Assert.Equal("questtype_story", m.GetComponentInChildren<Image>().sprite.name));
			Assert.Empty(EngineHost.Exceptions);
		}

		[Fact]
		public void InBattleTheMobsAnOpenQuestTargetsWearAMarker()
		{
			PastTheFirstTutorials();
			StartGame();
			// The arena is chosen before the arena screen opens, so the Fight button starts a
			// battle in arena 110.
			StaticBattleGenerator.CurrentArena = EntityProfilesDb.GetProfile(110) as ArenaProfileBase;
			GameManager.Instance.UIControl.SwitchScreen(ScreenTypes.arena);
			EngineHost.Run(2);
			// The click goes through the pointer-click handler of the Fight object.
			ExecuteEvents.Execute(Host.Scenes.Screens[ScreenTypes.arena].transform.Find("Fight").gameObject, new PointerEventData(null), ExecuteEvents.pointerClickHandler);
			RunUntil(() => GG2WaveSpawner.CurrentBattleController != null && GameManager.Instance.UIControl.CurrentScreen.ScreenType == ScreenTypes.fighting, 600);
			// Markers can appear after the battle has started, so the count is polled before
			// exactly two are expected.
			RunUntil(() => Object.FindObjectsOfType<BattleUnitMarker>().Length > 1, 600);
			BattleUnitMarker[] markers = Object.FindObjectsOfType<BattleUnitMarker>();
			Assert.Equal(2, markers.Length);
			Assert.All(markers, m => Assert.Equal("questtype_story", m.GetComponentInChildren<Image>().sprite.name));
			Assert.Empty(EngineHost.Exceptions);
		}

		[Fact]
		public void TheFirstQuestsBannerRisesOnlyOnceTheQuestIsCompleted()
		{
			StartGame();
			GameObject banner = Object.FindObjectOfType<QuestFinishedEventHandler>().transform.Find("Banner").gameObject;
			// The banner starts hidden.
			Assert.False(banner.activeSelf);
			StaticBattleGenerator.CurrentArena = EntityProfilesDb.GetProfile(110) as ArenaProfileBase;
			MobProfileBase mob = EntityProfilesDb.GetProfile(130) as MobProfileBase;
			// A win in arena 110 over three of mob 130 completes the first quest; QuestTests uses
			// the same win for that.
			PlayerDataManager.EndBattle(new BattleResult(StaticBattleGenerator.CurrentArena, new[] { mob, mob, mob }.ToList(), ArenaType.Content, 0, BattleResultType.Win));
			// The banner shows after two frames.
			EngineHost.Run(2);
			Assert.True(banner.activeSelf);
			Assert.Empty(EngineHost.Exceptions);
		}

		[Fact]
		public void AQuestsInBattleDialoguesComeBeforeTheFightAndBeforeItsVictoryScreen()
		{
			PastTheFirstTutorials();
			StartGame();
			// A quest of high level, given to this player and found again at the next start.
			PlayerDataManager.ActivateQuest(EntityProfilesDb.GetProfile(3100) as QuestProfileBase, true);
			// Saved and restarted so that quest 3100 comes back from the stored data.
			PlayerDataManager.Save();
			Restart();
			StartGame();
			StaticBattleGenerator.CurrentArena = EntityProfilesDb.GetProfile(110) as ArenaProfileBase;
			GameManager.Instance.UIControl.SwitchScreen(ScreenTypes.arena);
			EngineHost.Run(2);
			ExecuteEvents.Execute(Host.Scenes.Screens[ScreenTypes.arena].transform.Find("Fight").gameObject, new PointerEventData(null), ExecuteEvents.pointerClickHandler);
			RunUntil(() => GameManager.Instance.UIControl.CurrentScreen.ScreenType == ScreenTypes.dialog, 600);
			Transform replica = Host.Scenes.Screens[ScreenTypes.dialog].transform.Find("QuestDialogPanel/Replica");
			Assert.Equal("Fight well, the crowd is watching.", replica.Find("Text").GetComponent<Text>().text);
			Assert.Equal("Lanista", replica.Find("Name").GetComponent<Text>().text);
			// The dialogue plays before the fight: no battle controller exists yet.
			Assert.Null(GG2WaveSpawner.CurrentBattleController);
			// The Next click on the only line ends the start dialogue, and the fight begins.
			replica.Find("Next").GetComponent<Button>().OnPointerClick(new PointerEventData(EventSystem.current));
			RunUntil(() => GG2WaveSpawner.CurrentBattleController != null && GameManager.Instance.UIControl.CurrentScreen.ScreenType == ScreenTypes.fighting, 600);
			// The in-battle start dialogue is recorded as done once the fight is on.
			Assert.True(PlayerDataManager.QuestDialogCompleted(EntityProfilesDb.GetProfile(3100) as QuestProfileBase, DialogueOrders.OnStartInBattle));
			// The won fight completes the quest: its finish line comes before the victory screen.
			for (int i = 0; i < 4000 && GameManager.Instance.UIControl.CurrentScreen.ScreenType != ScreenTypes.dialog; i++)
			{
				// A simple attack is started on every 40th frame, if the player's human controller
				// and its attack exist, until the quest's dialogue replaces the fight.
				if (i % 40 == 0)
				{
					TPCStaticActionListner.TPCHuman?.Actions.Attacks.SimpleAttack?.StartAction();
				}
				EngineHost.Frame();
			}
			// If the loop ran out of frames, this text check fails.
			Assert.Equal("The crowd cheers your name!", replica.Find("Text").GetComponent<Text>().text);
			// Completed in battle, the quest stays Completed rather than RewardReceived.
			Assert.Equal(QuestStatus.Completed, PlayerDataManager.GetQuestStatus(3100));
			replica.Find("Next").GetComponent<Button>().OnPointerClick(new PointerEventData(EventSystem.current));
			// The victory screen only comes after the finish line is dismissed.
			RunUntil(() => GameManager.Instance.UIControl.CurrentScreen.ScreenType == ScreenTypes.victory, 2000);
			Assert.Empty(EngineHost.Exceptions);
		}
	}
}
