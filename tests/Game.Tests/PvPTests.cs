/*
 * Tests the PvP features by driving the game's own screens and checking the server-side accounts
 * kept in PlayFabStore.Accounts, keyed by PlayFab id. The features covered are the published
 * fighter, the leaderboard and friends lists, random and listed duels against the opponent's AI,
 * the result counters and the group and weekly rewards. Opponents are made in one of two ways:
 * OtherPlayer uses direct client calls, and PlayedBefore runs the game under another device id on
 * the same data folder. Both switch back to the player's own account before returning. Each test
 * runs frames with RunUntil or EngineHost.Run until a condition holds, and ends by asserting that
 * the engine logged no exceptions.
 */
using System.Collections.Generic;
using System.Linq;
using BattleGenerator;
using PeldaTia;
using PeldaTia.Core;
using PeldaTia.Framework.Data.Profiles;
using PeldaTia.Framework.Data.Profiles.Units;
using PeldaTia.Framework.Data.Profiles.WorldMap;
using PlayFab;
using PlayFab.ClientModels;
using PrilaVo.Framework.Systems;
using RALTEVIK.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;
using ScreenTypes = PeldaTia.Features.UI.UIController.ScreenTypes;

namespace Game.Tests
{
	public class PvPTests : GameTest
	{
		// Another player of the title: logs in with its own id, gets a name and a rating, publishes a fighter through the game's
		// own extension if asked, then the player logs in again.
		static string OtherPlayer(string name, int rating, bool publish = true)
		{
			// The current synchronization context is kept and cleared for these client calls, then
			// restored at the end so the test's own context is back before any frame runs.
			System.Threading.SynchronizationContext context = System.Threading.SynchronizationContext.Current;
			System.Threading.SynchronizationContext.SetSynchronizationContext(null);
			// The custom id is the name itself and CreateAccount makes the account on first use,
			// so a later login with CustomId "Rival" and no CreateAccount reaches the same
			// account.
			PlayFabClientAPI.LoginWithCustomID(new LoginWithCustomIDRequest { CustomId = name, CreateAccount = true }, null, null);
			// Read right after the login, while the other account is current; after the switch
			// back this would be the player's id.
			string id = PlayFabStore.CurrentPlayFabId;
			PlayFabClientAPI.UpdateUserTitleDisplayName(new UpdateUserTitleDisplayNameRequest { DisplayName = name }, null, null);
			Rate(rating);
			if (publish)
			{
				// Runs while the other account is logged in, so the save lands on that account;
				// with publish false (the "Silent" player) the account has a rating and a name but
				// nothing saved by this call.
				PlayerDataPvPExtension.Save();
			}
			// Logging in with this device's id makes the player's own account current again, which
			// Me and later screens rely on.
			PlayFabClientAPI.LoginWithAndroidDeviceID(new LoginWithAndroidDeviceIDRequest { AndroidDeviceId = SystemInfo.deviceUniqueIdentifier }, null, null);
			System.Threading.SynchronizationContext.SetSynchronizationContext(context);
			return id;
		}

		// Another player first plays on this data folder under its own device id: its start logs it in and publishes its fighter;
		// if asked, it wins a random duel and goes back to the map.
		static string PlayedBefore(string deviceId, bool duels = false)
		{
			// The real id is kept so it can be put back at the end; StartMenu logs in with
			// whatever id SystemInfo holds.
			string mine = SystemInfo.deviceUniqueIdentifier;
			SystemInfo.deviceUniqueIdentifier = deviceId;
			if (duels)
			{
				// A duel needs the opening tutorials done first, so only that path skips them.
				PastTheFirstTutorials();
			}
			StartMenu();
			string id = PlayFabStore.CurrentPlayFabId;
			if (duels)
			{
				// Fight under MyRating starts a random duel, which Duel then fights and expects to
				// win.
				Open(ScreenTypes.leaderBoard).transform.Find("MyRating/Fight").GetComponent<Button>().onClick.Invoke();
				Assert.Equal(ScreenTypes.victory, Duel(true, out _));
				EngineHost.Run(50);
				// The victory screen is left through its level-up check button, which leads back
				// to the map.
				ExecuteEvents.Execute(Host.Scenes.Screens[ScreenTypes.victory].GetComponentInChildren<CheckLevelUpButton>().gameObject, new PointerEventData(null), ExecuteEvents.pointerClickHandler);
				// Waits up to 1000 frames for the Main scene with the leaderboard shown again, so
				// the duel's results have been handled before the restart.
				RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Main" && UI.CurrentScreen.ScreenType == ScreenTypes.leaderBoard, 1000);
				EngineHost.Run(150);
			}
			// Restart comes before the id is restored, so the player's next StartMenu begins a
			// fresh run under its own id.
			Restart();
			SystemInfo.deviceUniqueIdentifier = mine;
			return id;
		}

		// The duel the loader has found is fought: Fight, then the player swings (or stands) until the result screen, while the
		// opponent's own AI goes for the player.
		static ScreenTypes Duel(bool swing, out bool attacked)
		{
			Transform loader = Host.Scenes.Screens[ScreenTypes.pvpLoader].transform;
			// The loader's Fight button appears only once an opponent is loaded, so the wait needs
			// both the active screen and the button.
			RunUntil(() => loader.gameObject.activeInHierarchy && loader.Find("Fight").gameObject.activeSelf, 200);
			loader.Find("Fight").GetComponent<Button>().onClick.Invoke();
			// Two HumanAdapter objects mean both the player and the opponent stand in the arena.
			RunUntil(() => GG2WaveSpawner.CurrentBattleController != null && Object.FindObjectsOfType<AdapterRPGtoTPC.HumanAdapter>().Length == 2, 600);
			// Single throws unless exactly one AIController exists, so a duel with more or fewer
			// AI fighters fails here.
			TPC_Controller.AI.AIController enemy = Object.FindObjectsOfType<TPC_Controller.AI.AIController>().Single();
			bool seen = false;
			// The |= latches: once the opponent's active job has been an attack on the player's
			// transform, seen stays true. Every poll updates it before the && is checked, so the
			// predicate holds only when the attack was seen and a victory or fail screen is up.
			System.Func<bool> over = () => (seen |= enemy.ActiveJob is TPC_Controller.AI.AbstractAttackAiJob job && job.Target == TPC_Controller.TPCStaticActionListner.TPCTransform)
				&& (UI.CurrentScreen.ScreenType == ScreenTypes.victory || UI.CurrentScreen.ScreenType == ScreenTypes.fail);
			if (swing)
			{
				// Swing stops on the same predicate, so it ends together with the duel.
				BattleTests.Swing(over, 6000);
			}
			// When swing is false this is the only loop, and the player stands until the
			// opponent's AI ends the duel; otherwise it returns at once.
			RunUntil(over, 6000);
			attacked = seen;
			return UI.CurrentScreen.ScreenType;
		}

		// At the next start the player is past the training tutorial, which the duel's level-up opens and which holds the PvP
		// state checks while it runs.
		static void PastTheTraining() => PlayerDataManager.OnDataLoaded += () => PrilaVo.Framework.Systems.Tutorial.TutorialController.SetTutorialCompleted(TutorialTypes.training);

		// The rating the title's server keeps for the logged-in player.
		static void Rate(int rating)
		{
			PlayFabClientAPI.UpdatePlayerStatistics(new UpdatePlayerStatisticsRequest { Statistics = new List<StatisticUpdate> { new StatisticUpdate { StatisticName = "PvPRaiting", Value = rating } } }, null, null);
		}

		/// <summary>
		/// The stored account of whoever is logged in now, which is the player again after
		/// OtherPlayer or PlayedBefore returns.
		/// </summary>
		static StoredAccount Me => PlayFabStore.Accounts[PlayFabStore.CurrentPlayFabId];

		/// <summary>
		/// A missing path makes Find return null, and the GetComponent call then throws, failing
		/// the test at the wrong name.
		/// </summary>
		static string Text(Transform t, string path) => t.Find(path).GetComponent<Text>().text;

		static GameObject Open(ScreenTypes type)
		{
			// The top bar's MainMenuPanel has one button named after each screen type's enum name;
			// pressing it is how a player opens that screen.
			Host.Scenes.Screens[type].transform.parent.Find("[TopBar]/MainMenuPanel/" + type).GetComponent<Button>().onClick.Invoke();
			RunUntil(() => Host.Scenes.Screens[type].activeInHierarchy, 100);
			// Two more frames pass after the screen turns active before its children are read.
			EngineHost.Run(2);
			return Host.Scenes.Screens[type];
		}

		[Fact]
		public void EveryCloudSavePublishesThePlayersFighter()
		{
			ShopTests.OpenScreen(ScreenTypes.leaderBoard);
			// The fighter record must be public so other accounts can read it for their duels.
			Assert.Equal(UserDataPermission.Public, Me.Data["PvPPlayer"].Permission);
			PlayerDataManager.AddItem(PeldaTia.Framework.Data.Profiles.EntityProfilesDb.GetProfile(204) as PeldaTia.Framework.Data.Profiles.Items.ItemProfileBase, 1);
			string before = Me.Data["PvPPlayer"].Value;
			EngineHost.Run(110);
			PlayerDataManager.Save();
			// The item added at runtime must change the record at the next cloud save, not only at
			// publish time.
			Assert.NotEqual(before, Me.Data["PvPPlayer"].Value);
			Assert.Contains("\"IdDataBase\":1", Me.Data["PvPPlayer"].Value);
			Assert.Empty(EngineHost.Exceptions);
		}

		[Fact]
		public void TheLeaderboardListsEveryRatedPlayerAndTheOwnRating()
		{
			ShopTests.OpenScreen(ScreenTypes.province);
			// Rival at 1500 and Rookie at 40 bracket the player's 1200, so sorting by rating puts
			// the player in the middle.
			string rival = OtherPlayer("Rival", 1500);
			OtherPlayer("Rookie", 40);
			// Rival is also a friend, and the order below shows the friendship changes nothing
			// here.
			PlayFabClientAPI.AddFriend(new AddFriendRequest { FriendPlayFabId = rival }, null, null);
			Rate(1200);
			Transform board = Open(ScreenTypes.leaderBoard).transform;
			PvPLeadBoardSlot[] rows = board.GetComponentsInChildren<PvPLeadBoardSlot>();
			Assert.Equal(new[] { "Rival", Me.DisplayName, "Rookie" }, rows.Select(r => Text(r.transform, "Name")));
			Assert.Equal(new[] { "1", "2", "3" }, rows.Select(r => Text(r.transform, "Position")));
			Assert.Equal(new[] { "1500", "1200", "40" }, rows.Select(r => Text(r.transform, "Rating")));
			// 1500 and 1200 both show the "fighter" rank while 40 shows "newborn".
			Assert.Equal(new[] { "fighter", "fighter", "newborn" }, rows.Select(r => Text(r.transform, "Rank")));
			Assert.Equal(new[] { "place_1", "place_2", "place_3" }, rows.Select(r => r.transform.Find("RatingCounter").GetComponent<Image>().sprite.name));
			// Only other players' rows offer a duel; the player's own row, second, has its Duel
			// button hidden.
			Assert.Equal(new[] { true, false, true }, rows.Select(r => r.transform.Find("Duel").gameObject.activeSelf));
			Assert.EndsWith("1200", Text(board, "MyRating/Text"));
			Assert.Equal("1200", Text(board, "RatingButton/Value"));
			Assert.Empty(EngineHost.Exceptions);
		}

		[Fact]
		public void ANewPlayerSeesThePlayersBeforeHimAtTheFloorRatingOnceEachOpen()
		{
			// Both run the game once without being rated, so all three accounts sit at the 1000
			// floor.
			string[] others = { PlayedBefore("device-of-rival"), PlayedBefore("device-of-target") };
			StartMenu();
			Transform board = Open(ScreenTypes.leaderBoard).transform;
			PvPLeadBoardSlot[] rows = board.GetComponentsInChildren<PvPLeadBoardSlot>();
			Assert.Equal(new[] { "1000", "1000", "1000" }, rows.Select(r => Text(r.transform, "Rating")));
			// With every rating tied at 1000, the two earlier players come first and the player's
			// own row is last, with no Duel button.
			Assert.Equal(new[] { true, true, false }, rows.Select(r => r.transform.Find("Duel").gameObject.activeSelf));
			Assert.Equal(Me.DisplayName, Text(rows[2].transform, "Name"));
			Assert.EndsWith(": 1000", Text(board, "MyRating/Text"));
			Assert.Equal("1000", Text(board, "RatingButton/Value"));
			UI.SwitchScreen(ScreenTypes.province);
			RunUntil(() => !board.gameObject.activeInHierarchy, 100);
			Open(ScreenTypes.leaderBoard);
			// Reopening the board keeps three rows rather than adding the same players a second
			// time.
			Assert.Equal(3, board.GetComponentsInChildren<PvPLeadBoardSlot>().Length);
			Assert.Empty(EngineHost.Exceptions);
		}

		[Fact]
		public void ARandomDuelIsFoughtAgainstTheOpponentsAIAndCountedForBothLeavingTheMapAsItWas()
		{
			string rival = PlayedBefore("device-of-rival");
			PastTheFirstTutorials();
			StartMenu();
			StaticBattleGenerator.CurrentArena = EntityProfilesDb.GetProfile(110) as ArenaProfileBase;
			// A won content battle on arena 110 gives ArenaStatuses an entry, so the duel is
			// checked not to disturb it.
			PlayerDataManager.EndBattle(new BattleResult(StaticBattleGenerator.CurrentArena, new List<MobProfileBase>(), ArenaType.Content, 0, BattleResultType.Win));
			var arenas = PlayerDataManager.PlayerData.ArenaStatuses.Select(a => (a.Index, a.First, a.Second)).ToList();
			Open(ScreenTypes.leaderBoard).transform.Find("MyRating/Fight").GetComponent<Button>().onClick.Invoke();
			Assert.Equal(ScreenTypes.victory, Duel(true, out bool attacked));
			Assert.True(attacked);
			Assert.Equal(1, Me.Statistics["PvPVictories"]);
			// The loss is written to the rival's account even though the rival is not logged in.
			Assert.Equal(1, PlayFabStore.Accounts[rival].Statistics["PvPFails"]);
			Assert.Equal(1, ShopTests.Saved().PvpVictories);
			// Only entries whose profile is an arena are compared, against everything recorded
			// before the duel.
			Assert.Equal(arenas, PlayerDataManager.PlayerData.ArenaStatuses.Where(a => EntityProfilesDb.GetProfile(a.Index) is ArenaProfileBase).Select(a => (a.Index, a.First, a.Second)));
			Assert.Empty(EngineHost.Exceptions);
		}

		[Fact]
		public void ADuelFromAListedRowIsLostToTheOpponentsAIAndReportedAtItsNextStart()
		{
			string mine = SystemInfo.deviceUniqueIdentifier;
			PlayedBefore("device-of-rival");
			// The target wins a random duel against the rival, the only other player then, so it
			// starts this test with one victory.
			string target = PlayedBefore("device-of-target", true);
			PastTheFirstTutorials();
			StartMenu();
			Transform row = Open(ScreenTypes.leaderBoard).GetComponentsInChildren<PvPLeadBoardSlot>()[1].transform;
			Assert.Equal(PlayFabStore.Accounts[target].DisplayName, Text(row, "Name"));
			row.Find("Duel").GetComponent<Button>().onClick.Invoke();
			// A duel picked from a row has no gold reroll, unlike a random one.
			Assert.False(Host.Scenes.Screens[ScreenTypes.pvpLoader].transform.Find("RerollForGold").gameObject.activeSelf);
			// With swing false the player never strikes, so the opponent's AI wins.
			Assert.Equal(ScreenTypes.fail, Duel(false, out bool attacked));
			Assert.Equal(target, StaticBattleGenerator.PvpEnemiePlayfub.PlayFabId);
			Assert.True(attacked);
			Assert.Equal(1, Me.Statistics["PvPFails"]);
			// 2 = the target's own win while playing before plus this duel, which its fighter won
			// without it being logged in.
			Assert.Equal(2, PlayFabStore.Accounts[target].Statistics["PvPVictories"]);

			SystemInfo.deviceUniqueIdentifier = "device-of-target";
			Restart();
			// Set before StartMenu so the training tutorial does not hold the PvP state checks
			// that show the report.
			PastTheTraining();
			StartMenu();
			Text description = Host.Scenes.Screens[ScreenTypes.empty].transform.parent.Find("[Notifies]/Notify/Description").GetComponent<Text>();
			// "won 1 and lost 0" counts only what the fighter did while the target was away, here
			// the player's lost duel.
			RunUntil(() => description.gameObject.activeInHierarchy && description.text == "Your fighter won 1 and lost 0 duels.", 600);
			// The local data now holds both victories, the server count having been brought in at
			// load.
			Assert.Equal(2, PlayerDataManager.PlayerData.PvpVictories);
			SystemInfo.deviceUniqueIdentifier = mine;
			Assert.Empty(EngineHost.Exceptions);
		}

		[Fact]
		public void ARandomOpponentIsLoadedRerolledForGemsAndFought()
		{
			ShopTests.OpenScreen(ScreenTypes.province);
			string rival = OtherPlayer("Rival", 1500);
			// Silent has a rating but its fighter is not published, and the loader offers Rival.
			OtherPlayer("Silent", 1300, false);
			Rate(1200);
			Transform board = Open(ScreenTypes.leaderBoard).transform;
			board.Find("MyRating/Fight").GetComponent<Button>().onClick.Invoke();
			RunUntil(() => Host.Scenes.Screens[ScreenTypes.pvpLoader].activeInHierarchy, 100);
			Transform loader = Host.Scenes.Screens[ScreenTypes.pvpLoader].transform;
			RunUntil(() => loader.Find("Fight").gameObject.activeSelf, 20);
			Assert.Equal(Me.DisplayName, Text(loader, "Player/Name"));
			Assert.Equal("Rival", Text(loader, "Enemy/Name"));
			Assert.Equal("1500", Text(loader, "Enemy/Rating"));
			Assert.NotNull(loader.Find("Enemy/Preview").GetComponent<RawImage>().texture);
			Assert.NotNull(loader.Find("Player/Preview").GetComponent<RawImage>().texture);
			// The random opponent is saved, so a restart during loading would keep the same pick.
			Assert.Equal(rival, ShopTests.Saved().LastRandomPvpOpponentId);
			Assert.True(loader.Find("RerollForAds").gameObject.activeSelf);
			// Hard currency and the number of random-player searches are taken now to measure the
			// reroll against.
			int hard = PlayerDataManager.GetCurrency(Currency.Hard), searches = Me.Events.Count(e => e.Name == "CloudScript.GetRandomPvPPlayer");
			EngineHost.Run(110);
			loader.Find("RerollForGold").GetComponent<Button>().onClick.Invoke();
			// A gold reroll costs 15 hard currency, taken at once and saved too.
			Assert.Equal(hard - 15, PlayerDataManager.GetCurrency(Currency.Hard));
			Assert.Equal(hard - 15, ShopTests.Saved().Wallet.GetCurrencyAmount(Currency.Hard));
			// Exactly one more search is made per reroll; Rival comes back because it is the only
			// published opponent.
			Assert.Equal(searches + 1, Me.Events.Count(e => e.Name == "CloudScript.GetRandomPvPPlayer"));
			RunUntil(() => loader.Find("Fight").gameObject.activeSelf, 20);
			loader.Find("Fight").GetComponent<Button>().onClick.Invoke();
			Assert.Equal(rival, StaticBattleGenerator.PvpEnemiePlayfub.PlayFabId);
			Assert.Equal(ArenaMode.PvP, PlayerDataManager.GetCurrentArenaMode(StaticBattleGenerator.CurrentArena).Mode);
			// Starting the fight clears the saved random opponent, so the next Fight searches
			// afresh.
			Assert.Equal(string.Empty, PlayerDataManager.LastRandomPvpOpponentId);
			Assert.Empty(EngineHost.Exceptions);
		}

		[Fact]
		public void DuelResultsCountVictoriesFailsEscapesAndTheWinSeries()
		{
			ShopTests.OpenScreen(ScreenTypes.province);
			PlayerDataPvPExtension.OnPvPVictory("A");
			PlayerDataPvPExtension.OnPvPVictory("B");
			PlayerDataPvPExtension.OnPvPVictory("C");
			PlayerDataPvPExtension.OnPvPFail("D");
			PlayerDataPvPExtension.OnPvPEscape("E");
			Assert.Equal(3, PlayerDataManager.PlayerData.PvpVictories);
			Assert.Equal(1, PlayerDataManager.PlayerData.PvpFails);
			Assert.Equal(1, PlayerDataManager.PlayerData.PvpEscapes);
			// The fail and the escape end the series of three wins, leaving the current series at
			// 0.
			Assert.Equal(0, PlayerDataManager.PvpWinSeries);
			Assert.Equal(1.5f, PlayerDataManager.AveragePvpWinSeries);
			Assert.Equal(new[] { "OnPvPVictory", "OnPvPVictory", "OnPvPVictory", "OnPvPFail", "OnPvPEscape" },
				Me.Events.Where(e => e.Name.StartsWith("CloudScript.OnPvP")).Select(e => e.Name.Substring(12)));
			// The last event is the escape, and its body names the opponent passed in.
			Assert.Contains("\"enemieId\":\"E\"", Me.Events.Last().Body);
			Assert.Empty(EngineHost.Exceptions);
		}
	
		[Fact]
		public void TheGroupRewardComesOnceAfterADuelAndTheWeeklyOneAWeekLaterOnTheServerClock()
		{
			PlayedBefore("device-of-rival");
			PastTheFirstTutorials();
			StartMenu();
			EngineHost.Run(200);
			// -1 means the player has joined no reward group yet.
			Assert.Equal(-1, PlayerDataManager.PlayerData.PvpMaxJointedGroup);
			Open(ScreenTypes.leaderBoard).transform.Find("MyRating/Fight").GetComponent<Button>().onClick.Invoke();
			Assert.Equal(ScreenTypes.victory, Duel(true, out _));
			int soft = PlayerDataManager.GetCurrency(Currency.Soft);
			ExecuteEvents.Execute(Host.Scenes.Screens[ScreenTypes.victory].GetComponentInChildren<CheckLevelUpButton>().gameObject, new PointerEventData(null), ExecuteEvents.pointerClickHandler);
			RunUntil(() => PlayerDataManager.PlayerData.PvpMaxJointedGroup == 1, 1000);
			// Joining group 1 after the first duel pays entity 50 in an amount of 300.
			Assert.Contains(PlayerDataManager.GetLastArenaRewards(), r => r.EntityId == 50 && r.Amount == 300);
			int grouped = PlayerDataManager.GetCurrency(Currency.Soft);
			// At least 300, since other rewards of the same screens may add soft currency too.
			Assert.True(grouped >= soft + 300);
			EngineHost.Run(600);
			// 600 more frames bring no second payment, so the group reward comes only once.
			Assert.Equal(grouped, PlayerDataManager.GetCurrency(Currency.Soft));

			Restart();
			PastTheTraining();
			EngineHost.LoadFirstScene();
			// daysOffset 7 is set on the first scene's login before it runs, so the server clock
			// reads a week later at this start.
			Host.Scenes.Set(Object.FindObjectOfType<PlayFabLogin>(), "daysOffset", 7);
			RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Main" && GameManager.Instance != null && UI.CurrentScreen.ScreenType == ScreenTypes.province, 2000);
			EngineHost.Run(250);
			// The start alone pays nothing before the weekly screen is reached.
			Assert.Equal(grouped, PlayerDataManager.GetCurrency(Currency.Soft));
			// A week later the marathon's day and the news come up too: the player takes and closes them, as the host's person does.
			RunUntil(() =>
			{
				if (UI.CurrentScreen.ScreenType == ScreenTypes.marathon || UI.CurrentScreen.ScreenType == ScreenTypes.marathonRewards || UI.CurrentScreen.ScreenType == ScreenTypes.news)
				{
					Button[] buttons = UI.CurrentScreen.GetComponentsInChildren<Button>();
					(buttons.FirstOrDefault(b => b.name == "Close") ?? buttons.First(b => b.name == "Collect")).onClick.Invoke();
				}
				return UI.CurrentScreen.ScreenType == ScreenTypes.pvpWeklyReward;
			}, 1500);
			Assert.Contains(PlayerDataManager.GetLastArenaRewards(), r => r.EntityId == 50 && r.Amount == 300);
			Assert.True(PlayerDataManager.GetCurrency(Currency.Soft) >= grouped + 300);
			EngineHost.Run(2);
			// The weekly screen shows one RewardElement for each reward granted.
			Assert.Equal(PlayerDataManager.GetLastArenaRewards().Count, Host.Scenes.Screens[ScreenTypes.pvpWeklyReward].GetComponentsInChildren<RewardElement>().Length);
			Assert.Empty(EngineHost.Exceptions);
		}

		[Fact]
		public void FriendsAreListedByRatingAndFacebookFriendsNeedALinkThatFails()
		{
			ShopTests.OpenScreen(ScreenTypes.province);
			string pal = OtherPlayer("Pal", 1300), rival = OtherPlayer("Rival", 1500);
			PlayFabClientAPI.AddFriend(new AddFriendRequest { FriendPlayFabId = pal }, null, null);
			PlayFabClientAPI.AddFriend(new AddFriendRequest { FriendPlayFabId = rival }, null, null);
			Transform socials = Open(ScreenTypes.socials).transform;
			// Pal is added first, yet Rival at 1500 is listed above Pal at 1300.
			Assert.Equal(new[] { "Rival", "Pal" }, socials.Find("AllFriends").GetComponentsInChildren<PvPLeadBoardSlot>().Select(r => Text(r.transform, "Name")));
			Assert.Equal(new[] { "1", "2" }, socials.Find("AllFriends").GetComponentsInChildren<PvPLeadBoardSlot>().Select(r => Text(r.transform, "Position")));
			GameObject connect = socials.Find("FacebookFriends/ConnectPanel").gameObject;
			Assert.True(connect.activeSelf);
			connect.transform.Find("Connect").GetComponent<Button>().onClick.Invoke();
			socials.Find("LinkFacebook").GetComponent<LinkFacebookBtn>().OnPointerClick(null);
			// Both the panel's Connect and the LinkFacebook button start a Facebook login, so two
			// requests are made.
			Assert.Equal(2, Facebook.Unity.FB.LoginRequests.Count);
			Assert.Equal(new[] { "public_profile", "email", "user_friends" }, Facebook.Unity.FB.LoginRequests[0]);
			Assert.True(connect.activeSelf);
			// Neither login completes, so the account stays unlinked and the panel stays up.
			Assert.Null(Me.FacebookId);
			Assert.Empty(EngineHost.Exceptions);
		}

		[Fact]
		public void ALinkedPlayerSeesOnlyFriendsLinkedToFacebook()
		{
			ShopTests.OpenScreen(ScreenTypes.province);
			string pal = OtherPlayer("Pal", 1300), rival = OtherPlayer("Rival", 1500);
			// Same context handling as in OtherPlayer, around the logins that link Rival and then
			// the player to Facebook.
			System.Threading.SynchronizationContext context = System.Threading.SynchronizationContext.Current;
			System.Threading.SynchronizationContext.SetSynchronizationContext(null);
			// No CreateAccount: the Rival account made by OtherPlayer above is reused.
			PlayFabClientAPI.LoginWithCustomID(new LoginWithCustomIDRequest { CustomId = "Rival" }, null, null);
			PlayFabClientAPI.LinkFacebookAccount(new LinkFacebookAccountRequest { AccessToken = "fb-rival" }, null, null);
			PlayFabClientAPI.LoginWithAndroidDeviceID(new LoginWithAndroidDeviceIDRequest { AndroidDeviceId = SystemInfo.deviceUniqueIdentifier }, null, null);
			PlayFabClientAPI.LinkFacebookAccount(new LinkFacebookAccountRequest { AccessToken = "fb-me" }, null, null);
			PlayFabClientAPI.AddFriend(new AddFriendRequest { FriendPlayFabId = pal }, null, null);
			PlayFabClientAPI.AddFriend(new AddFriendRequest { FriendPlayFabId = rival }, null, null);
			System.Threading.SynchronizationContext.SetSynchronizationContext(context);
			Transform socials = Open(ScreenTypes.socials).transform;
			Assert.False(socials.Find("FacebookFriends/ConnectPanel").gameObject.activeSelf);
			// Pal is a friend but not linked, so only Rival is listed among Facebook friends.
			Assert.Equal(new[] { "Rival" }, socials.Find("FacebookFriends").GetComponentsInChildren<PvPLeadBoardSlot>().Select(r => Text(r.transform, "Name")));
			Assert.Empty(EngineHost.Exceptions);
		}
	}
}
