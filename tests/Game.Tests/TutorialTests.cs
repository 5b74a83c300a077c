// The scripted tutorials placed in the program: each runs its steps on the screens' own controls through the tutorial overlay.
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
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;
using ScreenTypes = PeldaTia.Features.UI.UIController.ScreenTypes;

namespace Game.Tests
{
	public class TutorialTests : GameTest
	{
		static void StartGame()
		{
			StartToMainMenu();
		}

		static PeldaTia.Features.UI.UIController UI => GameManager.Instance.UIControl;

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
			EngineHost.Run(120);
			ExecuteEvents.Execute(Mask, new PointerEventData(EventSystem.current) { position = Middle(target) }, ExecuteEvents.pointerClickHandler);
			EngineHost.Run(2);
		}

		[Fact]
		public void TheBuySwordTutorialLeadsFromTheProvinceToEquippingTheQuestsSword()
		{
			StartGame();
			PlayerDataManager.AddItem(EntityProfilesDb.GetProfile(2100) as ItemProfileBase, 1);
			PlayerDataManager.ActivateQuest(EntityProfilesDb.GetProfile(Host.Scenes.BuySwordQuestId) as QuestProfileBase, true);
			UI.SwitchScreen(ScreenTypes.province);
			RunUntil(() => EntityTutorialActivator.CurrentTutorial is QuestBuySwordTA, 300);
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
			StartGame();
			RunUntil(() => !MainMenuCameraController.IsLerpingNow, 200);
			PlayerDataManager.ActivateQuest(EntityProfilesDb.GetProfile(Host.Scenes.FirstFightQuestId) as QuestProfileBase, true);
			StaticBattleGenerator.CurrentArena = EntityProfilesDb.GetProfile(110) as ArenaProfileBase;
			UI.SwitchScreen(ScreenTypes.arena);
			RunUntil(() => !MainMenuCameraController.IsLerpingNow, 200);
			ExecuteEvents.Execute(Host.Scenes.Screens[ScreenTypes.arena].transform.Find("Fight").gameObject, new PointerEventData(null), ExecuteEvents.pointerClickHandler);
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
			Tap(controls.Find("Fighting/Block").gameObject);
			RunUntil(() => TutorialController.IsTutorialCompleted(TutorialTypes.fighting), 300);
			Assert.Equal(1f, Time.timeScale);
			Assert.Null(EntityTutorialActivator.CurrentTutorial);
			Assert.True(PlayerDataManager.CanGetAdsReward);
			Assert.Empty(EngineHost.Exceptions);
		}
	}
}