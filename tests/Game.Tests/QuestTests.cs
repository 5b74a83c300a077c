/*
 * Checks the quest life cycle: activation, counting targets from battle results, saving, rewards,
 * the dialogues shown in the menu, the quest library screen, and daily quests tied to a weekday.
 * StartGame loads the first scene and writes a day offset into the PlayFabLogin object; a nonzero
 * offset shifts the server date by that many days. It then waits for the main scene and the quest
 * controller before opening the province screen. Win settles a fight at once as a won content
 * battle with the given mob ids. Tests assert quest status, target progress, currency and the text
 * shown on the dialog and library screens.
 */
using System;
using System.Linq;
using BattleGenerator;
using PeldaTia;
using PeldaTia.Core;
using PeldaTia.Framework.Data.Profiles;
using PeldaTia.Framework.Data.Profiles.Items;
using PeldaTia.Framework.Data.Profiles.Units;
using PeldaTia.Framework.Data.Profiles.WorldMap;
using PeldaTia.Framework.Tests;
using PrilaVo.Framework.Systems;
using RALTEVIK.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using ScreenTypes = PeldaTia.Features.UI.UIController.ScreenTypes;

namespace Game.Tests
{
	public class QuestTests : GameTest
	{
		/// <summary>
		/// Profile ids of the quests these tests track.
		/// </summary>
		const int FirstBlood = 300, Letter = 3002, DailyBrawl = 3003;

		// From scene 0 to the menu of scene 2, the player's data loaded and the quest runtime started; then on the province screen.
		static void StartGame(int serverDaysOffset = 0)
		{
			EngineHost.LoadFirstScene();
			// Set on the login object straight after the first scene loads; the daily quest test
			// relies on this to land the server date on a Wednesday.
			Host.Scenes.Set(UnityEngine.Object.FindObjectOfType<PlayFabLogin>(), "daysOffset", serverDaysOffset);
			RunUntil(() => SceneManager.GetActiveScene().name == "Main" && QuestController.Instance != null, 2000);
			EngineHost.Run(5);
			GameManager.Instance.UIControl.SwitchScreen(ScreenTypes.province);
		}

		static ScreenTypes Current => GameManager.Instance.UIControl.CurrentScreen.ScreenType;

		static T Find<T>(ScreenTypes screen, string path) where T : Component => Host.Scenes.Screens[screen].transform.Find(path).GetComponent<T>();

		static void Click(Button button) => button.OnPointerClick(new PointerEventData(EventSystem.current));

		static void Win(int arenaId, params int[] mobs)
		{
			// The arena is set before the result is built, because BattleResult takes
			// StaticBattleGenerator.CurrentArena.
			StaticBattleGenerator.CurrentArena = EntityProfilesDb.GetProfile(arenaId) as ArenaProfileBase;
			PlayerDataManager.EndBattle(new BattleResult(StaticBattleGenerator.CurrentArena, mobs.Select(id => EntityProfilesDb.GetProfile(id) as MobProfileBase).ToList(), ArenaType.Content, 0, BattleResultType.Win));
		}

		[Fact]
		public void AStoryQuestActivatesCountsOnlyItsMobsFromWinsAndCompletesOnce()
		{
			PastTheFirstTutorials();
			StartGame();
			// After the first tutorials, FirstBlood is already active when the menu appears.
			Assert.Equal(QuestStatus.Active, PlayerDataManager.GetQuestStatus(FirstBlood));
			// Of mobs 130, 131 and 130, only the two of mob 130 count toward the target.
			Win(110, 130, 131, 130);
			Assert.Equal(2, PlayerDataManager.GetQuestTargetsProgress(FirstBlood)[0]);
			// A lost fight adds no progress, even against a target mob.
			PlayerDataManager.EndBattle(new BattleResult(StaticBattleGenerator.CurrentArena, new[] { EntityProfilesDb.GetProfile(130) as MobProfileBase }.ToList(), ArenaType.Content, 0, BattleResultType.Fail));
			Assert.Equal(2, PlayerDataManager.GetQuestTargetsProgress(FirstBlood)[0]);
			int completions = 0;
			// Subscribed only now, so the count covers just the completing win.
			PlayerDataManager.OnCompleteQuest += q => completions++;
			Win(110, 130, 130, 130);
			// Completed on the map, its finish dialogue closes it at once.
			Assert.Equal(QuestStatus.RewardReceived, PlayerDataManager.GetQuestStatus(FirstBlood));
			Assert.Equal(1, completions);
			// 2 + 3 mobs would make 5, but the progress stops at the target of 3.
			Assert.Equal(3, PlayerDataManager.GetQuestTargetsProgress(FirstBlood)[0]);
			Assert.Empty(EngineHost.Exceptions);
		}

		[Fact]
		public void ProgressIsSavedAndTrackedAgainAfterARestart()
		{
			StartGame();
			// Two of the three needed mobs.
			Win(110, 130, 130);
			PlayerDataManager.Save();
			Restart();
			StartGame();
			Assert.Equal(2, PlayerDataManager.GetQuestTargetsProgress(FirstBlood)[0]);
			Win(110, 130);
			// One more mob after the reload reaches 3 and completes the quest.
			Assert.Equal(QuestStatus.RewardReceived, PlayerDataManager.GetQuestStatus(FirstBlood));
			Assert.Empty(EngineHost.Exceptions);
		}

		[Fact]
		public void AQuestFinishedInBattleGrantsItsRewardsWithItsFinishDialogueInTheMenuThenALinkedQuestsDialoguesPlayLineByLine()
		{
			PastTheFirstTutorials();
			StartGame();
			Assert.Equal(QuestStatus.Locked, PlayerDataManager.GetQuestStatus(Letter));
			// Leaving the menu for the empty screen means the win completes the quest away from
			// the menu, so its finish dialogue waits for the reload below.
			GameManager.Instance.UIControl.SwitchScreen(ScreenTypes.empty);
			Win(110, 130, 130, 130);
			// Finishing FirstBlood activates the linked Letter quest.
			Assert.Equal(QuestStatus.Active, PlayerDataManager.GetQuestStatus(Letter));
			PlayerDataManager.GainedLevels = 0;
			// Taken after the win, so the 200 checked later is the reward granted with the finish
			// dialogue.
			int softBefore = PlayerDataManager.GetCurrency(Currency.Soft);

			// Back in the menu, the first quest's finish dialogue stays up, its rewards granted and shown; then the new quest's start dialogue.
			SceneManager.LoadScene("Main");
			RunUntil(() => Current == ScreenTypes.dialog, 100);
			Text name = Find<Text>(ScreenTypes.dialog, "QuestDialogPanel/Replica/Name");
			Text line = Find<Text>(ScreenTypes.dialog, "QuestDialogPanel/Replica/Text");
			Button next = Find<Button>(ScreenTypes.dialog, "QuestDialogPanel/Replica/Next");
			GameObject rewards = Host.Scenes.Screens[ScreenTypes.dialog].transform.Find("QuestDialogPanel/QuestRewards").gameObject;
			EngineHost.Run(20);
			Assert.Equal((ScreenTypes.dialog, "Three gladiators down. You fight like a true son of the arena."), (Current, line.text));
			// The reward is already granted and the quest closed while the finish line is still
			// showing.
			Assert.Equal((QuestStatus.RewardReceived, softBefore + 200), (PlayerDataManager.GetQuestStatus(FirstBlood), PlayerDataManager.GetCurrency(Currency.Soft)));
			Click(next);
			// Next on the finish line opens the rewards panel.
			Assert.True(rewards.activeSelf);
			Click(rewards.transform.Find("Close").GetComponent<Button>());
			Assert.Equal(("Lanista", "A letter was lost in the arena. Find it."), (name.text, line.text));
			Assert.Equal("lanista_portrait", Find<Image>(ScreenTypes.dialog, "QuestDialogPanel/Replica/leftAvatar/Portrait").sprite.name);
			// A line from the left speaker hides the right avatar.
			Assert.False(Host.Scenes.Screens[ScreenTypes.dialog].transform.Find("QuestDialogPanel/Replica/rightAvatar").gameObject.activeSelf);
			EngineHost.Run(20);
			Click(next);
			Assert.Equal(("Recruit", "I will look for it, master."), (name.text, line.text));
			Click(next);
			RunUntil(() => Current == ScreenTypes.province, 100);
			// The start dialogue is recorded as done once its two lines are dismissed.
			Assert.True(PlayerDataManager.QuestDialogCompleted(EntityProfilesDb.GetProfile(Letter) as PeldaTia.Framework.Data.Profiles.Quests.QuestProfileBase, DialogueOrders.OnStart));

			// Finding the letter completes it; its finish dialogue closes it with the rewards shown.
			EngineHost.Run(30);
			int soft = PlayerDataManager.GetCurrency(Currency.Soft);
			// Item 205 is the letter, and gaining it completes the quest.
			PlayerDataManager.AddItem(EntityProfilesDb.GetProfile(205) as ItemProfileBase, 1);
			RunUntil(() => Current == ScreenTypes.dialog, 100);
			Assert.Equal(QuestStatus.RewardReceived, PlayerDataManager.GetQuestStatus(Letter));
			Assert.Equal(soft + 200, PlayerDataManager.GetCurrency(Currency.Soft));
			Assert.Equal("Well done. Take your pay.", line.text);
			EngineHost.Run(20);
			Click(next);
			Assert.True(rewards.activeSelf);
			EngineHost.Frame();
			// One frame lets the rewards panel fill in its two reward elements.
			Assert.Equal(2, rewards.GetComponentsInChildren<RewardElement>().Length);
			Click(rewards.transform.Find("Close").GetComponent<Button>());
			RunUntil(() => Current == ScreenTypes.province, 100);
			Assert.Empty(EngineHost.Exceptions);
		}

		[Fact]
		public void TheLibraryListsTheCardsWithProgressLevelLockNoticeAndTheDetailPanelReplaysTheDialogue()
		{
			PastTheFirstTutorials();
			// The quest details open once the fight tutorial is done.
			PrilaVo.Framework.Systems.Tutorial.TutorialController.SetTutorialCompleted(TutorialTypes.fighting);
			StartGame();
			Win(110, 130, 130, 130);
			GameManager.Instance.UIControl.SwitchScreen(ScreenTypes.libraryScreen);
			Transform container = Host.Scenes.Screens[ScreenTypes.libraryScreen].transform.Find("QuestList/Container");
			EngineHost.Frame();
			// The list container is still hidden on the first frame and shows only after more
			// frames.
			Assert.False(container.gameObject.activeSelf);
			RunUntil(() => container.gameObject.activeSelf, 100);
			QuestElement[] cards = container.GetComponentsInChildren<QuestElement>();
			Assert.Equal(new[] { "First blood", "Find the letter", "The arena's call", "The veteran's trial" }, cards.Take(4).Select(c => c.transform.Find("Name").GetComponent<Text>().text).ToArray());
			// The second card is the Letter quest, activated by the win above and not yet found.
			Assert.Equal("0 / 1", cards[1].transform.Find("Counter").GetComponent<Text>().text);

			// A quest above the player's level shows its lock, whose notice names the level.
			Button levelLock = cards[3].transform.Find("LockByLevel").GetComponent<Button>();
			Assert.True(levelLock.gameObject.activeSelf);
			Assert.Equal("Requires level 5", levelLock.GetComponentInChildren<Text>().text);
			EngineHost.Run(20);
			Click(levelLock);
			GameObject notice = Host.Scenes.Screens[ScreenTypes.empty].transform.parent.Find("[Notifies]/Notify").gameObject;
			RunUntil(() => notice.activeSelf, 100);
			// The notice lives in the [Notifies] object beside the screens, not on the library
			// screen.
			Assert.Equal(("Quest locked", "Reach level 5 to open this quest."), (notice.transform.Find("Title").GetComponent<Text>().text, notice.transform.Find("Description").GetComponent<Text>().text));

			// The active quest's detail panel, and its start dialogue played again from there.
			Click(cards[1].transform.Find("InfoButton").GetComponent<Button>());
			Transform info = Host.Scenes.Screens[ScreenTypes.libraryScreen].transform.Find("QuestInfoPanel");
			Assert.True(info.gameObject.activeSelf);
			// The description of the active Letter quest adds a drop-chance note under its text.
			Assert.Equal(("Bring the letter back to the lanista.\nDrops by chance", "0 / 1"), (info.Find("Description").GetComponent<Text>().text, info.Find("Progress").GetComponent<Text>().text));
			// The possible rewards are filled in over a few frames.
			RunUntil(() => info.Find("PossibleRewards").GetComponentsInChildren<RewardElement>().Length == 2, 5);
			Click(info.Find("Dialogue").GetComponent<Button>());
			Assert.Equal(ScreenTypes.dialog, Current);
			EngineHost.Run(20);
			Click(Find<Button>(ScreenTypes.dialog, "QuestDialogPanel/Replica/Next"));
			// Two Next clicks cover the two start lines, then the dialogue returns to the library
			// screen.
			Click(Find<Button>(ScreenTypes.dialog, "QuestDialogPanel/Replica/Next"));
			Assert.Equal(ScreenTypes.libraryScreen, Current);
			Assert.Empty(EngineHost.Exceptions);
		}

		[Fact]
		public void ADailyQuestOpensOnItsWeekdayIsCancelledTheNextDayAndItsAdUnlockStaysOff()
		{
			// Days from today's UTC weekday to Wednesday; adding 7 before % 7 keeps the result in
			// 0..6. For example, on a Friday (5): (3 - 5 + 7) % 7 = 5.
			int toWednesday = ((int)DayOfWeek.Wednesday - (int)DateTime.UtcNow.DayOfWeek + 7) % 7;
			PastTheFirstTutorials();
			StartGame(toWednesday);
			Assert.Equal(DayOfWeek.Wednesday, PlayFabLogin.ServerDateTime.DayOfWeek);
			Assert.Equal(QuestStatus.Active, PlayerDataManager.GetQuestStatus(DailyBrawl));
			Win(110, 130, 130);
			// Two of mob 130 count toward the daily target.
			Assert.Equal(2, PlayerDataManager.GetQuestTargetsProgress(DailyBrawl)[0]);

			// Both the stored offset and the current server date move one day on, to Thursday.
			Host.Scenes.Set(UnityEngine.Object.FindObjectOfType<PlayFabLogin>(), "daysOffset", toWednesday + 1);
			PlayFabLogin.ServerDateTime = PlayFabLogin.ServerDateTime.AddDays(1);
			RunUntil(() => PlayerDataManager.GetQuestStatus(DailyBrawl) == QuestStatus.Locked, 100);
			QuestController.Instance.CheckQuestsActivation();
			// A second activation check on the next day does not reopen the quest.
			Assert.Equal(QuestStatus.Locked, PlayerDataManager.GetQuestStatus(DailyBrawl));

			// The quest list opens from the top bar's menu.
			Transform topBar = Host.Scenes.Screens[ScreenTypes.empty].transform.parent.Find("[TopBar]");
			Click(topBar.Find("MainMenuButton").GetComponent<Button>());
			Click(topBar.Find("MainMenuPanel/libraryScreen").GetComponent<Button>());
			Assert.Equal(ScreenTypes.libraryScreen, Current);
			Transform container = Host.Scenes.Screens[ScreenTypes.libraryScreen].transform.Find("QuestList/Container");
			RunUntil(() => container.gameObject.activeSelf, 100);
			EngineHost.Run(20);
			QuestElement daily = container.GetComponentsInChildren<QuestElement>().First(c => c.transform.Find("Name").GetComponent<Text>().text == "Daily brawl");
			// The card's sticker names the quest's weekday.
			Assert.Equal("Wednesday", daily.transform.Find("Sticker/StickerText").GetComponent<Text>().text);
			Click(daily.transform.Find("UnlockForAds").GetComponent<Button>());
			EngineHost.Run(5);
			// The ad unlock button leaves the daily quest locked.
			Assert.Equal(QuestStatus.Locked, PlayerDataManager.GetQuestStatus(DailyBrawl));
			Assert.Empty(EngineHost.Exceptions);
		}
	}
}
