/*
 * Tests of the meta game, each run on a fresh engine, data folder and statics set up by GameTest,
 * with tests run one at a time. Each test starts the game to the province screen and then acts
 * through button clicks, messages, direct player-data calls or objects built in the scene. It runs
 * frames with EngineHost and checks screens, texts and player data. Most tests end by asserting
 * that the engine recorded no exceptions.
 */
using System.Collections.Generic;
using System.Linq;
using com.ootii.Messages;
using PeldaTia;
using PeldaTia.Core;
using BattleGenerator;
using DZ_RPG_Engine;
using PeldaTia.Framework.Data.Profiles;
using PeldaTia.Framework.Data.Profiles.Items;
using PeldaTia.Framework.Data.Profiles.Units;
using PeldaTia.Framework.Data.Profiles.WorldMap;
using PeldaTia.Framework.Tests;
using PrilaVo.Framework.Data.Profiles.Marathons;
using PrilaVo.Framework.Systems;
using PrilaVo.Framework.Systems.GameActionsSystem;
using PrilaVo.Framework.Systems.News;
using PrilaVo.Framework.Systems.Notifies;
using PrilaVo.Framework.Systems.Tutorial;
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
	public class MetaTests : GameTest
	{
		/// <summary>
		/// Runs 20 frames after the switch so the province screen has settled before a test acts on
		/// it.
		/// </summary>
		static void StartGame()
		{
			StartToMainMenu();
			UI.SwitchScreen(ScreenTypes.province);
			EngineHost.Run(20);
		}

		/// <summary>
		/// Calls the Button's own click handler with an event on the current EventSystem, so no
		/// raycast is involved and the button's place on screen does not matter.
		/// </summary>
		static void Click(Transform button) => button.GetComponent<Button>().OnPointerClick(new PointerEventData(EventSystem.current));

		/// <summary>
		/// Makes a new GameObject named name under parent, keeping its local transform
		/// (worldPositionStays false), and adds the action T to it. The name is what the first test
		/// records when the action starts.
		/// </summary>
		static T Action<T>(GameObject parent, string name) where T : GameAction
		{
			GameObject go = new GameObject(name);
			go.transform.SetParent(parent.transform, false);
			return go.AddComponent<T>();
		}

		[Fact]
		public void GameActionsRunOneAfterAnotherAndThoseWhoseConditionsFailAreDropped()
		{
			StartGame();
			MarathonProfile marathon = EntityProfilesDb.GetProfile(Host.Scenes.MarathonId) as MarathonProfile;
			int progress = PlayerDataManager.GetMarathonProgress(marathon);
			List<string> started = new List<string>();
			GameActionConsequenceController controller = null;
			EngineHost.BuildObjects(() =>
			{
				GameObject root = new GameObject("[Actions]");
				controller = root.AddComponent<GameActionConsequenceController>();
				Action<GMDebugLog>(root, "Log");
				GAShowScreen library = Action<GAShowScreen>(root, "Library");
				Host.Scenes.Set(library, "targetScreenType", ScreenTypes.libraryScreen);
				Host.Scenes.Set(library, "conditions", new List<GameActionCondition> { library.gameObject.AddComponent<GCRewardsCondition>() });
				GameActionSequence sequence = Action<GameActionSequence>(root, "Sequence");
				// [Steps] is a separate root, not a child of [Actions]. The sequence reaches these
				// steps only through its actions list, and root.GetComponentsInChildren does not
				// find them, which is why the loop below adds them with Concat.
				GameObject steps = new GameObject("[Steps]");
				GAShowScreen settings = Action<GAShowScreen>(steps, "Settings");
				Host.Scenes.Set(settings, "targetScreenType", ScreenTypes.settings);
				GAAddMarathonsProgress skipped = Action<GAAddMarathonsProgress>(steps, "NoQuestRewards");
				Host.Scenes.Set(skipped, "conditions", new List<GameActionCondition> { skipped.gameObject.AddComponent<GCRewardsCondition>() });
				GAAddMarathonsProgress days = Action<GAAddMarathonsProgress>(steps, "Marathon");
				Host.Scenes.Set(days, "conditions", new List<GameActionCondition> { days.gameObject.AddComponent<GCCheckMarathonCondition>() });
				Host.Scenes.Set(sequence, "actions", new List<GameAction> { settings, skipped, days });
				// Every action on both roots records its GameObject's name when it starts, so
				// started holds the actions in the order they actually began.
				foreach (GameAction action in root.GetComponentsInChildren<GameAction>().Concat(steps.GetComponentsInChildren<GameAction>()))
				{
					action.OnStart += a => started.Add(((Component)a).name);
				}
			});
			// The Library action's condition is looked up by name after the build and set to Quest
			// rewards. Library's absence from the expected list below shows that this condition
			// fails.
			Host.Scenes.Set(controller.transform.Find("Library").GetComponent<GCRewardsCondition>(), "rewardType", RewardTypes.Quest);
			controller.Execute();
			EngineHost.Run(20);
			// Library and NoQuestRewards are missing because their reward conditions fail.
			// Marathon runs because its marathon check passes. Settings has no conditions, so it
			// runs and leaves the settings screen current, and the Marathon step adds one day of
			// progress.
			Assert.Equal(new[] { "Log", "Sequence", "Settings", "Marathon" }, started);
			Assert.Equal(ScreenTypes.settings, UI.CurrentScreen.ScreenType);
			Assert.Equal(progress + 1, PlayerDataManager.GetMarathonProgress(marathon));
			Assert.Empty(EngineHost.Exceptions);
		}

		[Fact]
		public void TheMarathonListsItsDaysAndCollectingGrantsTheDaysRewardOnce()
		{
			StartGame();
			MarathonProfile marathon = EntityProfilesDb.GetProfile(Host.Scenes.MarathonId) as MarathonProfile;
			Assert.True(PlayerDataManager.CheckMarathon(marathon));
			UI.SwitchScreen(ScreenTypes.marathon);
			EngineHost.Run(20);
			MarathonElement[] days = On(ScreenTypes.marathon, "Days/Container").GetComponentsInChildren<MarathonElement>();
			Assert.Equal(new[] { "1", "2", "3" }, days.Select(d => d.transform.Find("Day").GetComponent<Text>().text));
			Assert.Equal("You will get", days[0].transform.Find("RewardName").GetComponent<Text>().text);

			int hard = PlayerDataManager.GetCurrency(Currency.Hard);
			// One Collect pays every marathon that can be collected now, at 10 hard currency each.
			// For example, with two available the hard currency rises by 20.
			int available = EntityProfilesDb.GetProfiles<MarathonProfile>().Count(PlayerDataManager.CheckMarathon);
			Click(On(ScreenTypes.marathon, "Collect"));
			EngineHost.Run(20);
			Assert.Equal(ScreenTypes.marathonRewards, UI.CurrentScreen.ScreenType);
			Assert.Equal(hard + 10 * available, PlayerDataManager.GetCurrency(Currency.Hard));
			// The expected value is exactly 1, not progress + 1, because the fresh player's
			// marathon starts at no days taken.
			Assert.Equal(1, PlayerDataManager.GetMarathonProgress(marathon));
			// Once collected, the same marathon can no longer be checked. This is the "once" in
			// the test's name.
			Assert.False(PlayerDataManager.CheckMarathon(marathon));
			Click(On(ScreenTypes.marathonRewards, "Collect"));
			Assert.True(On(ScreenTypes.marathonRewards, "Rewards").GetComponentsInChildren<RewardElement>().Length > 0);
			Click(On(ScreenTypes.marathonRewards, "Rewards/Close"));
			Assert.Equal(ScreenTypes.province, UI.CurrentScreen.ScreenType);
			Assert.Empty(EngineHost.Exceptions);
		}

		[Fact]
		public void TheNewsListShowsOnlyNewsForTheLanguageTimeLevelAndListAndNewsMetADayBeforeGoes()
		{
			StartGame();
			NewsSystem.Instance.AddAllNews();
			NewsSystem.Instance.ShowNewsScreen();
			EngineHost.Run(20);
			Assert.Equal(ScreenTypes.news, UI.CurrentScreen.ScreenType);
			// The list is read from the NewsElement components under the container. Ids 3031 to
			// 3033 and 3035 were added by AddAllNews but filtered out of the list.
			int[] shown = On(ScreenTypes.news, "NewsList/Container").GetComponentsInChildren<NewsElement>().Select(n => n.Profile.Id).ToArray();
			Assert.Contains(3030, shown);
			Assert.Contains(Host.Scenes.RateUsNewsId, shown);
			Assert.DoesNotContain(3031, shown);
			Assert.DoesNotContain(3032, shown);
			Assert.DoesNotContain(3033, shown);
			Assert.DoesNotContain(3035, shown);

			NewsElement arena = On(ScreenTypes.news, "NewsList/Container").GetComponentsInChildren<NewsElement>().First(n => n.Profile.Id == 3030);
			Click(arena.transform.Find("Link"));
			// Application.OpenedUrls records each URL the link opened, so the last entry is the
			// one from this click.
			Assert.Equal("https://example.com/arena", Application.OpenedUrls.Last());
			// A day later the news already met is gone, the permanent one stays.
			PlayFabLogin.ServerDateTime = PlayFabLogin.ServerDateTime.AddDays(1);
			// Load is called by hand because advancing the server time alone does not rebuild the
			// list. The frame after it lets the list's elements update before they are read again.
			On(ScreenTypes.news, "NewsList").GetComponent<NewsList>().Load();
			EngineHost.Frame();
			shown = On(ScreenTypes.news, "NewsList/Container").GetComponentsInChildren<NewsElement>().Select(n => n.Profile.Id).ToArray();
			Assert.DoesNotContain(3030, shown);
			Assert.Contains(Host.Scenes.RateUsNewsId, shown);
			// Once the news system and its rate-us activator are gone, a battle that meets the activator's terms still ends and is saved.
			PlayerDataManager.PlayerData.PvpVictories = 3;
			var avatar = PlayerDataManager.GetPlayerAvatar();
			avatar.AddXp(avatar.GetXpRequired());
			avatar.AddXp(avatar.GetXpRequired());
			Object.Destroy(NewsSystem.Instance.gameObject);
			// Object.Destroy takes effect at the end of a frame, so this frame is needed for the
			// news system to be gone before the battle ends.
			EngineHost.Frame();
			StaticBattleGenerator.CurrentArena = EntityProfilesDb.GetProfile(110) as ArenaProfileBase;
			PlayerDataManager.EndBattle(new BattleResult(StaticBattleGenerator.CurrentArena, null, ArenaType.Content, 0, BattleResultType.Escape));
			// The escape must show up in the saved data even with the news system gone.
			Assert.Equal(1, ShopTests.Saved().PveEscapes);
			Assert.Empty(EngineHost.Exceptions);
		}

		[Fact]
		public void NoticesQueueByOrderShowOnTheirScreenWithTheirPlaceholdersFilled()
		{
			StartGame();
			// Both level notices use the same message with the placeholder "$0$". The day notice
			// is sent last.
			MessageDispatcher.SendMessageData("QuestLockedByLevel", new NotifyCustomData { Data = new Dictionary<string, object> { { "$0$", 5 } } });
			MessageDispatcher.SendMessageData("QuestLockedByLevel", new NotifyCustomData { Data = new Dictionary<string, object> { { "$0$", 7 } } });
			MessageDispatcher.SendMessageData("QuestLockedByDay", new NotifyCustomData { Data = new Dictionary<string, object> { { "$0$", "Friday" } } });
			// The notice is found on the [Notifies] object beside the screens, under their common
			// parent, not under any single screen.
			GameObject notice = Host.Scenes.Screens[ScreenTypes.empty].transform.parent.Find("[Notifies]/Notify").gameObject;
			Text description = notice.transform.Find("Description").GetComponent<Text>();
			EngineHost.Run(100);
			// Both notice texts contain "quest", so its absence means no notice was shown while on
			// the province screen.
			Assert.DoesNotContain("quest", description.text);
			UI.SwitchScreen(ScreenTypes.libraryScreen);
			// Within 10 frames of switching to the library, a notice must be showing. The first
			// one is the day notice even though it was sent last.
			RunUntil(() => notice.activeSelf && description.text.Contains("quest"), 10);
			Assert.Equal("This quest opens on Friday.", description.text);
			// Waits up to 300 frames for the first notice to hide or change before the next one is
			// expected.
			RunUntil(() => !notice.activeSelf || description.text != "This quest opens on Friday.", 300);
			RunUntil(() => notice.activeSelf, 10);
			// The notice that follows carries the later placeholder, 7, not 5.
			Assert.Equal("Reach level 7 to open this quest.", description.text);
			UI.SwitchScreen(ScreenTypes.province);
			// One frame after leaving for the province screen, the notice is already hidden.
			EngineHost.Frame();
			Assert.False(notice.activeSelf);
			Assert.Empty(EngineHost.Exceptions);
		}

		[Fact]
		public void ATutorialStartsOnItsScreenPassesTheClickOnItsTargetAndStaysCompletedAfterARestart()
		{
			StartGame();
			Button target = null, shop = null;
			EntityTutorialActivator tutorial = null;
			// The target is 100 by 100 around (300, 300). With RectTransform's default centred
			// pivot it covers 250 to 350 on both axes, so a click at (10, 10) misses it. The Shop
			// button is given a TutorialButtonActivator that targets itself.
			EngineHost.BuildObjects(() =>
			{
				GameObject province = Host.Scenes.Screens[ScreenTypes.province];
				target = Host.Scenes.Ui("FightHere", province).AddComponent<Button>();
				RectTransform rect = target.GetComponent<RectTransform>();
				rect.sizeDelta = new Vector2(100, 100);
				rect.position = new Vector3(300, 300, 0);
				shop = Host.Scenes.Ui("Shop", province).AddComponent<Button>();
				Host.Scenes.Set(shop.gameObject.AddComponent<TutorialButtonActivator>(), "targetButtons", new List<Button> { shop });
				tutorial = new GameObject("[FirstStepsTutorial]").AddComponent<EntityTutorialActivator>();
				Host.Scenes.Set(tutorial, "stepsGameObjects", new[] { target.gameObject });
			});
			UI.SwitchScreen(ScreenTypes.libraryScreen);
			EngineHost.Run(30);
			// On the library screen the tutorial does not start, because it belongs to the
			// province screen.
			Assert.Null(EntityTutorialActivator.CurrentTutorial);
			UI.SwitchScreen(ScreenTypes.province);
			RunUntil(() => EntityTutorialActivator.CurrentTutorial == tutorial, 100);
			EngineHost.Frame();
			// While the tutorial runs, the Shop button is disabled.
			Assert.False(shop.enabled);
			Transform mask = Host.Scenes.Screens[ScreenTypes.empty].transform.parent.Find("[Tutorial]/Mask");
			RunUntil(() => mask.GetComponent<CanvasGroup>().alpha == 1, 100);
			Assert.Contains("Tap to attack", Object.FindObjectsOfType<HintController>().Select(h => h.GetComponentInChildren<Text>().text));
			// A click on the mask outside the target does nothing; on the target it completes the step and the tutorial.
			EngineHost.Run(120);
			// This click lands outside the target's rect, and the tutorial must still be the
			// current one after it.
			ExecuteEvents.Execute(mask.gameObject, new PointerEventData(EventSystem.current) { position = new Vector2(10, 10) }, ExecuteEvents.pointerClickHandler);
			EngineHost.Frame();
			Assert.Equal(tutorial, EntityTutorialActivator.CurrentTutorial);
			// The count of analytics events is taken before the target click, so only the events
			// from completing the tutorial are inspected below.
			int logged = Firebase.Analytics.FirebaseAnalytics.Logged.Count;
			ExecuteEvents.Execute(mask.gameObject, new PointerEventData(EventSystem.current) { position = new Vector2(300, 300) }, ExecuteEvents.pointerClickHandler);
			RunUntil(() => TutorialController.IsTutorialCompleted(TutorialTypes.startFight), 10);
			EngineHost.Run(5);
			// Only the step that was shown is reported as stopped, not one past the last.
			List<string> stops = Firebase.Analytics.FirebaseAnalytics.Logged.Skip(logged).Select(e => e.Name).Where(n => n.EndsWith("_Stop")).ToList();
			Assert.Single(stops);
			Assert.EndsWith("_Step_0_Stop", stops[0]);
			Assert.Null(EntityTutorialActivator.CurrentTutorial);
			Assert.True(shop.enabled);
			// The save is needed because Restart keeps the data folder but resets the statics, so
			// the completion below can only come from the saved data.
			PlayerDataManager.Save();
			Assert.Empty(EngineHost.Exceptions);

			Restart();
			StartGame();
			Assert.True(TutorialController.IsTutorialCompleted(TutorialTypes.startFight));
		}

		[Fact]
		public void AWornItemsAbilityIsUsableWithFullRageAndOffDuringItsCooldownAndTheContainerCastsIt()
		{
			StartGame();
			AvatarProfileBase avatar = PlayerDataManager.GetPlayerAvatar();
			// Profile 3021 is added to the inventory and then equipped in the main arm from the
			// inventory slot it took.
			PlayerDataManager.AddItem(EntityProfilesDb.GetProfile(3021) as ItemProfileBase, 1);
			avatar.SetEquipment(EquipmentSlots.MainArm, avatar.GetInventorySlot(EntityProfilesDb.GetProfile(3021) as ItemProfileBase).Index);
			HumanCharacter human = new HumanCharacter(avatar);
			// With the item worn but rage not yet full, no active ability is offered.
			Assert.Empty(human.AbilitiesController.ActiveAbilitys);
			human.CurrentRage = human.MaxRage;
			Assert.Equal(ActiveAbilityType.lotOfCrits, human.AbilitiesController.ActiveAbilitys.Single().Profile.Ability.ActiveAbilityType);

			GameObject tpc = new GameObject("TPC");
			Animator animator = tpc.AddComponent<Animator>();
			ActiveAbilitiesContainer container = new ActiveAbilitiesContainer(tpc.transform);
			List<ActiveAbilityType> cast = new List<ActiveAbilityType>();
			container.OnAbilityExecute += type => { cast.Add(type); human.AbilitiesController.UseActiveAbility(type); };
			// Before the ability is added the container has nothing selected, so no cast is
			// reported.
			container.ExecuteSelected();
			Assert.Empty(cast);
			container.Add(ActiveAbilityType.lotOfCrits);
			float castAt = Time.time;
			container.ExecuteSelected();
			Assert.Equal(new[] { ActiveAbilityType.lotOfCrits }, cast);
			// Lowering the rage and filling it again makes the character check full rage anew. The
			// list stays empty because the cooldown started by the cast is still running.
			human.CurrentRage = human.MaxRage - 1;
			human.CurrentRage = human.MaxRage;
			Assert.Empty(human.AbilitiesController.ActiveAbilitys);

			// Once its cooldown is over, it is usable again.
			for (int i = 0; i < 2000 && human.AbilitiesController.ActiveAbilitys.Count == 0; i++)
			{
				EngineHost.Frame();
				// The 1 ms sleep lets time pass between frames. The loop allows up to 2000 frames
				// for the cooldown to end.
				System.Threading.Thread.Sleep(1);
			}
			Assert.Single(human.AbilitiesController.ActiveAbilitys);
			Assert.True(Time.time - castAt >= human.AbilitiesController.ActiveAbilitys[0].Profile.Ability.CoolDown);
			Assert.Empty(EngineHost.Exceptions);
		}

		[Fact]
		public void TheMainMenuBadgeForStatPointsShowsWhileThereArePointsToSpend()
		{
			StartGame();
			Transform badge = On(ScreenTypes.province, "Badges/freeStatPointsNotif");
			// All stat points are removed, whatever their number. The two frames after each change
			// let the badge update.
			PlayerDataManager.RemoveCurrency(Currency.Stats, PlayerDataManager.GetCurrency(Currency.Stats));
			EngineHost.Run(2);
			Assert.False(badge.gameObject.activeSelf);
			PlayerDataManager.AddCurrency(Currency.Stats, 1);
			EngineHost.Run(2);
			Assert.True(badge.gameObject.activeSelf);
			Assert.Empty(EngineHost.Exceptions);
		}

		[Fact]
		public void LeanTweenScaleGrowsItsObjectOnEnableAndCallsItsOnComplete()
		{
			StartGame();
			GameObject hero = On(ScreenTypes.province, "Hero").gameObject;
			int completed = 0;
			hero.GetComponent<PrilaVo.Framework.Systems.LeanTweenComponents.LeanTweenScale>().SetOnComplete(() => completed++);
			// Turning the object off and on runs its enable, which sets the scale to 0.8 at once.
			// Thirty frames later it is back at full size and onComplete has run exactly once.
			hero.SetActive(false);
			hero.SetActive(true);
			Assert.Equal(Vector3.one * 0.8f, hero.transform.localScale);
			EngineHost.Run(30);
			Assert.Equal(1, completed);
			Assert.Equal(Vector3.one, hero.transform.localScale);
		}
	}
}
