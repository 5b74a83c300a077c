// The scripted tutorials placed in the program: each runs its steps on the screens' own controls through the tutorial overlay.
using System.Linq;
using BattleGenerator;
using PeldaTia;
using PeldaTia.Core;
using PeldaTia.Framework.Data.Profiles;
using PeldaTia.Framework.Data.Profiles.Items;
using PeldaTia.Framework.Data.Profiles.Quests;
using PeldaTia.Framework.Data.Profiles.WorldMap;
using PeldaTia.Framework.Tests;
using PrilaVo.Framework.Systems;
using PrilaVo.Framework.Systems.Tutorial;
using RALTEVIK.UI;
using RALTEVIK.UI.Bank;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;
using ScreenTypes = PeldaTia.Features.UI.UIController.ScreenTypes;

namespace Game.Tests
{
	public class TutorialTests : GameTest
	{
		static GameObject Mask => Host.Scenes.Screens[ScreenTypes.empty].transform.parent.Find("[Tutorial]/Mask").gameObject;

		static Vector2 Middle(GameObject target)
		{
			Vector3[] corners = new Vector3[4];
			target.GetComponent<RectTransform>().GetWorldCorners(corners);
			return (corners[0] + corners[2]) / 2;
		}

		// A tap on the dimming mask at the middle of the step's target, once the overlay takes input.
		static void Tap(GameObject target)
		{
			Tap(Middle(target));
		}

		static void Tap(Vector2 position)
		{
			EngineHost.Run(120);
			ExecuteEvents.Execute(Mask, new PointerEventData(EventSystem.current) { position = position }, ExecuteEvents.pointerClickHandler);
			EngineHost.Run(2);
		}

		// The host's person plays from the map (following the tutorials it meets) until the condition holds, then leaves the rest to the test.
		static void PlaysUntil(System.Func<bool> condition)
		{
			Host.Scenes.PlayerGoesToBattle = true;
			try
			{
				RunUntil(condition, 8000);
			}
			finally
			{
				Host.Scenes.PlayerGoesToBattle = false;
			}
		}

		static GameObject BackButton => Host.Scenes.Screens[ScreenTypes.empty].transform.parent.Find("[TopBar]/BackButton").gameObject;

		[Fact]
		public void AfterTheFirstFightTheBuySwordTutorialLeadsFromTheProvinceToEquippingTheSwordItDropped()
		{
			StartToMainMenu();
			PlaysUntil(() => EntityTutorialActivator.CurrentTutorial is QuestBuySwordTA);
			Assert.True(TutorialController.IsTutorialCompleted(TutorialTypes.fighting));
			Transform inventory = Host.Scenes.Screens[ScreenTypes.profile].transform.Find("Inventory");

			Tap(Host.Scenes.Screens[ScreenTypes.province].transform.Find("Hero").gameObject);
			RunUntil(() => UI.CurrentScreen.ScreenType == ScreenTypes.profile, 200);
			Tap(inventory.Find("MainArmSlot").gameObject);
			ProfileItemElement sword = System.Array.Find(inventory.Find("ItemList/_scroll").GetComponentsInChildren<ProfileItemElement>(), e => e.Item.First.First == 2100);
			Tap(sword.gameObject);
			Tap(inventory.Find("equipButton").gameObject);
			Assert.Equal(2100, PlayerDataManager.GetPlayerAvatar().GetEquipmentProfile(EquipmentSlots.MainArm).Id);
			Tap(Host.Scenes.Screens[ScreenTypes.empty].transform.parent.Find("[TopBar]/BackButton").gameObject);
			RunUntil(() => TutorialController.IsTutorialCompleted(TutorialTypes.buySword), 300);
			Assert.Equal(ScreenTypes.province, UI.CurrentScreen.ScreenType);
			Assert.Null(EntityTutorialActivator.CurrentTutorial);
			Assert.Empty(EngineHost.Exceptions);
		}

		[Fact]
		public void TheFightTutorialFreezesTheFightForEachLessonOfMovingAttackingAndBlocking()
		{
			// A new player is led to the first arena; its story dialogue opens the fight, then the lessons begin.
			StartToMainMenu();
			RunUntil(() => EntityTutorialActivator.CurrentTutorial is StartStoryBatleTA, 600);
			Tap((Vector2)Camera.main.WorldToScreenPoint(ArenaTrigger.ArenaObjects[EntityProfilesDb.GetProfiles<ArenaProfileBase>()[0]].transform.position));
			RunUntil(() => UI.CurrentScreen.ScreenType == ScreenTypes.arena && !MainMenuCameraController.IsLerpingNow, 300);
			ExecuteEvents.Execute(Host.Scenes.Screens[ScreenTypes.arena].transform.Find("Fight").gameObject, new PointerEventData(null), ExecuteEvents.pointerClickHandler);
			RunUntil(() => UI.CurrentScreen.ScreenType == ScreenTypes.dialog, 1500);
			On(ScreenTypes.dialog, "QuestDialogPanel/Replica/Next").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
			RunUntil(() => EntityTutorialActivator.CurrentTutorial is FightingTA && Time.timeScale == 0, 1500);
			Transform controls = Host.Scenes.Screens[ScreenTypes.fighting].transform.Find("FightControls");
			Assert.False(controls.Find("Fighting/Attack").gameObject.activeSelf);

			// Move: a drag from the joystick longer than a tenth of the screen walks the player on and lets time run.
			EngineHost.Run(120);
			Vector2 from = Middle(controls.Find("Moving/Joystick").gameObject);
			ExecuteEvents.Execute(Mask, new PointerEventData(EventSystem.current) { position = from }, ExecuteEvents.pointerDownHandler);
			ExecuteEvents.Execute(Mask, new PointerEventData(EventSystem.current) { position = from + new Vector2(0, Screen.height / 5f) }, ExecuteEvents.dragHandler);
			ExecuteEvents.Execute(Mask, new PointerEventData(EventSystem.current) { position = from + new Vector2(0, Screen.height / 5f) }, ExecuteEvents.pointerUpHandler);
			Assert.Equal(1f, Time.timeScale);
			// Attack once an enemy is in reach, then block its swing; each lesson stops time until its button is tapped.
			System.Collections.Generic.List<int> done = new System.Collections.Generic.List<int>();
			EntityTutorialActivator.OnStepComplited += done.Add;
			RunUntil(() => Time.timeScale == 0 && controls.Find("Fighting/Attack").gameObject.activeSelf, 3000);
			Tap(controls.Find("Fighting/Attack").gameObject);
			Assert.Equal(new[] { 1 }, done);
			RunUntil(() => Time.timeScale == 0, 3000);
			Tap(controls.parent.Find("Block").gameObject);
			RunUntil(() => TutorialController.IsTutorialCompleted(TutorialTypes.fighting), 300);
			Assert.Equal(1f, Time.timeScale);
			Assert.Null(EntityTutorialActivator.CurrentTutorial);
			Assert.True(PlayerDataManager.CanGetAdsReward);
			Assert.Empty(EngineHost.Exceptions);
		}
	
		[Fact]
		public void AfterTheFirstWinTheTrainingTutorialLeadsThroughSpendingTheLevelUpsPointsAndAFreeFastFinish()
		{
			// The first win makes the new player level 2 with the level-up's stat points.
			StartToMainMenu();
			PlaysUntil(() => EntityTutorialActivator.CurrentTutorial is GoToTrainingScreenTA);
			Assert.Equal((2, 3), (PlayerDataManager.GetPlayerAvatar().GetCurrentLevel(), PlayerDataManager.GetCurrency(Currency.Stats)));
			Assert.False(On(ScreenTypes.province, "Hero").gameObject.activeSelf);
			Assert.False(On(ScreenTypes.province, "Totems").gameObject.activeSelf);
			Transform training = On(ScreenTypes.statUpgrades, "Training");
			int soft = PlayerDataManager.GetCurrency(Currency.Soft), hard = PlayerDataManager.GetCurrency(Currency.Hard);

			Tap(On(ScreenTypes.province, "Training").gameObject);
			RunUntil(() => UI.CurrentScreen.ScreenType == ScreenTypes.statUpgrades, 200);
			Assert.False(training.Find("Cost").gameObject.activeSelf);
			foreach (string stat in new[] { "Strength", "Dexterity", "Vitality" })
			{
				Tap(training.Find(stat + "Slot/plusButton").gameObject);
			}
			Assert.Equal(0, PlayerDataManager.GetCurrency(Currency.Stats));
			// From the third point on, the top bar takes no input until the way back is shown.
			Assert.False(BackButton.transform.parent.GetComponent<CanvasGroup>().interactable);
			Tap(training.Find("upgradeButton").gameObject);
			Assert.True(PlayerDataManager.GetStatTrainigElapsedTime() > 0);
			Tap(training.Find("fastUpgradeButton").gameObject);
			Assert.True(PlayerDataManager.GetStatTrainigElapsedTime() <= 0);
			Assert.True(training.Find("Cost").gameObject.activeSelf);
			Tap(BackButton);
			RunUntil(() => TutorialController.IsTutorialCompleted(TutorialTypes.training), 300);
			EngineHost.Run(2);
			// The fast finish was free, the hidden controls are back, and what waited for this tutorial is open.
			Assert.Equal((soft, hard), (PlayerDataManager.GetCurrency(Currency.Soft), PlayerDataManager.GetCurrency(Currency.Hard)));
			Assert.Equal(ScreenTypes.province, UI.CurrentScreen.ScreenType);
			Assert.True(On(ScreenTypes.province, "Hero").gameObject.activeSelf);
			Assert.True(On(ScreenTypes.province, "Totems").gameObject.activeSelf);
			Assert.True(On(ScreenTypes.statUpgrades, "Details").GetComponent<UnityEngine.UI.Button>().enabled);
			Assert.False(StatUpgradePanel.tutorialMode);
			Assert.Empty(EngineHost.Exceptions);
		}

		[Fact]
		public void AtLevelThreeTheFirstTotemTutorialGivesTheGoldForTheTotemAndLeadsToBuyingIt()
		{
			// Past the first tutorials, reaching level 3 opens the totem quest.
			StartToMainMenu();
			PlaysUntil(() => TutorialController.IsTutorialCompleted(TutorialTypes.training));
			var avatar = PlayerDataManager.GetPlayerAvatar();
			avatar.AddXp(avatar.GetXpRequired() - avatar.GetXpCurrent());
			Assert.Equal(3, avatar.GetCurrentLevel());
			int soft = PlayerDataManager.GetCurrency(Currency.Soft);
			RunUntil(() => EntityTutorialActivator.CurrentTutorial is FirstTotemTA, 300);

			Tap(On(ScreenTypes.province, "Totems").gameObject);
			Assert.Equal(soft + 2500, PlayerDataManager.GetCurrency(Currency.Soft));
			RunUntil(() => UI.CurrentScreen.ScreenType == ScreenTypes.bankScreen, 200);
			TotemElement totem = On(ScreenTypes.bankScreen, "Totems").GetComponentsInChildren<TotemElement>().Single(t => t.TotemProfile.Id == 3040);
			EngineHost.Run(30);
			// Only buying is offered: the row's activate button is taken away.
			Assert.Null(totem.transform.Find("ActivateButton"));
			Tap(totem.transform.Find("BuyButton").gameObject);
			Assert.Equal(soft + 500, PlayerDataManager.GetCurrency(Currency.Soft));
			Assert.Equal(1, PlayerDataManager.GetPlayerAvatar().GetInventorySlot(totem.TotemProfile).Second);
			// The way back comes with the step's notice.
			Transform notice = Mask.transform.parent.parent.Find("[Notifies]/Notify");
			RunUntil(() => notice.gameObject.activeSelf, 200);
			Assert.Equal("Totem bought", notice.Find("Title").GetComponent<UnityEngine.UI.Text>().text);
			Tap(BackButton);
			RunUntil(() => EntityTutorialActivator.CurrentTutorial == null, 300);
			Assert.True(TutorialController.IsTutorialCompleted(TutorialTypes.totemFirst));
			// The bought totem finishes its quest: the person reads the finish dialogue through (and closes the level this test's
			// experience gained, shown from the rewards), back to the map.
			PlaysUntil(() => !(ScreenTypes.dialog | ScreenTypes.levelUpRewardsMainMenu).HasFlag(UI.CurrentScreen.ScreenType));
			Assert.Equal(ScreenTypes.province, UI.CurrentScreen.ScreenType);
			Assert.Empty(EngineHost.Exceptions);
		}

		[Fact]
		public void ANewPlayersStoryBattleTutorialTurnsTheCameraToItsArenaOpensItAndRunsAgainOnTheNextVisit()
		{
			StartToMainMenu();
			RunUntil(() => EntityTutorialActivator.CurrentTutorial is StartStoryBatleTA, 600);
			// While a tutorial runs it holds the priority: the arenas, PvP and the special screens wait.
			Assert.True(ArenaTrigger.globalBlocker && PvPStateChecker.GlobalBlocker && SpecialScreensActivator.GlobalBlocker);
			Assert.False(TutorialController.blockedByGlobal);
			ArenaProfileBase arena = EntityProfilesDb.GetProfiles<ArenaProfileBase>()[0];
			Tap((Vector2)Camera.main.WorldToScreenPoint(ArenaTrigger.ArenaObjects[arena].transform.position));
			RunUntil(() => UI.CurrentScreen.ScreenType == ScreenTypes.arena, 300);
			Assert.Equal(arena, StaticBattleGenerator.CurrentArena);
			Assert.Null(EntityTutorialActivator.CurrentTutorial);
			Assert.False(TutorialController.IsTutorialCompleted(TutorialTypes.storyBattle));
			// The camera's move to the arena holds the priority next, then no one does.
			Assert.True(MainMenuCameraController.IsLerpingNow && TutorialController.blockedByGlobal && PvPStateChecker.GlobalBlocker);
			RunUntil(() => !MainMenuCameraController.IsLerpingNow, 300);
			Assert.False(TutorialController.blockedByGlobal || PvPStateChecker.GlobalBlocker || SpecialScreensActivator.GlobalBlocker);
			UI.SwitchScreen(ScreenTypes.province);
			RunUntil(() => EntityTutorialActivator.CurrentTutorial is StartStoryBatleTA, 600);
			Assert.Empty(EngineHost.Exceptions);
		}

		[Fact]
		public void TheTutorialTesterHighlightsItsControlsWhileEnabled()
		{
			StartToMainMenu();
			GameObject tester = Mask.transform.parent.Find("TutorialTester").gameObject;
			tester.SetActive(true);
			RunUntil(() => Mask.GetComponent<CanvasGroup>().alpha == 1, 100);
			Assert.Equal(2, Object.FindObjectsOfType<HintController>().Count(h => h.GetComponentInChildren<UnityEngine.UI.Text>().text == "hint test text"));
			tester.SetActive(false);
			RunUntil(() => Mask.GetComponent<CanvasGroup>().alpha == 0, 100);
			Assert.Empty(EngineHost.Exceptions);
		}
	
		[Fact]
		public void BackOnTheMapTheCameraTurnsOnceToTheOpenQuestsArena()
		{
			StartToMainMenu();
			RunUntil(() => !MainMenuCameraController.IsLerpingNow, 200);
			Vector3 start = Camera.main.transform.position;
			PlayerDataManager.ActivateQuest(EntityProfilesDb.GetProfile(Host.Scenes.VeteransQuestId) as QuestProfileBase, true);
			SceneManager.LoadScene("Main");
			RunUntil(() => MainMenuCameraController.IsLerpingNow, 200);
			RunUntil(() => !MainMenuCameraController.IsLerpingNow, 300);
			Vector3 arena = Camera.main.transform.position;
			Assert.NotEqual(start, arena);
			EngineHost.Run(120);
			Assert.Equal(arena, Camera.main.transform.position);
			Assert.Empty(EngineHost.Exceptions);
		}
	}
}
