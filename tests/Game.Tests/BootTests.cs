/*
 * Drives the game's start on the emulated engine from the Boot scene. PlayFabStore stands in for
 * the server through its title data, accounts and connection mode. Each test loads the first
 * scene, advances frames with RunUntil or EngineHost.Run, and then checks the active scene, the
 * boot canvas and the login and version state. The timings rest on the frame rate: 100 frames move
 * the fetched server time on by about two seconds, so one frame is roughly 0.02 s.
 */
using System;
using System.Collections.Generic;
using PlayFab;
using PrilaVo.Framework.Data.Adapters;
using PrilaVo.Framework.Systems;
using RALTEVIK.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class BootTests : GameTest
	{
		/// <summary>
		/// GameObject.Find reaches only the active canvas. Transform.Find then reaches its children
		/// even when they are inactive, so a hidden panel can be asserted false instead of not
		/// being found.
		/// </summary>
		static GameObject BootUi(string name) => GameObject.Find("[BootCanvas]").transform.Find(name).gameObject;

		[Fact]
		public void FirstStartPassesTheBootGateAndReachesTheMainMenuWithANewPlayer()
		{
			EngineHost.LoadFirstScene();
			Assert.Equal("Boot", SceneManager.GetActiveScene().name);
			// Up to 2000 frames, about 40 seconds, are allowed for login, data loading and both
			// scene changes.
			RunUntil(() => SceneManager.GetActiveScene().name == "Main", 2000);
			Assert.True(PrivacyPolicyScreen.Accepted);
			Assert.Equal(VersionCheckResult.Complete, PlayerDataCloudSaverAdapter.VersionCheckResult);
			Assert.False(PlayFabLogin.Error);
			StoredAccount account = PlayFabStore.Accounts[CloudSaver.PlayFabId];
			Assert.StartsWith("Gladiator", account.DisplayName);
			Assert.Equal(CloudSaver.DisplayName, account.DisplayName);
			Assert.Contains("PlayerDataModel", account.Data.Keys);
			Assert.Equal(1, PlayerDataManager.GetPlayerAvatar().GetCurrentLevel());
			Assert.Equal(12000, PlayerDataManager.GetCurrency(PeldaTia.Currency.Soft));
			Assert.Empty(EngineHost.Exceptions);
		}

		[Fact]
		public void BootWaitsOnThePrivacyScreenUntilThePlayerAccepts()
		{
			Host.Scenes.PlayerAcceptsPrivacy = false;
			EngineHost.LoadFirstScene();
			RunUntil(() => BootUi("PrivacyPolicy").activeSelf, 300);
			// Another 200 frames with the privacy panel up show that the boot holds there, even
			// though the player data has already loaded.
			EngineHost.Run(200);
			Assert.Equal("Boot", SceneManager.GetActiveScene().name);
			Assert.True(PlayerDataManager.IsDataLoaded);

			// A default PointerEventData reports the left button, which Button's click handler
			// needs before it invokes onClick.
			BootUi("PrivacyPolicy").transform.Find("Accept").GetComponent<Button>().OnPointerClick(new PointerEventData(null));
			// Reaching the UI scene within 100 frames is enough to show that the gate opened after
			// the accept.
			RunUntil(() => SceneManager.GetActiveScene().name == "UI", 100);
			Assert.True(PrivacyPolicyScreen.Accepted);
		}

		[Fact]
		public void ANewerAppVersionOnTheServerHoldsTheBootOnTheNewVersionNotice()
		{
			PlayFabStore.TitleData["AppVersion"] = "99.0";
			EngineHost.LoadFirstScene();
			EngineHost.Run(300);
			Assert.Equal(VersionCheckResult.NewVersion, PlayerDataCloudSaverAdapter.VersionCheckResult);
			Assert.Equal("Boot", SceneManager.GetActiveScene().name);
			Assert.True(BootUi("ErrorNotify").activeSelf);
			Assert.True(BootUi("ErrorNotify").transform.Find("NewVersion").gameObject.activeSelf);
			Assert.False(BootUi("PrivacyPolicy").activeSelf);
			BootUi("ErrorNotify").transform.Find("NewVersion").GetComponent<Button>().OnPointerClick(new PointerEventData(null));
			Assert.Equal(Host.Scenes.StoreUrlAndroid, Application.OpenedUrls[Application.OpenedUrls.Count - 1]);
			// Sets the title data back to "1.0" so the server no longer asks for a newer version.
			PlayFabStore.TitleData["AppVersion"] = "1.0";
		}

		[Fact]
		public void AServerThatNeverAnswersTimesTheLoginOutAfterTenSeconds()
		{
			PlayFabStore.Connection = PlayFabConnection.Silent;
			EngineHost.LoadFirstScene();
			// 490 frames are about 9.8 seconds, just short of the ten-second timeout. The next 20
			// frames must end the login, between 9.9 and 10.1 s of unscaled time.
			EngineHost.Run(490);
			Assert.False(PlayFabLogin.IsFinishedLoad);
			RunUntil(() => PlayFabLogin.IsFinishedLoad, 20);
			Assert.True(PlayFabLogin.Error);
			Assert.InRange(Time.unscaledTime, 9.9f, 10.1f);
			EngineHost.Run(2);
			Assert.True(BootUi("ErrorNotify").activeSelf);
			Assert.Equal("Boot", SceneManager.GetActiveScene().name);
		}

		[Fact]
		public void AFailedLoginIsRetriedAfter5_10_20And40Seconds()
		{
			var attempts = new List<float>();
			// The handler stamps each failed attempt. The first attempt fails at once, so the
			// expected times start at 0, and the waits after it run 5, 5, 10 and 20 seconds.
			CloudSaver.OnFailedToConnectToPlayfab += e => attempts.Add(Time.unscaledTime);
			PlayFabStore.Connection = PlayFabConnection.Failing;
			EngineHost.LoadFirstScene();
			RunUntil(() => attempts.Count == 5, 2200);
			Assert.Equal(new[] { 0, 5, 10, 20, 40 }, attempts.ConvertAll(t => (int)Math.Round(t)));

			PlayFabStore.Connection = PlayFabConnection.Online;
			// 4100 frames, about 82 seconds, cover the next wait. With the connection now online
			// that attempt logs in, so no sixth failure is recorded.
			EngineHost.Run(4100);
			Assert.True(PlayFabClientAPI.IsClientLoggedIn());
			Assert.Equal(5, attempts.Count);
		}

		[Fact]
		public void ServerTimeComesFromTheServerAndTicksBetweenFetches()
		{
			EngineHost.LoadFirstScene();
			RunUntil(() => PlayFabLogin.ServerDateTime.Year > 2000, 100);
			Assert.InRange((PlayFabLogin.ServerDateTime - DateTime.UtcNow).TotalSeconds, -5, 5);
			DateTime fetched = PlayFabLogin.ServerDateTime;
			EngineHost.Run(100);
			// Between fetches the server time runs on with the frames: 100 frames must add 2
			// seconds, within a tenth.
			Assert.InRange((PlayFabLogin.ServerDateTime - fetched).TotalSeconds, 1.9, 2.1);
		}
	}
}
