/*
 * Runs the game through the test host to check how player data is saved, loaded and acted on. Each
 * test gets the game going with StartGame or OpenAccountPanel and changes data through
 * PlayerDataManager. It then checks one of these: the stored account in PlayFabStore, the local
 * save file, the analytics sent or the scheduled reminders. Some tests also call Restart and start
 * the game again to see what was restored. Most tests end by asserting that EngineHost.Exceptions
 * is empty, so an exception the game logs fails the test even when the data looks right.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LocalPushNotification;
using PeldaTia;
using PeldaTia.Framework.Data.Profiles;
using PeldaTia.Framework.Data.Profiles.Items;
using PeldaTia.Framework.Data.Profiles.Quests;
using PeldaTia.Framework.Data.Properties;
using PeldaTia.Framework.Data.Properties.Player;
using PeldaTia.Framework.Data.Properties.Stats;
using PlayFab;
using PlayFab.ClientModels;
using PrilaVo.Framework.Data.Profiles.Marathons;
using PrilaVo.Framework.Systems;
using Firebase.Analytics;
using PeldaTia.Core;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ScreenTypes = PeldaTia.Features.UI.UIController.ScreenTypes;
using Xunit;

namespace Game.Tests
{
	public class PlayerDataTests : GameTest
	{
		/// <summary>
		/// Whether this file exists tells the tests whether a save was written to disk or sent to
		/// the cloud account.
		/// </summary>
		string LocalFile => Path.Combine(DataPath, "PlayerAccount.bin");

		/// <summary>
		/// Looked up on every access under the current CloudSaver.PlayFabId, so it follows the id
		/// of whichever run is logged in.
		/// </summary>
		static StoredAccount Account => PlayFabStore.Accounts[CloudSaver.PlayFabId];

		// Starts the program until the player's data is loaded; the host's player leaves the privacy screen alone, so scene 0 stays.
		static void StartGame()
		{
			Host.Scenes.PlayerAcceptsPrivacy = false;
			EngineHost.LoadFirstScene();
			// The second argument bounds how long the host keeps running while waiting for the
			// data.
			RunUntil(() => PlayerDataManager.IsDataLoaded, 300);
		}

		/// <summary>
		/// The cast uses `as`, so a profile of another type comes back as null and fails later, in
		/// the call that uses it.
		/// </summary>
		static T Profile<T>(int id) where T : class => EntityProfilesDb.GetProfile(id) as T;

		[Fact]
		public void SaveUploadsThePlayerAndASecondStartLoadsIt()
		{
			StartGame();
			// The starting soft currency is 12000, so the reload below expects 12000 + 345 =
			// 12345.
			PlayerDataManager.AddCurrency(Currency.Soft, 345);
			PlayerDataManager.AddItem(Profile<ItemProfileBase>(200), 2);
			PlayerDataManager.GetPlayerAvatar().ModifyStatValue(20, 3);
			PlayerDataManager.ActivateQuest(Profile<QuestProfileBase>(300), true);
			PlayerDataManager.SetArenaStatus(111, ArenaStatus.Unlocked);
			// Cleared so that the single event asserted next can only have come from
			// IncreaseGameProgress.
			Analytics.Sent.Clear();
			PlayerDataManager.IncreaseGameProgress();
			// Progress was 0 when the fight win was counted, so the event name ends in 0, and the
			// reload then reads progress 1.
			Assert.Equal("Fight_Win_0", Assert.Single(Analytics.Sent).Name);
			// The stat value is read back rather than assumed to be 3, so the reload check
			// compares whatever ModifyStatValue produced.
			float strength = PlayerDataManager.PlayerData.Stats.Find(s => s.First == 20).Second;
			// Saving before CanSaveData holds sends the data to the local file instead, as the
			// next test shows.
			RunUntil(() => CloudSaver.CanSaveData(), 150);
			PlayerDataManager.Save();
			// A cloud save leaves no local file and writes the PlayerDataModel record into the
			// account.
			Assert.False(File.Exists(LocalFile));
			Assert.Contains("PlayerDataModel", Account.Data.Keys);

			Restart();
			StartGame();
			Assert.Equal(12345, PlayerDataManager.GetCurrency(Currency.Soft));
			// The slot holds 3 after adding 2, so the starting data already held one of item 200.
			Assert.Equal(3, PlayerDataManager.GetPlayerAvatar().Unit.Inventory.GetItemSlot(Profile<ItemProfileBase>(200)).Second);
			Assert.Contains(200, PlayerDataManager.PlayerData.NewEquipment);
			Assert.Equal(strength, PlayerDataManager.PlayerData.Stats.Find(s => s.First == 20).Second);
			Assert.Equal(QuestStatus.Active, PlayerDataManager.GetQuestStatus(300));
			Assert.Equal(ArenaStatus.Unlocked, PlayerDataManager.GetArenaStatus(111));
			Assert.Equal(1, PlayerDataManager.GetGameProgress());
			Assert.Empty(EngineHost.Exceptions);
		}

		[Fact]
		public void ASaveTooSoonAfterTheLastGoesToTheLocalFileWhichWinsTheNextLoad()
		{
			StartGame();
			PlayerDataManager.AddCurrency(Currency.Hard, 77);
			// No wait for CanSaveData here, so this save right after start is written to the local
			// file.
			PlayerDataManager.Save();
			Assert.True(File.Exists(LocalFile));

			Restart();
			StartGame();
			// The starting hard currency is 50, so 50 + 77 = 127 proves the local file was the
			// data loaded.
			Assert.Equal(127, PlayerDataManager.GetCurrency(Currency.Hard));
			// The load consumes the local file and deletes it.
			Assert.False(File.Exists(LocalFile));
		}

		[Fact]
		public void LoadReadsThePlayerDataModelRecordWhicheverRecordComesFirst()
		{
			StartGame();
			PlayerDataManager.AddCurrency(Currency.Soft, 5);
			string saved = PlayerDataManager.GetDataStringToSave();
			// Restart comes before LoadPlayerData, so the currency can only come from the records
			// passed in.
			Restart();
			// The PvPPlayer record comes first and holds unrelated JSON, so the load must pick its
			// record by key and not by position.
			PlayerDataManager.LoadPlayerData(new Dictionary<string, UserDataRecord>
			{
				{ "PvPPlayer", new UserDataRecord { Value = "{\"IdDataBase\":1}" } },
				{ "PlayerDataModel", new UserDataRecord { Value = saved } },
			});
			// 12000 starting soft currency + 5.
			Assert.Equal(12005, PlayerDataManager.GetCurrency(Currency.Soft));
		}

		[Fact]
		public void EachLevelUpGrantsOnlyTheRewardOfTheLevelsItGained()
		{
			StartGame();
			var avatar = PlayerDataManager.GetPlayerAvatar();
			// Each call adds exactly the XP the next level needs, so each call gains one level.
			avatar.AddXp(avatar.GetXpRequired());
			avatar.AddXp(avatar.GetXpRequired());
			// Two levels from level 1.
			Assert.Equal(3, avatar.GetCurrentLevel());
			// Each gained level pays 500 soft and 5 hard currency; two levels give 1000 and 10 on
			// top of the 12000 and 50 the player starts with.
			Assert.Equal(12000 + 2 * 500, PlayerDataManager.GetCurrency(Currency.Soft));
			Assert.Equal(50 + 2 * 5, PlayerDataManager.GetCurrency(Currency.Hard));
			Assert.Equal(2, PlayerDataManager.GainedLevels);
		}

		[Fact]
		public void ADailyQuestOfLastMonthIsReactivatedOnItsWeekday()
		{
			StartGame();
			// The server date sits exactly seven days after the quest's end time, so both fall on
			// the same weekday.
			PlayFabLogin.ServerDateTime = new DateTime(2026, 6, 1, 9, 0, 0);
			// The end time is stored as a string in the general "G" date-time format.
			var quest = new QuestProperty(309) { EndDateTime = new DateTime(2026, 5, 25, 9, 0, 0).ToString("G") };
			PlayerDataManager.PlayerData.Quests.Add(quest);
			// Reactivation reports a change and takes the old quest property out of the list.
			Assert.True(PlayerDataManager.ReactivateDailyQuests());
			Assert.DoesNotContain(quest, PlayerDataManager.PlayerData.Quests);
		}

		[Fact]
		public void AFinishedRepeatingMarathonRestartsOnlyAfterItsDaysOffset()
		{
			StartGame();
			MarathonProfile marathon = Profile<MarathonProfile>(Host.Scenes.MarathonId);
			PlayFabLogin.ServerDateTime = new DateTime(2026, 3, 10, 9, 0, 0);
			var status = PlayerDataManager.GetMarathonStatus(marathon);
			// Setting the claimed count to the number of rewards marks the marathon as finished;
			// the status object is the one CheckMarathon later resets.
			status.Second = marathon.Model.Rewards.Count;
			// On the same server day a finished marathon does not restart.
			Assert.False(PlayerDataManager.CheckMarathon(marathon));
			PlayFabLogin.ServerDateTime = new DateTime(2026, 3, 11, 9, 0, 0);
			// One server day later it restarts, and the claimed count is reset to 0.
			Assert.True(PlayerDataManager.CheckMarathon(marathon));
			Assert.Equal(0, status.Second);
		}

		[Fact]
		public void PauseSchedulesTheLocalRemindersAndResumeCancelsThem()
		{
			StartGame();
			// A default DateTime has year 1, so this waits until the login has set the server
			// time.
			RunUntil(() => PlayFabLogin.ServerDateTime.Year > 2000, 50);
			PlayerDataManager.SetOpenChestTime(Profile<ChestProfile>(203), false);
			// The upgrade ends one server hour from now, which should give the "Training done"
			// reminder.
			PlayerDataManager.SetStatsUpgrades(new StatsUpgradesProperty { EndUpgradeDateTime = PlayFabLogin.ServerDateTime.AddHours(1).ToString("G"), StatsToUpgrade = { new StatProperty(20, 1) } });
			EngineHost.SendApplicationPause(true);
			var sent = LocalPushNotificationManager.Scheduled;
			// Three arena reminders plus one training reminder and one chest reminder.
			Assert.Equal(3 + 2, sent.Count);
			// The first two arena reminders are 240 minutes apart, and the list starts with an
			// arena reminder.
			Assert.Equal(sent[0].showTime.AddMinutes(240), sent[1].showTime);
			Assert.Equal("The arena awaits", sent[0].title);
			// Reminder times are compared with local DateTime.Now; the one-minute margin covers
			// the time that passes during the run.
			Assert.Contains(sent, n => n.title == "Training done" && n.message == "Your gladiator has finished training." && Math.Abs((n.showTime - DateTime.Now.AddHours(1)).TotalMinutes) < 1);
			double cooldown = Profile<ChestProfile>(203).Chest.OpeningCooldown;
			// The chest reminder falls one opening cooldown, in seconds, after now.
			Assert.Contains(sent, n => n.title == "Chest ready" && n.message == "Your chest can be opened now." && Math.Abs((n.showTime - DateTime.Now.AddSeconds(cooldown)).TotalMinutes) < 1);

			EngineHost.SendApplicationPause(false);
			Assert.Empty(LocalPushNotificationManager.Scheduled);
			Assert.Empty(EngineHost.Exceptions);
		}

		// From scene 0 to the main menu, then the settings screen with its account panel.
		static Transform OpenAccountPanel()
		{
			EngineHost.LoadFirstScene();
			RunUntil(() => SceneManager.GetActiveScene().name == "Main" && GameManager.Instance != null, 2000);
			// Frames run after the main scene appears, before the screen switch.
			EngineHost.Run(120);
			GameManager.Instance.UIControl.SwitchScreen(ScreenTypes.settings);
			// The settings screen is only used once its CanvasGroup is interactable, that is, once
			// the switch has finished.
			RunUntil(() => Host.Scenes.Screens[ScreenTypes.settings].GetComponent<CanvasGroup>().interactable, 100);
			return Host.Scenes.Screens[ScreenTypes.settings].transform.Find("Account");
		}

		[Fact]
		public void RenameTakes4To16CharactersToTheServerElseShowsTheErrorAndReverts()
		{
			Transform panel = OpenAccountPanel();
			string name = CloudSaver.DisplayName;
			InputField field = panel.Find("Name").GetComponent<InputField>();
			Assert.Equal(name, field.text);
			Analytics.Sent.Clear();
			// "abc" has 3 characters and the other name has 17, so both fall outside the accepted
			// range of 4 to 16.
			foreach (string tried in new[] { "abc", "ABCDEFGHIJKLMNOPQ" })
			{
				field.text = tried;
				// Invoking onEndEdit is what submits the name; setting the text alone does not.
				field.onEndEdit.Invoke(tried);
				Assert.True(panel.Find("RenameError").gameObject.activeSelf);
				// A rejected name shows the error and puts the old name back in the field.
				Assert.Equal(name, field.text);
			}
			// Neither rejected name reached the server account.
			Assert.Equal(name, Account.DisplayName);

			field.text = "Maximus";
			field.onEndEdit.Invoke("Maximus");
			Assert.False(panel.Find("RenameError").gameObject.activeSelf);
			Assert.Equal("Maximus", Account.DisplayName);
			Assert.Equal("Maximus", CloudSaver.DisplayName);
			// Only the accepted rename sent an analytics event, because the log was cleared before
			// both rejected tries.
			Assert.Equal("leaderboard_change_name", Assert.Single(Analytics.Sent).Name);
			Assert.Contains(FirebaseAnalytics.Logged, e => e.Name == "leaderboard_change_name");
			Assert.Empty(EngineHost.Exceptions);
		}

		[Fact]
		public void ResetProfileRemovesTheCloudRecordsAndTheLocalFileThenQuits()
		{
			Transform panel = OpenAccountPanel();
			PlayerDataManager.AddCurrency(Currency.Soft, 5);
			// The second save comes right after the first, so at least one of them lands in the
			// local file; the reset is then seen clearing both the cloud records and the file.
			PlayerDataManager.Save();
			PlayerDataManager.Save();
			Assert.True(File.Exists(LocalFile));
			panel.Find("ResetProfile").GetComponent<Button>().OnPointerClick(new PointerEventData(null));
			Assert.DoesNotContain("PlayerDataModel", Account.Data.Keys);
			Assert.DoesNotContain("PvPPlayer", Account.Data.Keys);
			Assert.False(File.Exists(LocalFile));
			Assert.True(EngineHost.QuitRequested);

			Restart();
			StartGame();
			// After the reset, a new start finds no saved data and begins with the default 12000
			// soft currency.
			Assert.Equal(12000, PlayerDataManager.GetCurrency(Currency.Soft));
		}
	}
}
