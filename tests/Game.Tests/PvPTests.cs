using System.Collections.Generic;
using System.Linq;
using BattleGenerator;
using PeldaTia;
using PeldaTia.Core;
using PlayFab;
using PlayFab.ClientModels;
using PrilaVo.Framework.Systems;
using RALTEVIK.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ScreenTypes = PeldaTia.Features.UI.UIController.ScreenTypes;

namespace Game.Tests
{
	public class PvPTests : GameTest
	{
		// Another player of the title: logs in with its own id, gets a name and a rating, publishes a fighter through the game's
		// own extension if asked, then the player logs in again.
		static string OtherPlayer(string name, int rating, bool publish = true)
		{
			System.Threading.SynchronizationContext context = System.Threading.SynchronizationContext.Current;
			System.Threading.SynchronizationContext.SetSynchronizationContext(null);
			PlayFabClientAPI.LoginWithCustomID(new LoginWithCustomIDRequest { CustomId = name, CreateAccount = true }, null, null);
			string id = PlayFabStore.CurrentPlayFabId;
			PlayFabClientAPI.UpdateUserTitleDisplayName(new UpdateUserTitleDisplayNameRequest { DisplayName = name }, null, null);
			Rate(rating);
			if (publish)
			{
				PlayerDataPvPExtension.Save();
			}
			PlayFabClientAPI.LoginWithAndroidDeviceID(new LoginWithAndroidDeviceIDRequest { AndroidDeviceId = SystemInfo.deviceUniqueIdentifier }, null, null);
			System.Threading.SynchronizationContext.SetSynchronizationContext(context);
			return id;
		}

		// The rating the title's server keeps for the logged-in player.
		static void Rate(int rating)
		{
			PlayFabClientAPI.UpdatePlayerStatistics(new UpdatePlayerStatisticsRequest { Statistics = new List<StatisticUpdate> { new StatisticUpdate { StatisticName = "PvPRaiting", Value = rating } } }, null, null);
		}

		static StoredAccount Me => PlayFabStore.Accounts[PlayFabStore.CurrentPlayFabId];

		static string Text(Transform t, string path) => t.Find(path).GetComponent<Text>().text;

		static GameObject Open(ScreenTypes type)
		{
			Host.Scenes.Screens[type].transform.parent.Find("[TopBar]/MainMenuPanel/" + type).GetComponent<Button>().onClick.Invoke();
			RunUntil(() => Host.Scenes.Screens[type].activeInHierarchy, 100);
			EngineHost.Run(2);
			return Host.Scenes.Screens[type];
		}

		[Fact]
		public void EveryCloudSavePublishesThePlayersFighter()
		{
			ShopTests.OpenScreen(ScreenTypes.leaderBoard);
			Assert.Equal(UserDataPermission.Public, Me.Data["PvPPlayer"].Permission);
			PlayerDataManager.AddItem(PeldaTia.Framework.Data.Profiles.EntityProfilesDb.GetProfile(204) as PeldaTia.Framework.Data.Profiles.Items.ItemProfileBase, 1);
			string before = Me.Data["PvPPlayer"].Value;
			EngineHost.Run(110);
			PlayerDataManager.Save();
			Assert.NotEqual(before, Me.Data["PvPPlayer"].Value);
			Assert.Contains("\"IdDataBase\":1", Me.Data["PvPPlayer"].Value);
			Assert.Empty(EngineHost.Exceptions);
		}

		[Fact]
		public void TheLeaderboardListsEveryRatedPlayerAndTheOwnRating()
		{
			ShopTests.OpenScreen(ScreenTypes.province);
			string rival = OtherPlayer("Rival", 1500);
			OtherPlayer("Rookie", 40);
			PlayFabClientAPI.AddFriend(new AddFriendRequest { FriendPlayFabId = rival }, null, null);
			Rate(1200);
			Transform board = Open(ScreenTypes.leaderBoard).transform;
			PvPLeadBoardSlot[] rows = board.GetComponentsInChildren<PvPLeadBoardSlot>();
			Assert.Equal(new[] { "Rival", Me.DisplayName, "Rookie" }, rows.Select(r => Text(r.transform, "Name")));
			Assert.Equal(new[] { "1", "2", "3" }, rows.Select(r => Text(r.transform, "Position")));
			Assert.Equal(new[] { "1500", "1200", "40" }, rows.Select(r => Text(r.transform, "Rating")));
			Assert.Equal(new[] { "fighter", "fighter", "newborn" }, rows.Select(r => Text(r.transform, "Rank")));
			Assert.Equal(new[] { "place_1", "place_2", "place_3" }, rows.Select(r => r.transform.Find("RatingCounter").GetComponent<Image>().sprite.name));
			Assert.Equal(new[] { true, false, true }, rows.Select(r => r.transform.Find("Duel").gameObject.activeSelf));
			Assert.EndsWith("1200", Text(board, "MyRating/Text"));
			Assert.Equal("1200", Text(board, "RatingButton/Value"));
			Assert.Empty(EngineHost.Exceptions);
		}

		[Fact]
		public void ARandomOpponentIsLoadedRerolledForGemsAndFought()
		{
			ShopTests.OpenScreen(ScreenTypes.province);
			string rival = OtherPlayer("Rival", 1500);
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
			Assert.Equal(rival, ShopTests.Saved().LastRandomPvpOpponentId);
			Assert.False(loader.Find("RerollForAds").gameObject.activeSelf);
			int hard = PlayerDataManager.GetCurrency(Currency.Hard), searches = Me.Events.Count(e => e.Name == "CloudScript.GetRandomPvPPlayer");
			EngineHost.Run(110);
			loader.Find("RerollForGold").GetComponent<Button>().onClick.Invoke();
			Assert.Equal(hard - 15, PlayerDataManager.GetCurrency(Currency.Hard));
			Assert.Equal(hard - 15, ShopTests.Saved().Wallet.GetCurrencyAmount(Currency.Hard));
			Assert.Equal(searches + 1, Me.Events.Count(e => e.Name == "CloudScript.GetRandomPvPPlayer"));
			RunUntil(() => loader.Find("Fight").gameObject.activeSelf, 20);
			loader.Find("Fight").GetComponent<Button>().onClick.Invoke();
			Assert.Equal(rival, StaticBattleGenerator.PvpEnemiePlayfub.PlayFabId);
			Assert.Equal(ArenaMode.PvP, PlayerDataManager.GetCurrentArenaMode(StaticBattleGenerator.CurrentArena).Mode);
			Assert.Equal(string.Empty, PlayerDataManager.LastRandomPvpOpponentId);
			Assert.Empty(EngineHost.Exceptions);
		}

		[Fact]
		public void APlayerFromTheLeaderboardIsChallengedToADuel()
		{
			ShopTests.OpenScreen(ScreenTypes.province);
			OtherPlayer("Rival", 1500);
			string target = OtherPlayer("Target", 1400);
			Rate(1200);
			Transform board = Open(ScreenTypes.leaderBoard).transform;
			board.GetComponentsInChildren<PvPLeadBoardSlot>()[1].transform.Find("Duel").GetComponent<Button>().onClick.Invoke();
			RunUntil(() => Host.Scenes.Screens[ScreenTypes.pvpLoader].activeInHierarchy, 100);
			Transform loader = Host.Scenes.Screens[ScreenTypes.pvpLoader].transform;
			RunUntil(() => loader.Find("Fight").gameObject.activeSelf, 20);
			Assert.Equal("Target", Text(loader, "Enemy/Name"));
			Assert.False(loader.Find("RerollForGold").gameObject.activeSelf);
			loader.Find("Fight").GetComponent<Button>().onClick.Invoke();
			Assert.Equal(target, StaticBattleGenerator.PvpEnemiePlayfub.PlayFabId);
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
			Assert.Equal(0, PlayerDataManager.PvpWinSeries);
			Assert.Equal(1.5f, PlayerDataManager.AveragePvpWinSeries);
			Assert.Equal(new[] { "OnPvPVictory", "OnPvPVictory", "OnPvPVictory", "OnPvPFail", "OnPvPEscape" },
				Me.Events.Where(e => e.Name.StartsWith("CloudScript.OnPvP")).Select(e => e.Name.Substring(12)));
			Assert.Contains("\"enemieId\":\"E\"", Me.Events.Last().Body);
			Assert.Empty(EngineHost.Exceptions);
		}
	
		[Fact]
		public void TheGroupRewardComesAfterAFightAndTheWeeklyOneAWeekLater()
		{
			PastTheFirstTutorials();
			ShopTests.OpenScreen(ScreenTypes.leaderBoard);
			Rate(1200);
			int soft = PlayerDataManager.GetCurrency(Currency.Soft);
			EngineHost.Run(200);
			Assert.Equal(-1, PlayerDataManager.PlayerData.PvpMaxJointedGroup);
			PlayerDataManager.PlayerData.PvpVictories = 1;
			RunUntil(() => PlayerDataManager.PlayerData.PvpMaxJointedGroup == 1, 200);
			Assert.Equal(soft + 300, PlayerDataManager.GetCurrency(Currency.Soft));
			PlayerDataManager.PlayerData.PvpLastDailyRewardTime = PlayFabLogin.ServerDateTime.AddDays(-8);
			GameManager.Instance.UIControl.SwitchScreen(ScreenTypes.province);
			RunUntil(() => GameManager.Instance.UIControl.CurrentScreen.ScreenType == ScreenTypes.pvpWeklyReward, 500);
			Assert.Contains(PlayerDataManager.GetLastArenaRewards(), r => r.EntityId == 50 && r.Amount == 300);
			Assert.True(PlayerDataManager.GetCurrency(Currency.Soft) >= soft + 600);
			EngineHost.Run(2);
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
			Assert.Equal(new[] { "Rival", "Pal" }, socials.Find("AllFriends").GetComponentsInChildren<PvPLeadBoardSlot>().Select(r => Text(r.transform, "Name")));
			Assert.Equal(new[] { "1", "2" }, socials.Find("AllFriends").GetComponentsInChildren<PvPLeadBoardSlot>().Select(r => Text(r.transform, "Position")));
			GameObject connect = socials.Find("FacebookFriends/ConnectPanel").gameObject;
			Assert.True(connect.activeSelf);
			connect.transform.Find("Connect").GetComponent<Button>().onClick.Invoke();
			socials.Find("LinkFacebook").GetComponent<LinkFacebookBtn>().OnPointerClick(null);
			Assert.Equal(2, Facebook.Unity.FB.LoginRequests.Count);
			Assert.Equal(new[] { "public_profile", "email", "user_friends" }, Facebook.Unity.FB.LoginRequests[0]);
			Assert.True(connect.activeSelf);
			Assert.Null(Me.FacebookId);
			Assert.Empty(EngineHost.Exceptions);
		}

		[Fact]
		public void ALinkedPlayerSeesOnlyFriendsLinkedToFacebook()
		{
			ShopTests.OpenScreen(ScreenTypes.province);
			string pal = OtherPlayer("Pal", 1300), rival = OtherPlayer("Rival", 1500);
			System.Threading.SynchronizationContext context = System.Threading.SynchronizationContext.Current;
			System.Threading.SynchronizationContext.SetSynchronizationContext(null);
			PlayFabClientAPI.LoginWithCustomID(new LoginWithCustomIDRequest { CustomId = "Rival" }, null, null);
			PlayFabClientAPI.LinkFacebookAccount(new LinkFacebookAccountRequest { AccessToken = "fb-rival" }, null, null);
			PlayFabClientAPI.LoginWithAndroidDeviceID(new LoginWithAndroidDeviceIDRequest { AndroidDeviceId = SystemInfo.deviceUniqueIdentifier }, null, null);
			PlayFabClientAPI.LinkFacebookAccount(new LinkFacebookAccountRequest { AccessToken = "fb-me" }, null, null);
			PlayFabClientAPI.AddFriend(new AddFriendRequest { FriendPlayFabId = pal }, null, null);
			PlayFabClientAPI.AddFriend(new AddFriendRequest { FriendPlayFabId = rival }, null, null);
			System.Threading.SynchronizationContext.SetSynchronizationContext(context);
			Transform socials = Open(ScreenTypes.socials).transform;
			Assert.False(socials.Find("FacebookFriends/ConnectPanel").gameObject.activeSelf);
			Assert.Equal(new[] { "Rival" }, socials.Find("FacebookFriends").GetComponentsInChildren<PvPLeadBoardSlot>().Select(r => Text(r.transform, "Name")));
			Assert.Empty(EngineHost.Exceptions);
		}
	}
}
