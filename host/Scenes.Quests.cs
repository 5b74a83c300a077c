// The quests' part of scene 1: the quest runtime root, the dialogue screen and its activator, the library screen (quest list, card, detail panel).
using PeldaTia.Core;
using PeldaTia.Features.UI;
using PeldaTia.Framework.Tests;
using PrilaVo.Framework.Systems;
using PrilaVo.Framework.Systems.GameActionsSystem;
using PrilaVo.Framework.Systems.LeanTweenComponents;
using PrilaVo.Framework.Systems.News;
using PrilaVo.Framework.Systems.News.Activators;
using PrilaVo.Framework.Systems.Notifies;
using PrilaVo.Framework.Systems.Tutorial;
using RALTEVIK.UI;
using RALTEVIK.UI.Notifies;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using ScreenTypes = PeldaTia.Features.UI.UIController.ScreenTypes;

namespace Host
{
	public static partial class Scenes
	{
		// The notices a locked quest card raises (level too low, not its weekday).
		public const int QuestLevelLockNotifyId = 3010;
		/// <summary>
		/// Both lock notice ids are stored on the quest card prefab in QuestElementPrefab, under
		/// the card's closed-by-level and closed-by-day notify fields, so each card built from it
		/// raises the same two notices.
		/// </summary>
		public const int QuestDayLockNotifyId = 3011;

		/// <summary>
		/// Builds the dialogue screen, the level-up rewards screen, the dialogue activator, the
		/// library screen, the notify system and the quest runtime, then hands on to
		/// MarathonScreens, NewsScreens and TutorialOverlay in that order. TutorialScreens and
		/// TotemAndTrainingTutorials later look up "[Tutorial]" under root, so TutorialOverlay must
		/// already have run when they are called.
		/// </summary>
		static partial void QuestScreens(GameObject root, UIController controller)
		{
			// The quest runtime reads the player's data, which the boot scene loads before this one.
			if (PlayerDataManager.PlayerData != null)
			{
				// Without player data no QuestController exists at all. It is created with no
				// parent, so it sits at the scene's top level rather than under the UI root.
				new GameObject("[QuestController]").AddComponent<QuestController>();
			}

			GameObject dialog = AddScreen<UIScreen>(root, ScreenTypes.dialog).gameObject;
			GameObject panel = Ui("QuestDialogPanel", dialog);
			// The dialogue panel's replica parts, skip button and rewards panel are assigned by
			// field name below, so each string passed to Set must match a field of
			// QuestDialogPanel.
			QuestDialogPanel dialogPanel = panel.AddComponent<QuestDialogPanel>();
			GameObject replica = Ui("Replica", panel);
			// Each side string is both the child's name and the panel field it fills; "leftAvatar"
			// and "rightAvatar" each get an avatar with a Portrait image.
			foreach (string side in new[] { "leftAvatar", "rightAvatar" })
			{
				GameObject avatar = Ui(side, replica);
				Ui("Portrait", avatar).AddComponent<Image>();
				Set(dialogPanel, side, avatar);
			}
			Set(dialogPanel, "nameText", Ui("Name", replica).AddComponent<Text>());
			Set(dialogPanel, "replicaText", Ui("Text", replica).AddComponent<Text>());
			// The Next button is wired to the panel itself; it is not stored in a field, so the
			// panel only learns of it through this click.
			Ui("Next", replica).AddComponent<Button>().onClick.AddPersistentListener((UnityAction)dialogPanel.NextReplicaButton_OnClick);
			Set(dialogPanel, "replicaPanel", replica);
			Set(dialogPanel, "skipDialogButton", Ui("Skip", panel).AddComponent<Button>());
			GameObject rewards = Ui("QuestRewards", panel);
			// The rewards panel starts inactive, so the dialogue opens on the replicas and the
			// rewards show only once something activates this object.
			rewards.SetActive(false);
			LoadQuestRewards questRewards = rewards.AddComponent<LoadQuestRewards>();
			// RewardElementPrefab builds a new prefab on each call, so this panel, the level-up
			// screen and the possible-rewards list each hold a separate prefab.
			Set(questRewards, "_prefubRewardElement", RewardElementPrefab());
			Set(questRewards, "container", Ui("Container", rewards).GetComponent<RectTransform>());
			Button close = Ui("Close", rewards).AddComponent<Button>();
			close.onClick.AddPersistentListener((UnityAction)questRewards.CloseButton_OnClick);
			Set(questRewards, "closeButton", close);
			Set(dialogPanel, "rewardsPanel", questRewards);
			// The levels a quest's reward gained, shown at the rewards' first close; Close goes back to the rewards, whose next close really closes.
			GameObject levelUp = AddScreen<UIScreen>(root, ScreenTypes.levelUpRewardsMainMenu).gameObject;
			LoadLevelUpRewards levelUpRewards = Ui("Rewards", levelUp).AddComponent<LoadLevelUpRewards>();
			Set(levelUpRewards, "_prefubRewardElement", RewardElementPrefab());
			// Load runs each time the level-up screen starts rather than once here, so its reward
			// tiles are filled for the level gain current at that moment.
			levelUp.GetComponent<UIScreen>().OnScreenStarts.AddPersistentListener((UnityAction)levelUpRewards.Load);
			Ui("Close", levelUp).AddComponent<Button>().onClick.AddPersistentListener((UnityAction)controller.ToPreviousScreen);

			DialogControllerActivator activator = new GameObject("[DialogControllerActivator]").AddComponent<DialogControllerActivator>();
			Set(activator, "dialogPanel", dialogPanel);
			// The three screen types are OR-ed into one flags value, so the activator covers the
			// province, the map and the arena together.
			Set(activator, "targetScreens", ScreenTypes.province | ScreenTypes.map | ScreenTypes.arena);

			GameObject library = AddScreen<UIScreen>(root, ScreenTypes.libraryScreen).gameObject;
			LibraryScreen libraryScreen = library.AddComponent<LibraryScreen>();
			GameObject info = Ui("QuestInfoPanel", library);
			// The detail panel starts hidden; its Close button and the quest cards open and close
			// it.
			info.SetActive(false);
			QuestInfoPanel infoPanel = info.AddComponent<QuestInfoPanel>();
			Set(infoPanel, "nameText", Ui("Name", info).AddComponent<Text>());
			Set(infoPanel, "descriptionText", Ui("Description", info).AddComponent<Text>());
			Set(infoPanel, "progressText", Ui("Progress", info).AddComponent<Text>());
			Set(infoPanel, "progressSlider", Ui("ProgressBar", info).AddComponent<Slider>());
			Set(infoPanel, "dialogueButton", Ui("Dialogue", info).AddComponent<Button>());
			Set(Ui("PossibleRewards", info).AddComponent<LoadPossibleQuestRewards>(), "rewardElementPrefab", RewardElementPrefab());
			// GetComponentInChildren with true includes inactive objects, which is required here
			// because the info panel was deactivated above; without it the lookup would return
			// null.
			Set(infoPanel, "rewardsPanel", info.GetComponentInChildren<LoadPossibleQuestRewards>(true));
			// Close calls the library screen's open/close toggle, not a plain hide, so the library
			// screen keeps track of the panel's state.
			Ui("Close", info).AddComponent<Button>().onClick.AddPersistentListener((UnityAction)libraryScreen.OpenCloseQuestInfoPanel);
			Set(libraryScreen, "questInfoPanel", info);

			GameObject list = Ui("QuestList", library);
			QuestList questList = list.AddComponent<QuestList>();
			// Every card made from this prefab refers to the one info panel built above, so all
			// cards share a single detail view.
			Set(questList, "questElementPrefab", QuestElementPrefab(infoPanel));
			Set(questList, "scrollRect", list.AddComponent<ScrollRect>());
			Set(questList, "container", Ui("Container", list).GetComponent<RectTransform>());
			Set(questList, "autoScrollToCurrent", true);
			// targetCategories is a public field set directly; Story, Daily and PvP are combined
			// as flags, so the list shows quests of any of the three.
			questList.targetCategories = PeldaTia.QuestCategories.Story | PeldaTia.QuestCategories.Daily | PeldaTia.QuestCategories.PvP;

			GameObject notifies = Ui("[Notifies]", root);
			NotifySystem notifySystem = notifies.AddComponent<NotifySystem>();
			GameObject notify = Ui("Notify", notifies);
			// The single Notify element is a hidden template held by the NotifySystem.
			notify.SetActive(false);
			NotifyElement notifyElement = notify.AddComponent<NotifyElement>();
			Set(notifyElement, "icon", Ui("Icon", notify).AddComponent<Image>());
			Set(notifyElement, "title", Ui("Title", notify).AddComponent<Text>());
			Set(notifyElement, "description", Ui("Description", notify).AddComponent<Text>());
			Set(notifyElement, "actionButton", Ui("Action", notify).AddComponent<Button>());
			Set(notifySystem, "element", notifyElement);
			// Activate is not called during this build; it runs when the ActionInvoker's OnStart
			// event fires, after the notify element is assigned.
			notifies.AddComponent<ActionInvoker>().OnStart.AddPersistentListener((UnityAction)notifySystem.Activate);

			MarathonScreens(root, controller);
			NewsScreens(root);
			TutorialOverlay(root);
		}

		// The tutorial overlay: the dimming mask that passes clicks and drags to the step's target, the hints by side, and the arbiter.
		static void TutorialOverlay(GameObject root)
		{
			// The overlay's name "[Tutorial]" is the path that TutorialScreens and
			// TotemAndTrainingTutorials pass to Find, so renaming it breaks both.
			GameObject overlay = Ui("[Tutorial]", root);
			TutorialUIController tutorial = overlay.AddComponent<TutorialUIController>();
			GameObject mask = Ui("Mask", overlay);
			// The mask's CanvasGroup starts at alpha 0, so the dimming is invisible until
			// something raises it.
			mask.AddComponent<CanvasGroup>().alpha = 0;
			mask.AddComponent<RawImage>();
			mask.AddComponent<HighLightController>();
			foreach (string side in new[] { "Left", "Right", "Up", "Down" })
			{
				// Each hint is built with no parent and turned into a prefab. The field name is
				// made by concatenation: "Up" gives the object "HintUp" and the field
				// "_hintUpPrefub", so the four side strings must match the controller's fields.
				GameObject hint = Ui("Hint" + side, null);
				Ui("Text", hint).AddComponent<Text>();
				// The HintController is added to the prefab returned by MakePrefab, after the Text
				// child is in place, and that component is what the field receives.
				Set(tutorial, "_hint" + side + "Prefub", EngineHost.MakePrefab(hint).AddComponent<HintController>());
			}
			// The SystemsPrivilegesManager shares the overlay object with the tutorial controller.
			overlay.AddComponent<SystemsPrivilegesManager>();
		}

		// The rate-us news, added once the player has won enough PvP fights at a high enough level.
		public const int RateUsNewsId = 3034;

		static void NewsScreens(GameObject root)
		{
			GameObject news = AddScreen<UIScreen>(root, ScreenTypes.news).gameObject;
			NewsList list = Ui("NewsList", news).AddComponent<NewsList>();
			// The news cards are created under Container, and the ScrollSnap below finds the same
			// object again by that name.
			Set(list, "container", Ui("Container", list.gameObject).GetComponent<RectTransform>());
			// The cards page by page, a dot for each, turning every five seconds.
			list.gameObject.AddComponent<UnityEngine.UI.Extensions.ScrollSnap>().listContainerTransform = list.transform.Find("Container");
			ScrollRectPaginationHelper pages = list.gameObject.AddComponent<ScrollRectPaginationHelper>();
			// A 5-second scrollDelay turns the page every five seconds, with one dot per card
			// taken from the Dot prefab.
			Set(pages, "scrollDelay", 5f);
			Set(pages, "dotPrefab", EngineHost.MakePrefab(Ui("Dot", null)).AddComponent<Image>());
			Set(pages, "dotsContainer", Ui("Dots", news).GetComponent<RectTransform>());
			// The news card is built with no parent and becomes the list's prefab at the end,
			// after all its parts are attached.
			GameObject card = Ui("News", null);
			NewsElement element = card.AddComponent<NewsElement>();
			Set(element, "icon", Ui("Icon", card).AddComponent<Image>());
			Set(element, "nameText", Ui("Name", card).AddComponent<Text>());
			Set(element, "descriptionText", Ui("Description", card).AddComponent<Text>());
			Set(element, "shortAnounce", Ui("Announce", card).AddComponent<Text>());
			Set(element, "announceBanner", Ui("Banner", card).AddComponent<Image>());
			Button link = Ui("Link", card).AddComponent<Button>();
			Set(element, "actionButton", link);
			// The button's caption is a child of the Link button, so it moves and hides with the
			// button.
			Set(element, "actionButtonText", Ui("Text", link.gameObject).AddComponent<Text>());
			Set(element, "closeButton", Ui("Close", card).AddComponent<Button>());
			Set(list, "elementPrefab", EngineHost.MakePrefab(card).GetComponent<NewsElement>());

			GameObject system = Ui("[NewsSystem]", root);
			Set(system.AddComponent<NewsSystem>(), "newsList", list);
			// The rate-us activator exists only when player data is loaded. Its thresholds are 3
			// PvP wins and level 3, and the news it adds is profile RateUsNewsId.
			if (PlayerDataManager.PlayerData != null)
			{
				RateUsNewsActivator rateUs = system.AddComponent<RateUsNewsActivator>();
				Set(rateUs, "newsProfileId", RateUsNewsId);
				Set(rateUs, "pvpWinsCount", 3);
				Set(rateUs, "level", 3);
			}
		}

		// The daily-login marathon: its days, and the screen that grants the day's reward.
		public const int MarathonId = 303;

		static void MarathonScreens(GameObject root, UIController controller)
		{
			UIScreen marathon = AddScreen<UIScreen>(root, ScreenTypes.marathon);
			MarathonScreen marathonScreen = marathon.gameObject.AddComponent<MarathonScreen>();
			// CheckMarathons runs each time the marathon screen starts, and again when the
			// collected rewards are closed (see the last line of this method).
			marathon.OnScreenStarts.AddPersistentListener((UnityAction)marathonScreen.CheckMarathons);
			MarathonList days = Ui("Days", marathon.gameObject).AddComponent<MarathonList>();
			// The day list shows the marathon with profile id MarathonId.
			Set(days, "marathonProfileId", MarathonId);
			Set(days, "elementPrefab", MarathonElementPrefab());
			Set(days, "container", Ui("Container", days.gameObject).GetComponent<RectTransform>());
			// Collect does not grant anything itself; it switches to the marathonRewards screen,
			// where the collected list's own Collect button does.
			Ui("Collect", marathon.gameObject).AddComponent<Button>().onClick.AddPersistentListener((UnityAction)(() => controller.SwitchScreen(ScreenTypes.marathonRewards)));

			GameObject collected = AddScreen<UIScreen>(root, ScreenTypes.marathonRewards).gameObject;
			MarathonCollectedList collectedList = collected.AddComponent<MarathonCollectedList>();
			Set(collectedList, "elementPrefab", MarathonElementPrefab());
			Set(collectedList, "container", Ui("Container", collected).GetComponent<RectTransform>());
			GameObject rewards = Ui("Rewards", collected);
			// The rewards panel starts hidden. The collected list holds it as a GameObject, while
			// LoadMarathonRewards on the same object fills it.
			rewards.SetActive(false);
			Set(rewards.AddComponent<LoadMarathonRewards>(), "_prefubRewardElement", RewardElementPrefab());
			Set(collectedList, "rewardsPanel", rewards);
			Ui("Collect", collected).AddComponent<Button>().onClick.AddPersistentListener((UnityAction)collectedList.CollectButton_OnClick);
			// Closing the rewards calls CheckMarathons on the marathon screen instead of hiding
			// the panel directly, so the marathon state is rechecked after a collection.
			Ui("Close", rewards).AddComponent<Button>().onClick.AddPersistentListener((UnityAction)marathonScreen.CheckMarathons);
		}

		/// <summary>
		/// MarathonElementPrefab is called twice, once for the day list and once for the collected
		/// list, and each call yields a separate prefab.
		/// </summary>
		static MarathonElement MarathonElementPrefab()
		{
			GameObject go = Ui("MarathonDay", null);
			MarathonElement element = go.AddComponent<MarathonElement>();
			Set(element, "nameText", Ui("Name", go).AddComponent<Text>());
			Set(element, "icon", Ui("Icon", go).AddComponent<Image>());
			Set(element, "dayText", Ui("Day", go).AddComponent<Text>());
			GameObject got = Ui("Got", go);
			// The "Got" child is the collect button and starts hidden; MarathonElement decides
			// when to show it.
			got.SetActive(false);
			Set(element, "collectButton", got.AddComponent<Button>());
			Set(element, "descriptionButton", Ui("Description", go).AddComponent<Button>());
			Set(element, "rewardNameText", Ui("RewardName", go).AddComponent<Text>());
			Set(element, "rewardDescriptionText", Ui("RewardDescription", go).AddComponent<Text>());
			return EngineHost.MakePrefab(go).GetComponent<MarathonElement>();
		}

		// Scene 2's game actions, run once the menu starts: the quest dialogues waiting.
		static partial void QuestMainObjects()
		{
			// Both conditions are needed: without player data or an activator instance, none of
			// this is built, including the arena camera turn and the quest banner.
			if (PlayerDataManager.PlayerData == null || DialogControllerActivator.Instance == null)
			{
				return;
			}
			GameObject actions = new GameObject("[GameActions]");
			GameActionConsequenceController consequence = actions.AddComponent<GameActionConsequenceController>();
			// Execute is wired to the invoker's OnStart, so the consequence controller runs after
			// this setup rather than during it.
			actions.AddComponent<ActionInvoker>().OnStart.AddPersistentListener((UnityAction)consequence.Execute);
			GameObject dialogs = new GameObject("CheckDialogs");
			dialogs.transform.SetParent(actions.transform, false);
			// The CheckDialogs action is a child of "[GameActions]" and receives the activator
			// instance the guard above made sure exists.
			Set(dialogs.AddComponent<GACheckDialogs>(), "dialogControllerActivator", DialogControllerActivator.Instance);

			// Back on the map, the camera turns once to the veterans quest's arena while that quest is open.
			Set(new GameObject("[QuestLookOnArena]").AddComponent<QuestLookOnArena>(), "questID", VeteransQuestId);

			// The first story quest's banner on the map, raised once the quest is done.
			QuestFinishedEventHandler handler = new GameObject("[FirstBloodFinished]").AddComponent<QuestFinishedEventHandler>();
			// The banner is a child of the handler and starts active, because new GameObjects are
			// active; the handler's events then switch it on or off.
			GameObject banner = new GameObject("Banner");
			banner.transform.SetParent(handler.transform, false);
			// The literal 300 is the quest this handler watches.
			Set(handler, "questId", 300);
			UnityEvent complete = new UnityEvent(), incomplete = new UnityEvent();
			complete.AddPersistentListener((UnityAction)(() => banner.SetActive(true)));
			// OnComplete shows the banner and OnIncomplete hides it, so its visibility follows the
			// quest's state whichever event fires.
			incomplete.AddPersistentListener((UnityAction)(() => banner.SetActive(false)));
			Set(handler, "OnComplete", complete);
			Set(handler, "OnIncomplete", incomplete);
		}

		// An arena's quest markers: an icon over each character an open quest targets.
		static void BattleQuestMarkers()
		{
			// The marker prefab gets an Icon image child before the BattleUnitMarker is added, so
			// the marker component is added after its icon exists.
			GameObject marker = EngineHost.NewPrefab("BattleUnitMarker");
			Ui("Icon", marker).AddComponent<Image>();
			BattleUnitMarker unitMarker = marker.AddComponent<BattleUnitMarker>();
			// The marker's offset is set to 0.5.
			Set(unitMarker, "offset", 0.5f);
			Set(new GameObject("[BattleQuestMarkers]").AddComponent<BattleQuestMarkersController>(), "markerPrefab", unitMarker);
		}

		/// <summary>
		/// VeteransQuestId drives QuestLookOnArena. BuySwordQuestId is used both by the buy-sword
		/// tutorial and as the quest the training tutorial blocks. FirstFightQuestId drives the
		/// fighting tutorial.
		/// </summary>
		public const int VeteransQuestId = 3005;
		public const int BuySwordQuestId = 3036;
		public const int FirstFightQuestId = 3038;

		// The scripted tutorials, kept with the UI root, each pointing at the screens' own controls step by step.
		static partial void TutorialScreens(GameObject root, UIController controller)
		{
			// These lookups need the province, profile and fighting screens to be registered in
			// Screens before TutorialScreens runs.
			GameObject province = Screens[ScreenTypes.province];
			// Find paths below ("MainArmSlot", "ItemList/_scroll/Item") must exist under
			// Inventory; a missing one returns null, and the .gameObject access then throws.
			Transform inventory = Screens[ScreenTypes.profile].transform.Find("Inventory");
			GameObject hero = Ui("Hero", province);
			// This Hero button is the first buy-sword step. MainMenuBadges and the training
			// tutorial later find it by the name "Hero", so it must be created before either of
			// them runs.
			hero.AddComponent<Button>().onClick.AddPersistentListener((UnityAction)(() => controller.SwitchScreen(ScreenTypes.profile)));
			QuestBuySwordTA buySword = Ui("BuySwordTutorial", root.transform.Find("[Tutorial]").gameObject).AddComponent<QuestBuySwordTA>();
			Set(buySword, "tutorialType", PeldaTia.TutorialTypes.buySword);
			Set(buySword, "targetQuestID", BuySwordQuestId);
			// The steps run in array order: hero, main arm slot, first inventory item, a null
			// entry with no object, then the top bar's back button.
			Set(buySword, "stepsGameObjects", new[] { hero, inventory.Find("MainArmSlot").gameObject, inventory.Find("ItemList/_scroll/Item").gameObject, null, root.transform.Find("[TopBar]/BackButton").gameObject });

			// Transform.Find without a slash searches direct children only, so FightControls sits
			// directly under the fighting screen, and controls.parent is that screen.
			Transform controls = Screens[ScreenTypes.fighting].transform.Find("FightControls");
			FightingTA fighting = Ui("FightingTutorial", root.transform.Find("[Tutorial]").gameObject).AddComponent<FightingTA>();
			Set(fighting, "targetQuestID", FirstFightQuestId);
			// Block is looked up beside FightControls, on the fighting screen itself, not inside
			// the controls. The last step has no object.
			Set(fighting, "stepsGameObjects", new[] { controls.Find("Moving/Joystick").gameObject, controls.Find("Fighting/Attack").gameObject, controls.parent.Find("Block").gameObject, null });
			// MainMenuBadges must run before TotemAndTrainingTutorials, because the training
			// tutorial's hidden list finds province "Badges", which only MainMenuBadges creates.
			MainMenuBadges(province);
			TotemAndTrainingTutorials(root, controller, province);
		}

		public const int BuyTotemQuestId = 3041;
		public const int UseTotemQuestId = 3043;
		public const int StoryBattleQuestId = 3100;

		// The province's totems and training buttons with their tutorials, the story battle's tutorial on the map's first arena,
		// and the tester that highlights a list of controls.
		static void TotemAndTrainingTutorials(GameObject root, UIController controller, GameObject province)
		{
			GameObject tutorials = root.transform.Find("[Tutorial]").gameObject;
			GameObject back = root.transform.Find("[TopBar]/BackButton").gameObject;
			Transform bank = Screens[ScreenTypes.bankScreen].transform;
			// The bank's tab objects are named after their panel plus "Tab", so the totems panel's
			// tab is "TotemsTab". ShopScreens must therefore have run first.
			Button totemsTab = bank.Find("TotemsTab").GetComponent<Button>();
			GameObject totems = Ui("Totems", province);
			// The Totems button first switches to the bank screen and then invokes the tab's
			// click, which opens the totems panel in place of the default offers panel.
			totems.AddComponent<Button>().onClick.AddPersistentListener((UnityAction)(() =>
			{
				controller.SwitchScreen(ScreenTypes.bankScreen);
				totemsTab.onClick.Invoke();
			}));
			GameObject training = Ui("Training", province);
			training.AddComponent<Button>().onClick.AddPersistentListener((UnityAction)(() => controller.SwitchScreen(ScreenTypes.statUpgrades)));
			Transform upgrades = Screens[ScreenTypes.statUpgrades].transform;
			GameObject details = Ui("Details", upgrades.gameObject);
			Button detailsButton = details.AddComponent<Button>();
			// Details opens the stat details screen from the stat upgrades screen; the gate below
			// keeps it unusable until the training tutorial is done.
			detailsButton.onClick.AddPersistentListener((UnityAction)(() => controller.SwitchScreen(ScreenTypes.statDetails)));
			// The totems wait until the stat training has been learnt; the stat details are shown but not usable until then.
			TutorialGameObjectActivator totemsGate = province.AddComponent<TutorialGameObjectActivator>();
			Set(totemsGate, "tutorialType", PeldaTia.TutorialTypes.training);
			Set(totemsGate, "targetGameObjects", new System.Collections.Generic.List<GameObject> { totems });
			TutorialButtonActivator detailsGate = details.AddComponent<TutorialButtonActivator>();
			Set(detailsGate, "tutorialType", PeldaTia.TutorialTypes.training);
			Set(detailsGate, "targetButtons", new System.Collections.Generic.List<Button> { detailsButton });

			// Both totem tutorials share one layout. For example, totemFirst becomes
			// "totemFirstTutorial" with quest BuyTotemQuestId (3041), and totemSecond uses
			// UseTotemQuestId (3043). Their steps are the Totems button, an empty step, then Back.
			foreach (PeldaTia.TutorialTypes type in new[] { PeldaTia.TutorialTypes.totemFirst, PeldaTia.TutorialTypes.totemSecond })
			{
				FirstTotemTA totem = Ui(type + "Tutorial", tutorials).AddComponent<FirstTotemTA>();
				Set(totem, "tutorialType", type);
				Set(totem, "targetQuestID", type == PeldaTia.TutorialTypes.totemFirst ? BuyTotemQuestId : UseTotemQuestId);
				Set(totem, "stepsGameObjects", new[] { totems, null, back });
			}

			StartStoryBatleTA story = Ui("StoryBattleTutorial", tutorials).AddComponent<StartStoryBatleTA>();
			Set(story, "tutorialType", PeldaTia.TutorialTypes.storyBattle);
			Set(story, "targetQuestID", StoryBattleQuestId);
			// new GameObject[1] holds a single null, so the story battle tutorial has one step
			// with no object.
			Set(story, "stepsGameObjects", new GameObject[1]);

			// The same player-data condition guards MainMenuBadges, so whenever this branch runs,
			// province "Badges" exists for the hidden list below.
			if (PlayerDataManager.PlayerData != null)
			{
				Transform panel = upgrades.Find("Training");
				GoToTrainingScreenTA trainingTutorial = Ui("TrainingTutorial", tutorials).AddComponent<GoToTrainingScreenTA>();
				Set(trainingTutorial, "tutorialType", PeldaTia.TutorialTypes.training);
				// maxLevelLimit is 2; the comment below gives its link to the buy-sword reward.
				Set(trainingTutorial, "maxLevelLimit", 2);
				// The buy-sword quest's finish dialogue (and the experience of its reward, which would take the player past level 2) waits for the training.
				Set(trainingTutorial, "blockedQuest", BuySwordQuestId);
				// The training steps, in order: the Training button, the strength, dexterity and
				// vitality plus buttons, upgrade, fast upgrade, then Back. Each path must exist
				// under the Training panel of the stat upgrades screen.
				Set(trainingTutorial, "stepsGameObjects", new[] { training, panel.Find("StrengthSlot/plusButton").gameObject, panel.Find("DexteritySlot/plusButton").gameObject, panel.Find("VitalitySlot/plusButton").gameObject, panel.Find("upgradeButton").gameObject, panel.Find("fastUpgradeButton").gameObject, back });
				// The hidden list covers the Hero button, the cost label, the badges, the Totems
				// button and the Details button.
				Set(trainingTutorial, "hidedGameObjects", new[] { province.transform.Find("Hero").gameObject, panel.Find("Cost").gameObject, province.transform.Find("Badges").gameObject, totems, details });
			}

			GameObject tester = Ui("TutorialTester", tutorials);
			// The tester starts inactive; when enabled, it highlights the Training and Totems
			// buttons.
			tester.SetActive(false);
			Set(tester.AddComponent<TutorialTester>(), "_elementsTohighLight", new[] { training.GetComponent<RectTransform>(), totems.GetComponent<RectTransform>() });
		}

		// The main menu's badges (stat points, training, chests, totems, new equipment), pulsing; the hero button's LeanTweenScale pops it in.
		static void MainMenuBadges(GameObject province)
		{
			// Without player data no badges are built, and the hero button keeps no pop tween.
			if (PlayerDataManager.PlayerData == null)
			{
				return;
			}
			GameObject badges = Ui("Badges", province);
			// The badges object is inactive while its components are added and filled. In Unity,
			// Awake and OnEnable of components on an inactive object wait for activation, so they
			// run at the SetActive(true) below with every field already set.
			badges.SetActive(false);
			MainMenuNotificationsController notifications = badges.AddComponent<MainMenuNotificationsController>();
			foreach (string name in new[] { "freeStatPointsNotif", "trainingNotif", "avalaibleChestsNotif", "activeTotemsNotif" })
			{
				// Each badge is a Slider whose object name is also the controller field it fills.
				Set(notifications, name, Ui(name, badges).AddComponent<Slider>());
			}
			Set(notifications, "newEquipNotif", Ui("newEquipNotif", badges).GetComponent<RectTransform>());
			badges.SetActive(true);
			GameObject hero = province.transform.Find("Hero").gameObject;
			// The hero is deactivated and reactivated around adding LeanTweenScale, so the tween's
			// enable logic runs once its scale from 0.8 to 1 over 0.3 seconds is set, which pops
			// the button in.
			hero.SetActive(false);
			LeanTweenScale pop = hero.AddComponent<LeanTweenScale>();
			Set(pop, "startScale", Vector3.one * 0.8f);
			Set(pop, "endScale", Vector3.one);
			Set(pop, "time", 0.3f);
			hero.SetActive(true);
		}

		// A quest card: icon, name, progress, daily sticker and timer, the info, level-lock and ad-unlock buttons.
		static QuestElement QuestElementPrefab(QuestInfoPanel infoPanel)
		{
			// The card is built with no parent and turned into a prefab only at the end, so every
			// part below is inside the prefab.
			GameObject go = Ui("QuestElement", null);
			QuestElement element = go.AddComponent<QuestElement>();
			GameObject sticker = Ui("Sticker", go);
			Set(element, "completeSticker", sticker);
			// The sticker text is a child of the sticker, so hiding the complete sticker hides its
			// text too.
			Set(element, "stickerText", Ui("StickerText", sticker).AddComponent<Text>());
			Set(element, "infoBlock", Ui("Info", go));
			Button lockByLevel = Ui("LockByLevel", go).AddComponent<Button>();
			// The level-lock button carries a Text child that is not assigned to any field.
			Ui("Text", lockByLevel.gameObject).AddComponent<Text>();
			Set(element, "lockByLevelButton", lockByLevel);
			Set(element, "icon", Ui("Icon", go).AddComponent<Image>());
			Set(element, "nameText", Ui("Name", go).AddComponent<Text>());
			Set(element, "progressSlider", Ui("Progress", go).AddComponent<Slider>());
			Set(element, "progressCounter", Ui("Counter", go).AddComponent<Text>());
			Set(element, "questInfoButton", Ui("InfoButton", go).AddComponent<Button>());
			// questLockButton receives a plain GameObject, unlike lockByLevelButton and
			// unlockQuestAdsButton, which receive Button components.
			Set(element, "questLockButton", Ui("Lock", go));
			Set(element, "questInfoPanel", infoPanel);
			Set(element, "closedByLevelDailyQuestNotifyId", QuestLevelLockNotifyId);
			Set(element, "closedByDayDailyQuestNotifyId", QuestDayLockNotifyId);
			Set(element, "unlockQuestAdsButton", Ui("UnlockForAds", go).AddComponent<Button>());
			return EngineHost.MakePrefab(go).GetComponent<QuestElement>();
		}
	}
}
