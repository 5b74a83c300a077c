/*
 * Drives the game's interface code through whole frames of the engine host and checks what
 * screens, audio, loaders, scroll helpers, skins and cameras do. Most tests boot the program with
 * StartUi or StartMenu, act through UIController, button clicks or direct component calls, then
 * advance frames with EngineHost.Run, Frame or RunUntil before asserting. Objects made for a
 * single test are usually created inside EngineHost.BuildObjects and stepped one frame before
 * their state is read. Values held in static engine classes (screen size, safe area, memory,
 * reachability) are changed inside try blocks and restored in finally, because they outlive one
 * test. Most tests end by checking that no exception was raised from this area's types.
 */
using System.Collections.Generic;
using System.Linq;
using PeldaTia;
using PeldaTia.Core;
using PeldaTia.Core.Audio;
using PeldaTia.Features.UI;
using PeldaTia.Features.UI.Extended;
using PeldaTia.Framework.Data.Variables;
using PeldaTia.Framework.Data.Profiles;
using PrilaVo.Framework.Data.Profiles.Marathons;
using PrilaVo.Framework.Systems;
using PrilaVo.Framework.Systems.News;
using PrilaVo.Framework.Systems.Tutorial;
using RALTEVIK.UI;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using ScreenTypes = PeldaTia.Features.UI.UIController.ScreenTypes;

namespace Game.Tests
{
	/// <summary>
	/// UI, Host, RunUntil, StartMenu, On and the tutorial helpers come from GameTest; the static
	/// helpers below add the boot sequence, screen lookup, clicks and the exception filter that the
	/// tests share.
	/// </summary>
	public class CoreUITests : GameTest
	{
		// The program's start: boot (login, data, consent), scene 1, then scene 2 "Main" with its entry screen.
		static UIController StartUi(List<ScreenTypes> shown = null)
		{
			// Starts from the first scene, as a launch does, so the boot code runs before any
			// screen exists.
			EngineHost.LoadFirstScene();
			// UIControl must exist before the listener below can be attached to UI, which is why
			// this wait comes first.
			RunUntil(() => GameManager.Instance != null && GameManager.Instance.UIControl != null, 1000);
			if (shown != null)
			{
				// The listener is attached before Main loads so that the first switch into the
				// entry screen is recorded too.
				UI.OnSwitchScreen.AddListener(() => shown.Add(UI.CurrentScreen.ScreenType));
			}
			// The scene name is the signal that scene 2 has replaced scene 1; the extra frames
			// after it let the entry screen finish opening.
			RunUntil(() => SceneManager.GetActiveScene().name == "Main", 200);
			EngineHost.Run(100);
			return UI;
		}

		/// <summary>
		/// This helper is named Screen, so inside the class it hides UnityEngine.Screen; the
		/// safe-area test therefore spells the engine type out in full.
		/// </summary>
		static GameObject Screen(ScreenTypes type) => Host.Scenes.Screens[type];

		/// <summary>
		/// When the path is wrong, Transform.Find returns null and the test stops with a null
		/// reference rather than an assertion message.
		/// </summary>
		static T Find<T>(GameObject root, string path) where T : Component => root.transform.Find(path).GetComponent<T>();

		/// <summary>
		/// Goes straight to the button's pointer handler, so no raycast or hit test takes part; the
		/// event data only needs the current event system.
		/// </summary>
		static void Click(Button button) => button.OnPointerClick(new PointerEventData(EventSystem.current));

		// Exceptions thrown in this area's code (other areas' are theirs to answer).
		static void AssertNoCoreExceptions()
		{
			// An exception counts only when the method that threw it belongs to this area: one of
			// the listed namespaces, or one of the listed type names for code that lives
			// elsewhere.
			Assert.DoesNotContain(EngineHost.Exceptions, e =>
			{
				// TargetSite can be null, for example for an exception that was constructed but
				// never thrown; t is then null and the exception is not counted.
				System.Type t = e.TargetSite?.DeclaringType;
				while (t?.DeclaringType != null) t = t.DeclaringType;
				// Nested types are followed out to their outermost type, so code in an inner class
				// is judged by its container's namespace; a type in the global namespace compares
				// as an empty string and matches no entry.
				return t != null && (CoreNamespaces.Contains(t.Namespace ?? "") || CoreTypes.Contains(t.Name));
			});
		}

		/// <summary>
		/// Namespaces are compared exactly, so a sub-namespace of one of these only counts if it is
		/// listed as well.
		/// </summary>
		static readonly string[] CoreNamespaces = { "PeldaTia.Core", "PeldaTia.Core.Audio", "PeldaTia.Features.UI", "PeldaTia.Framework.Data.Variables" };
		/// <summary>
		/// Types of this area that live outside the namespaces above, matched by simple name only,
		/// so a same-named type anywhere else would also count.
		/// </summary>
		static readonly string[] CoreTypes = { "InternetConnectionChecker", "LoaderScreenController", "LoadScreenOnStart", "MusicController", "ProgressBar", "SettingsScreen", "SpecialScreensActivator",
			"RateUsButton", "PrivacyPolicyScreen", "TransitionScreenBackgroundController", "MainMenuScreenOnStart", "FloatingTextController", "PlaySoundEffect", "ScrollSnaping", "ScreenSpecial" };

		/// <summary>
		/// Checks the boot order: the empty screen with the UI holder hidden during loading, then
		/// province as the first screen once Main is active.
		/// </summary>
		[Fact]
		public void StartHidesTheHolderWhileMainLoadsThenOpensTheProvince()
		{
			List<ScreenTypes> shown = new List<ScreenTypes>();
			// The steps of StartUi are written out here so that the assertions can sit between
			// them.
			EngineHost.LoadFirstScene();
			RunUntil(() => GameManager.Instance != null && GameManager.Instance.UIControl != null, 1000);
			Assert.Equal(ScreenTypes.empty, UI.CurrentScreen.ScreenType);
			Assert.False(FirstLoadingManager.UIHolder.activeSelf);
			// The top bar, hidden on the first screen, lets the taps through.
			EngineHost.Run(3);
			// With alpha 0 and blocksRaycasts false, the hidden bar lets taps reach the screen
			// beneath it.
			CanvasGroup topBar = GameObject.Find("[TopBar]").GetComponent<CanvasGroup>();
			Assert.Equal((0f, false), (topBar.alpha, topBar.blocksRaycasts));
			UI.OnSwitchScreen.AddListener(() => shown.Add(UI.CurrentScreen.ScreenType));
			RunUntil(() => SceneManager.GetActiveScene().name == "Main", 200);
			// The first recorded switch is the one into Main's entry screen, because the listener
			// was attached after boot.
			RunUntil(() => shown.Count > 0, 10);
			Assert.Equal(ScreenTypes.province, shown[0]);
			Assert.True(FirstLoadingManager.UIHolder.activeSelf);
			// The empty screen is switched off some frames after province opens, not in the same
			// call.
			RunUntil(() => !Screen(ScreenTypes.empty).activeSelf, 50);
			AssertNoCoreExceptions();
		}

		/// <summary>
		/// Follows one forward switch and one back press through the screen history, the top bar,
		/// the background and the fader.
		/// </summary>
		[Fact]
		public void SwitchScreenAndBackFollowTheHistoryWithTopBarBackgroundAndFader()
		{
			StartUi();
			UIScreen from = UI.CurrentScreen;
			UIScreen settings = Screen(ScreenTypes.settings).GetComponent<UIScreen>();
			List<string> events = new List<string>();
			settings.OnScreenStarts.AddListener(() => events.Add("starts"));
			settings.OnScreenStartComplete.AddListener(() => events.Add("complete"));
			from.OnScreenClose.AddListener(() => events.Add("close"));
			UI.OnSwitchScreen.AddListener(() => events.Add("switch:" + UI.CurrentScreen.ScreenType));

			// With nothing queued, ShowNextScreen returns false and stays on the current screen.
			Assert.False(UI.ShowNextScreen());
			UI.AddNextScreen(ScreenTypes.settings);
			Assert.True(UI.ShowNextScreen());
			// The events happen synchronously inside ShowNextScreen, in this order: the old screen
			// closes, the new one starts and completes, and only then is OnSwitchScreen raised.
			Assert.Equal(new[] { "close", "starts", "complete", "switch:settings" }, events);
			// A screen that has just been switched to still reports as unavailable while it opens;
			// it only turns available a few frames later.
			Assert.False(UIController.IsScreenAwalible(ScreenTypes.settings));
			RunUntil(() => UIController.IsScreenAwalible(ScreenTypes.settings), 30);
			RunUntil(() => !from.gameObject.activeSelf, 30);
			GameObject topBar = GameObject.Find("[TopBar]");
			RunUntil(() => topBar.GetComponent<CanvasGroup>().interactable, 40);
			// On a screen reached from another, the top bar offers Back and hides the main-menu
			// button.
			Assert.True(topBar.transform.Find("BackButton").gameObject.activeSelf);
			Assert.False(topBar.transform.Find("MainMenuButton").gameObject.activeSelf);
			RunUntil(() => GameObject.Find("[Background]").GetComponent<CanvasGroup>().alpha >= 1, 40);
			Image fader = GameObject.Find("[Fader]").GetComponent<Image>();
			RunUntil(() => fader.canvasRenderer.GetAlpha() == 0, 100);
			// FadeOut raises the fader's alpha above zero within a few frames, starting from the
			// fully clear state waited for above.
			UI.FadeOut();
			EngineHost.Run(5);
			Assert.True(fader.canvasRenderer.GetAlpha() > 0);

			Click(Find<Button>(topBar, "BackButton"));
			// Back swaps the two screens: the one left behind becomes PreviousScreen, and the
			// earlier screen is current again.
			Assert.Same(from, UI.CurrentScreen);
			Assert.Same(settings, UI.PreviousScreen);
			RunUntil(() => !settings.gameObject.activeSelf, 30);
			RunUntil(() => fader.canvasRenderer.GetAlpha() == 0, 100);
			AssertNoCoreExceptions();
		}

		// Waits until the top bar stands on the screen with its back button, then presses it.
		static void Back(ScreenTypes from, ScreenTypes to)
		{
			Transform bar = GameObject.Find("[TopBar]").transform;
			RunUntil(() => UI.CurrentScreen.ScreenType == from && bar.GetComponent<CanvasGroup>().interactable && bar.Find("BackButton").gameObject.activeSelf, 100);
			Click(Find<Button>(bar.gameObject, "BackButton"));
			Assert.Equal(to, UI.CurrentScreen.ScreenType);
		}

		[Fact]
		public void ArenaInfoAndThePvPLoaderGoBackByTheTopBar()
		{
			StartMenu();
			// Sorting by name makes the choice of arena button the same on every run, whatever
			// order FindObjectsOfType returns.
			Object.FindObjectsOfType<ArenaButton>().OrderBy(b => b.name).First().OnPointerClick(null);
			Back(ScreenTypes.arena, ScreenTypes.province);
			GameObject bar = GameObject.Find("[TopBar]");
			RunUntil(() => bar.GetComponent<CanvasGroup>().interactable, 100);
			Click(Find<Button>(bar, "MainMenuButton"));
			// The leaderboard is opened from the main-menu panel, so the panel's button must be
			// active, which the click on MainMenuButton makes it.
			Click(Find<Button>(bar, "MainMenuPanel/leaderBoard"));
			RunUntil(() => UIController.IsScreenAwalible(ScreenTypes.leaderBoard), 100);
			Click(On(ScreenTypes.leaderBoard, "MyRating/Fight").GetComponent<Button>());
			// The PvP loader opened from the leaderboard's Fight button goes back to the
			// leaderboard, not to province.
			Back(ScreenTypes.pvpLoader, ScreenTypes.leaderBoard);
			AssertNoCoreExceptions();
		}

		[Fact]
		public void ClosingTheLastNewsCardLeavesTheNews()
		{
			StartMenu();
			// Adding every news item makes sure there is more than one card, which the assertion
			// below relies on.
			NewsSystem.Instance.AddAllNews();
			NewsSystem.Instance.ShowNewsScreen();
			RunUntil(() => UIController.IsScreenAwalible(ScreenTypes.news), 100);
			NewsElement[] cards = On(ScreenTypes.news, "NewsList/Container").GetComponentsInChildren<NewsElement>();
			Assert.True(cards.Length > 1);
			// Each click closes one card, and the screen has to stay on news until the last card
			// is gone; only then does it leave for province.
			foreach (NewsElement card in cards)
			{
				Assert.Equal(ScreenTypes.news, UI.CurrentScreen.ScreenType);
				Click(Find<Button>(card.gameObject, "Close"));
				// One frame between clicks lets the closed card leave the list before the next
				// check.
				EngineHost.Frame();
			}
			Assert.Equal(ScreenTypes.province, UI.CurrentScreen.ScreenType);
			AssertNoCoreExceptions();
		}

		[Fact]
		public void SceneLoadShowsTheTransitionScreenAndProgressThenCompletes()
		{
			StartUi();
			List<string> events = new List<string>();
			// Records both loader events in order, with the scenes as the loader reports them.
			AsynchSceneLoader.OnLoadingBegin += (from, to) => events.Add("begin " + from + ">" + to);
			AsynchSceneLoader.OnLoadingComleted += index => events.Add("done " + index);
			Image bar = Find<Image>(Screen(ScreenTypes.transition), "ProgressBar");
			Text loading = Find<Text>(Screen(ScreenTypes.transition), "ProgressBar/LoadingText");

			// Two loads are requested back to back, one by name with a delay and one by index;
			// only one begin event is expected before the done event.
			AsynchSceneLoader.StartLoadScene("Main", 0.5f);
			AsynchSceneLoader.StartLoadScene(2);
			Assert.Equal(ScreenTypes.transition, UI.CurrentScreen.ScreenType);
			RunUntil(() => events.Count > 0, 40);
			// The entry scene Main is scene 2, so a reload of it reads as 2 to 2.
			Assert.Equal("begin 2>2", events[0]);
			Assert.Equal("OnBattle", Find<Image>(Screen(ScreenTypes.transition), "Background").sprite.name);
			RunUntil(() => bar.fillAmount > 0 && bar.fillAmount < 1, 10);
			// The label follows the bar: a fill of 0.37 reads as "Loading (37%)", rounded to a
			// whole percent.
			Assert.Equal("Loading (" + System.Math.Round(bar.fillAmount * 100) + "%)", loading.text);
			RunUntil(() => events.Count == 2, 20);
			Assert.Equal("done 2", events[1]);
			// Once the load is done, CurrentProgress reads exactly 1.
			Assert.Equal(1f, AsynchSceneLoader.CurrentProgress);
			RunUntil(() => UI.CurrentScreen.ScreenType == ScreenTypes.province, 10);
			AssertNoCoreExceptions();
		}

		/// <summary>
		/// Checks that the overlay blocks input at once, only becomes visible after a delay, and
		/// shows the break panel when jobs stop progressing.
		/// </summary>
		[Fact]
		public void LoaderOverlayFadesInAfterASecondAndShowsTheBreakWhenJobsStall()
		{
			StartUi();
			GameObject overlay = GameObject.Find("[LoaderScreen]");
			CanvasGroup group = overlay.GetComponent<CanvasGroup>();
			// Waits until the boot jobs have cleared, so the overlay starts from hidden and
			// letting taps through.
			RunUntil(() => !group.blocksRaycasts && group.alpha == 0, 300);
			LoaderJob first = new LoaderJob(true, "Friends", 1.5f);
			LoaderJob second = new LoaderJob(true, "", 1f);
			LoaderScreenController.AddJob(first);
			LoaderScreenController.AddJob(second);
			first.Progress = 0.5f;
			second.Progress = 1f;
			// After 45 frames the overlay already blocks taps while still fully transparent; by 55
			// frames it has begun to fade in.
			EngineHost.Run(45);
			Assert.Equal(0f, group.alpha);
			Assert.True(group.blocksRaycasts);
			EngineHost.Run(10);
			Assert.True(group.alpha > 0);
			// 0.75 is the mean of the two jobs' 0.5 and 1, so here the fill is the plain average
			// of their progress.
			Assert.Equal(0.75f, Find<Image>(overlay, "Progress/Fill").fillAmount);
			// The job text shows the named job; the second job has an empty name.
			Assert.Equal("Friends", Find<Text>(overlay, "JobText").text);
			Assert.True(overlay.transform.Find("Spinner").gameObject.activeSelf);
			EngineHost.Run(30);
			// After 30 more frames with no change in progress, the spinner gives way to the break
			// panel and its message.
			Assert.True(overlay.transform.Find("Break").gameObject.activeSelf);
			Assert.False(overlay.transform.Find("Spinner").gameObject.activeSelf);
			Assert.Equal("Something went wrong", Find<Text>(overlay, "Break/BreakText").text);
			LoaderScreenController.RemoveJob(first);
			LoaderScreenController.RemoveJob(second);
			// Removing both jobs clears the overlay again, so it becomes transparent and stops
			// blocking taps.
			RunUntil(() => group.alpha == 0 && !group.blocksRaycasts, 60);
			AssertNoCoreExceptions();
		}

		[Fact]
		public void SavedVolumesApplyAtStartAndSettingsChangeAndMuteThem()
		{
			// The volumes are saved before boot so that the start-up code reads them; music and
			// sound are stored under separate keys.
			PlayerPrefs.SetFloat("SoundVolume", 0.4f);
			PlayerPrefs.SetFloat("MusicVolume", 0.6f);
			StartUi();
			AudioController audio = GameManager.Instance.Audio;
			Assert.Equal(0.6f, audio.MusicPlayer.volume);
			Assert.Equal(0.4f, audio.EffectsPlayer.volume);
			Assert.Same(Host.Scenes.MenuTheme, audio.MusicPlayer.clip);
			Assert.True(audio.MusicPlayer.isPlaying);

			UI.SwitchScreen(ScreenTypes.settings);
			RunUntil(() => UIController.IsScreenAwalible(ScreenTypes.settings), 30);
			GameObject settings = Screen(ScreenTypes.settings);
			Assert.Equal(0.4f, Find<Slider>(settings, "SoundSlider").value);
			// Moving a slider both saves the value to PlayerPrefs and sets it on the player at
			// once, with no frame in between.
			Find<Slider>(settings, "MusicSlider").value = 0.2f;
			Assert.Equal(0.2f, PlayerPrefs.GetFloat("MusicVolume"));
			Assert.Equal(0.2f, audio.MusicPlayer.volume);
			// The first click mutes: the volume, the slider and the button's alpha (0.5) all
			// change together. The second click sets the volume to 1, not back to the 0.4 it had.
			Click(Find<Button>(settings, "SoundButton"));
			Assert.Equal(0f, audio.AuxPlayer.volume);
			Assert.Equal(0f, Find<Slider>(settings, "SoundSlider").value);
			Assert.Equal(0.5f, Find<Image>(settings, "SoundButton").color.a);
			Click(Find<Button>(settings, "SoundButton"));
			Assert.Equal(1f, audio.SoundVolume);
			Assert.Equal(1f, Find<Image>(settings, "SoundButton").color.a);

			Find<Slider>(settings, "SoundSlider").value = 0.5f;
			AudioClip clip = new AudioClip { name = "Upgrade" };
			audio.PlayClip(clip);
			Assert.Same(clip, audio.EffectsPlayer.lastOneShot);
			// The heard level is the product of the source volume and the one-shot scale, and the
			// test checks only that product (0.5 in all, for a slider at 0.5).
			Assert.Equal(0.5f, audio.EffectsPlayer.volume * audio.EffectsPlayer.lastOneShotVolume);
			AssertNoCoreExceptions();
		}

		[Fact]
		public void EventMusicSwitchesSnapshotsAndSoundPlayersUseTheSavedVolume()
		{
			StartUi();
			AudioController audio = GameManager.Instance.Audio;
			// Set before the players are built so that both pick up 0.3 when they start.
			audio.SoundVolume = 0.3f;
			AudioClip fanfare = new AudioClip { name = "Fanfare", length = 0.5f };
			EventSoundPlayer player = null;
			GameObject effect = null;
			EngineHost.BuildObjects(() =>
			{
				player = new GameObject("Victory").AddComponent<EventSoundPlayer>();
				// RestartMainPlayers makes this player pause the music while its sound plays and
				// start it again afterwards.
				Host.Scenes.Set(player, "howToPlay", ActionAtPlaying.RestartMainPlayers);
				((PeldaTia.Framework.Data.Collections.SoundsCollection)typeof(SoundPlayer).GetField("sounds", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(player))
					.Sounds.Add(new PeldaTia.Framework.Data.Properties.SoundProperty("win", fanfare));
				// The effect object is made with its AudioSource, and PlaySoundEffect finds that
				// source and starts it on the first frame.
				effect = new GameObject("Effect", typeof(AudioSource));
				effect.GetComponent<AudioSource>().clip = new AudioClip { name = "Crowd", length = 2 };
				effect.AddComponent<PlaySoundEffect>();
			});
			EngineHost.Frame();
			AudioSource own = player.GetComponent<AudioSource>();
			Assert.Same(fanfare, own.clip);
			Assert.Equal(0.3f, own.volume);
			Assert.True(effect.GetComponent<AudioSource>().isPlaying);
			Assert.Equal(0.3f, effect.GetComponent<AudioSource>().volume);

			player.TriggerSoundPlaying("win");
			EngineHost.Run(12);
			// Playing the event sound switches the mixer to the Event snapshot and stops the
			// music; once the 0.5 s clip ends, the mixer returns to Idle and the music plays
			// again.
			Assert.Equal("Event", AudioMixerSnapshot.lastTransitionedTo.name);
			Assert.Same(fanfare, audio.EffectsPlayer.clip);
			Assert.False(audio.MusicPlayer.isPlaying);
			RunUntil(() => AudioMixerSnapshot.lastTransitionedTo.name == "Idle", 60);
			RunUntil(() => audio.MusicPlayer.isPlaying, 20);
			AssertNoCoreExceptions();
		}

		[Fact]
		public void TextsComeFromTheTableOrFallBackToTheKey()
		{
			StartUi();
			// Keys use @ between parts; a key that is not in the table comes back unchanged, so
			// the key itself is shown as the text.
			Assert.Equal("Loading", LocalizationUtility.GetText("Hint@TransitionScreen@UIText"));
			Assert.Equal("No@Such@Term", LocalizationUtility.GetText("No@Such@Term"));
			LocalizationController localizator = GameManager.Instance.Localizator;
			Assert.Equal("Gladiator", localizator.GetByCulture("GameTitle", GameManager.Instance.Culture == Cultures.En ? Cultures.En : Cultures.En));
			Assert.Equal("Гладиатор", localizator.GetByKey("GameTitle").GetTextByCulture(Cultures.Ru));
			// A term with no text for a culture gives an empty string, while an unknown key gives
			// null; callers have to handle both.
			Assert.Equal(string.Empty, localizator.GetByCulture("GameTitle", Cultures.De));
			Assert.Null(localizator.GetByCulture("Missing", Cultures.En));
		}

		[Fact]
		public void RateUsShowsOnlyOnTargetScreensOnceAndItsCloseIsSaved()
		{
			// Gets past the first tutorials so that the rate-us check is allowed to run at all.
			PastTheFirstTutorials();
			StartUi();
			// Builds the news system when the scene has none, since the rate-us flow expects one
			// to exist.
			if (NewsSystem.Instance == null)
			{
				EngineHost.BuildObjects(() => new GameObject("[NewsSystem]").AddComponent<NewsSystem>());
			}
			// The completed fighting tutorial, marathon progress and two PvP wins make the player
			// eligible for the rate-us prompt.
			TutorialController.SetTutorialCompleted(TutorialTypes.fighting);
			foreach (MarathonProfile marathon in EntityProfilesDb.GetProfiles<MarathonProfile>())
			{
				PlayerDataManager.AddMarathonProgress(marathon);
			}
			PlayerDataManager.PlayerData.PvpVictories = 2;
			UI.SwitchScreen(ScreenTypes.settings);
			EngineHost.Run(200);
			// Settings is not one of the target screens, so 200 frames there bring no prompt.
			Assert.NotEqual(ScreenTypes.rateUs, UI.CurrentScreen.ScreenType);
			// Switches back to province up to 20 times because the prompt comes on a later arrival
			// rather than on a fixed one.
			for (int i = 0; i < 20 && UI.CurrentScreen.ScreenType != ScreenTypes.rateUs; i++)
			{
				UI.SwitchScreen(ScreenTypes.province);
				EngineHost.Run(60);
			}
			Assert.Equal(ScreenTypes.rateUs, UI.CurrentScreen.ScreenType);
			GameObject rateUs = Screen(ScreenTypes.rateUs);
			Click(Find<Button>(rateUs, "Rate"));
			// Rate opens the store page through Application, which records each URL it is asked to
			// open.
			Assert.Equal("market://details?id=game", Application.OpenedUrls.Last());
			Click(Find<Button>(rateUs, "Later"));
			// Later also counts as finished: the flag is saved, the prompt closes to province, and
			// the following 200 frames bring no new prompt.
			Assert.True(PlayerDataManager.RateUsWindowCompleted);
			Assert.Equal(ScreenTypes.province, UI.CurrentScreen.ScreenType);
			EngineHost.Run(200);
			Assert.NotEqual(ScreenTypes.rateUs, UI.CurrentScreen.ScreenType);
			AssertNoCoreExceptions();
		}

		[Fact]
		public void PrivacyScreenWithdrawsAndGivesConsentThenGoesBack()
		{
			StartUi();
			UI.SwitchScreen(ScreenTypes.settings);
			// Opening privacy from settings makes settings the screen that Close returns to.
			UI.SwitchScreen(ScreenTypes.privacyPolicy);
			GameObject privacy = Screen(ScreenTypes.privacyPolicy);
			RunUntil(() => UIController.IsScreenAwalible(ScreenTypes.privacyPolicy), 30);
			Assert.False(privacy.transform.Find("Accept").gameObject.activeSelf);
			Click(Find<Button>(privacy, "Discard"));
			// Discard saves 0 under the PrivacyPolicy key and shows the Accept button, which is
			// hidden while consent stands.
			Assert.Equal(0, PlayerPrefs.GetInt("PrivacyPolicy"));
			Assert.True(privacy.transform.Find("Accept").gameObject.activeSelf);
			Click(Find<Button>(privacy, "Accept"));
			Assert.True(PrivacyPolicyScreen.Accepted);
			Click(Find<Button>(privacy, "Close"));
			Assert.Equal(ScreenTypes.settings, UI.CurrentScreen.ScreenType);
			AssertNoCoreExceptions();
		}

		[Fact]
		public void OfflineOrLoggedOutShowsTheErrorScreenAndPausesUntilTheNetworkReturns()
		{
			StartUi();
			GameObject error = GameObject.Find("[InternetConnectionChecker]").transform.Find("ConnectionError").gameObject;
			// The finally block restores reachability even when an assertion fails, so later tests
			// keep their network.
			try
			{
				Application.internetReachability = NetworkReachability.NotReachable;
				EngineHost.Frame();
				Assert.True(error.activeSelf);
				// The error pauses the game by setting timeScale to 0, and the status line names
				// the cause.
				Assert.Equal(0f, Time.timeScale);
				Assert.Equal("No internet connection", Find<Text>(error, "Status").text);
			}
			finally
			{
				Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			}
			EngineHost.Frame();
			// One frame after the network returns, the error hides and timeScale is back to 1.
			Assert.False(error.activeSelf);
			Assert.Equal(1f, Time.timeScale);
			// Reload leaves the session logged out, and the same panel then shows "Connecting..."
			// and pauses the game again.
			PlayFab.PlayFabStore.Reload();
			EngineHost.Frame();
			Assert.True(error.activeSelf);
			Assert.Equal("Connecting...", Find<Text>(error, "Status").text);
			Assert.Equal(0f, Time.timeScale);
			AssertNoCoreExceptions();
		}
	

		[Fact]
		public void TimedScreenAndDelayedSwitchFireOnTimeAndAssetValuesChangeWhatTheyRead()
		{
			StartUi();
			// The screen's time is read from an asset variable (0.5 s), so changing the asset
			// changes the timing.
			FloatVariable seconds = Host.Scenes.Variable<FloatVariable, float>(0.5f);
			UIScreenTimed timed = null;
			EngineHost.BuildObjects(() => timed = Host.Scenes.AddScreen<UIScreenTimed>(GameObject.Find("[UIRoot]"), ScreenTypes.retentionScreen));
			Host.Scenes.Set(timed, "screenTime", new FloatReference(seconds));
			int elapsed = 0;
			timed.OnTimeElapsed.AddListener(() => elapsed++);
			UI.SwitchScreen(timed);
			// OnTimeElapsed has not fired after 20 frames but has fired once by 30, which brackets
			// the 0.5 s.
			EngineHost.Run(20);
			Assert.Equal(0, elapsed);
			EngineHost.Run(10);
			Assert.Equal(1, elapsed);
			LoadScreenOnStart later = null;
			EngineHost.BuildObjects(() => later = new GameObject("Arena").AddComponent<LoadScreenOnStart>());
			Host.Scenes.Set(later, "_screenType", ScreenTypes.settings);
			// LoadScreenOnStart waits about a second (still on the timed screen after 45 frames,
			// on settings by 55) and then destroys its own object.
			EngineHost.Run(45);
			Assert.Same(timed, UI.CurrentScreen);
			EngineHost.Run(10);
			Assert.Equal(ScreenTypes.settings, UI.CurrentScreen.ScreenType);
			// Compared with == because Unity objects compare equal to null once destroyed, while
			// the C# reference stays set.
			Assert.True(later == null);

			IntReference counter = new IntReference(Host.Scenes.Variable<IntVariable, int>(3));
			// ApplyChanges adds to the stored value: 3 and 2 make 5, up (0,1,0) and right (1,0,0)
			// make (1,1,0), and "ab" with "c" makes "abc", which is also returned.
			counter.ApplyChanges(2);
			Assert.Equal(5, counter.Value);
			Vector3Reference offset = new Vector3Reference(Host.Scenes.Variable<Vector3Variable, Vector3>(Vector3.up));
			offset.ApplyChanges(Vector3.right);
			Assert.Equal(new Vector3(1, 1, 0), offset.Value);
			StringReference text = new StringReference(Host.Scenes.Variable<StringVariable, string>("ab"));
			Assert.Equal("abc", text.ApplyChanges("c"));
			Assert.Equal("abc", text.Value);
			AssertNoCoreExceptions();
		}

		[Fact]
		public void SkinsApplyTheirDataAndLookForTheIconOnlyWhenAsked()
		{
			UIDataButton data = ScriptableObject.CreateInstance<UIDataButton>();
			Sprite confirm = new Sprite { name = "Confirm" };
			// The skin data is set up before any object is built, so the skins find it when they
			// start.
			Host.Scenes.Set(data, "confirmColor", Color.green);
			Host.Scenes.Set(data, "confirmIcon", confirm);
			UIDataText textData = ScriptableObject.CreateInstance<UIDataText>();
			Host.Scenes.Set(textData, "size", 24);
			Host.Scenes.Set(textData, "upperCase", BooleanStates.True);
			GameObject withIcon = null, plain = null, label = null;
			EngineHost.BuildObjects(() =>
			{
				withIcon = Host.Scenes.Ui("Ok", null);
				Host.Scenes.Ui("Icon", withIcon).AddComponent<Image>();
				UISkinButton skin = withIcon.AddComponent<UISkinButton>();
				Host.Scenes.Set(skin, "data", data);
				Host.Scenes.Set(skin, "type", ButtonType.Confirm);
				// The icon is looked up only when useIcon is True; the plain button has no type
				// set and no icon flag.
				Host.Scenes.Set(skin, "useIcon", BooleanStates.True);
				plain = Host.Scenes.Ui("Plain", null);
				Host.Scenes.Set(plain.AddComponent<UISkinButton>(), "data", data);
				label = Host.Scenes.Ui("Label", null);
				label.AddComponent<Text>().text = "Arena";
				Host.Scenes.Set(label.AddComponent<UISkinText>(), "data", textData);
			});
			EngineHost.Frame();
			Assert.Equal(Color.green, withIcon.GetComponent<Image>().color);
			Assert.Same(confirm, Find<Image>(withIcon, "Icon").sprite);
			// A button without a skin type still gets SpriteSwap and a white tint from the same
			// data.
			Assert.Equal(Selectable.Transition.SpriteSwap, plain.GetComponent<Button>().transition);
			Assert.Equal(Color.white, plain.GetComponent<Image>().color);
			// upperCase rewrites the label's existing text ("Arena" becomes "ARENA") and size sets
			// its font size.
			Assert.Equal("ARENA", label.GetComponent<Text>().text);
			Assert.Equal(24, label.GetComponent<Text>().fontSize);
			AssertNoCoreExceptions();
		}

		[Fact]
		public void SkinsDressTheArenaTitleAndThePrivacyButtons()
		{
			StartMenu();
			Object.FindObjectsOfType<ArenaButton>().OrderBy(b => b.name).First().OnPointerClick(null);
			RunUntil(() => UIController.IsScreenAwalible(ScreenTypes.arena), 100);
			Text title = On(ScreenTypes.arena, "ArenaInfo/arenaName").GetComponent<Text>();
			// Tuples compare all four values in one assertion, so a failure reports the whole set
			// together.
			Assert.Equal((36, FontStyle.Bold, "Title", Color.white), (title.fontSize, title.fontStyle, title.font.name, title.color));
			UI.SwitchScreen(ScreenTypes.privacyPolicy);
			EngineHost.Frame();
			Button discard = On(ScreenTypes.privacyPolicy, "Discard").GetComponent<Button>();
			// The discard button gets SpriteSwap with its own disabled sprite, a red-brown tint
			// and a decline icon.
			Assert.Equal((Selectable.Transition.SpriteSwap, "button_disabled", "button"), (discard.transition, discard.spriteState.disabledSprite.name, discard.GetComponent<Image>().sprite.name));
			Assert.Equal(new Color(0.75f, 0.25f, 0.2f, 1), discard.GetComponent<Image>().color);
			Assert.Equal("icon_decline", Find<Image>(discard.gameObject, "Icon").sprite.name);
			AssertNoCoreExceptions();
		}

		[Fact]
		public void FloatingLabelsGoUnderTheUiRootAndAwayAfterThreeSeconds()
		{
			StartUi();
			GameObject root = GameObject.Find("[UIRoot]");
			// The new label is added as the last child of the root, not under the settings screen
			// passed in, so its index is the child count before the call.
			int before = root.transform.childCount;
			FloatingTextController.Instance.Populate(Screen(ScreenTypes.settings).transform, "+5", Color.yellow, 30);
			Transform label = root.transform.GetChild(before);
			Assert.Equal("+5", label.GetComponent<Text>().text);
			Assert.Equal(30, label.GetComponent<Text>().fontSize);
			EngineHost.Run(140);
			// The label is still alive after 140 frames and gone by 160, which brackets its
			// three-second life.
			Assert.True(label != null);
			EngineHost.Run(20);
			Assert.True(label == null);
			AssertNoCoreExceptions();
		}

		[Fact]
		public void TooltipCountsTheBattleStartAndTheWaitForTheNextWave()
		{
			StartUi();
			Text text = Find<Text>(GameObject.Find("[Tooltip]"), "Panel/Text");
			BattleGenerator.GG2BaseBattleController.OnStartAnyBattle();
			List<string> seen = new List<string>();
			// Records each change of the text over 220 frames, so the countdown is checked as a
			// sequence and not frame by frame.
			for (int i = 0; i < 220; i++)
			{
				EngineHost.Frame();
				if (seen.Count == 0 || seen.Last() != text.text) seen.Add(text.text);
			}
			Assert.Equal(new[] { "", "Ready", "Steady", "Go!", "" }, seen);
			BattleGenerator.GG2BaseBattleController.OnDelayBeforeNextWaveAnyBattle(2.5f);
			EngineHost.Frame();
			// The wait is shown in whole seconds, so 2.5 s first reads as "Next wave in 2"; 50
			// frames later it reads 1, and after 50 more the panel is hidden.
			Assert.Equal("Next wave in 2", text.text);
			EngineHost.Run(50);
			Assert.Equal("Next wave in 1", text.text);
			EngineHost.Run(50);
			Assert.False(text.transform.parent.gameObject.activeSelf);
			AssertNoCoreExceptions();
		}

		[Fact]
		public void ScrollHelpersSnapToTheNearestItemAndPageWithDotsAndTabsHighlightTheOpenPanel()
		{
			ScrollRect scroll = null;
			ScreenSpecial tabs = null;
			Sprite on = new Sprite(), off = new Sprite();
			EngineHost.BuildObjects(() =>
			{
				scroll = Host.Scenes.Ui("List", null).AddComponent<ScrollRect>();
				scroll.horizontal = true;
				scroll.vertical = false;
				scroll.gameObject.AddComponent<ScrollSnaping>();
				tabs = Host.Scenes.Ui("Bank", null).AddComponent<ScreenSpecial>();
				for (int i = 0; i < 2; i++)
				{
					GameObject panel = Host.Scenes.Ui("Panel" + i, tabs.gameObject);
					panel.SetActive(i == 0);
					GameObject tab = Host.Scenes.Ui("Tab" + i, tabs.gameObject);
					tab.AddComponent<Image>();
					Button button = tab.AddComponent<Button>();
					// The highlighted sprite marks the open tab and the disabled sprite marks the
					// others.
					button.spriteState = new SpriteState { highlightedSprite = on, disabledSprite = off };
					((List<GameObject>)typeof(ScreenSpecial).GetField("panels", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(tabs)).Add(panel);
					((List<Button>)typeof(ScreenSpecial).GetField("buttons", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(tabs)).Add(button);
				}
				Host.Scenes.Set(tabs, "selectedPanel", tabs.transform.Find("Panel0").gameObject);
			});
			ScrollSnaping snap = scroll.GetComponent<ScrollSnaping>();
			// With 4 items the snap points are 0, 1/3, 2/3 and 1; a drag released at 0.2 is nearer
			// to 1/3 than to 0, so the index becomes 1 and the scroll eases to 0.333.
			snap.SetDataCount(4);
			snap.OnBeginDrag(null);
			scroll.horizontalNormalizedPosition = 0.2f;
			snap.OnEndDrag(null);
			Assert.Equal(1, snap.CurrentIndex);
			EngineHost.Run(30);
			Assert.Equal(1f / 3, scroll.horizontalNormalizedPosition, 3);

			GameObject carousel = null;
			EngineHost.BuildObjects(() =>
			{
				carousel = Host.Scenes.Ui("News", null);
				for (int i = 0; i < 3; i++) Host.Scenes.Ui("Item" + i, carousel);
				carousel.AddComponent<UnityEngine.UI.Extensions.ScrollSnap>();
				ScrollRectPaginationHelper pages = carousel.AddComponent<ScrollRectPaginationHelper>();
				Host.Scenes.Set(pages, "scrollDelay", 1f);
				// The dot prefab is one image, and one copy of it is made for each item.
				Host.Scenes.Set(pages, "dotPrefab", EngineHost.MakePrefab(Host.Scenes.Ui("Dot", null)).AddComponent<Image>());
				Host.Scenes.Set(pages, "dotsContainer", Host.Scenes.Ui("Dots", null).GetComponent<RectTransform>());
			});
			EngineHost.Frame();
			Transform dots = GameObject.Find("Dots").transform;
			Assert.Equal(3, dots.childCount);
			// The current page's dot is fully opaque and the others are at half alpha.
			Assert.Equal(new[] { 1f, 0.5f, 0.5f }, Enumerable.Range(0, 3).Select(i => dots.GetChild(i).GetComponent<Image>().color.a));
			// With a scroll delay of 1 s, the carousel turns to page 1 on its own within 51
			// frames, and the dots follow.
			EngineHost.Run(51);
			Assert.Equal(1, carousel.GetComponent<UnityEngine.UI.Extensions.ScrollSnap>().CurrentPage());
			Assert.Equal(1f, dots.GetChild(1).GetComponent<Image>().color.a);

			// Opening a panel hides the one that was open and swaps the tab sprites to match.
			tabs.OpenPanel(tabs.transform.Find("Panel1").gameObject);
			EngineHost.Frame();
			Assert.False(tabs.transform.Find("Panel0").gameObject.activeSelf);
			Assert.Same(on, Find<Image>(tabs.gameObject, "Tab1").sprite);
			Assert.Same(off, Find<Image>(tabs.gameObject, "Tab0").sprite);
			AssertNoCoreExceptions();
		}

		[Fact]
		public void QualityFollowsTheDevicesMemoryAndCores()
		{
			// SystemInfo values are static and settable, so they are saved first and restored in
			// finally for the tests that follow.
			int memory = SystemInfo.systemMemorySize, video = SystemInfo.graphicsMemorySize;
			try
			{
				SystemInfo.systemMemorySize = 2048;
				SystemInfo.graphicsMemorySize = 512;
				// The level is chosen when the component starts; QualitySettings keeps the index
				// it was given, which GetQualityLevel then returns.
				EngineHost.BuildObjects(() => new GameObject("Q").AddComponent<AutoQualitySettings>());
				Assert.Equal((int)QualityMode.Medium, QualitySettings.GetQualityLevel());
				// With 1 GB of memory and the same 512 MB of video memory, the level drops from
				// Medium to VeryLow.
				SystemInfo.systemMemorySize = 1024;
				EngineHost.BuildObjects(() => new GameObject("Q").AddComponent<AutoQualitySettings>());
				Assert.Equal((int)QualityMode.VeryLow, QualitySettings.GetQualityLevel());
			}
			finally
			{
				SystemInfo.systemMemorySize = memory;
				SystemInfo.graphicsMemorySize = video;
			}
		}

		[Fact]
		public void FakeProgressbarFillsItsFillerOverTime()
		{
			PeldaTia.Features.UI.Utility.FakeProgressbar bar = null;
			EngineHost.BuildObjects(() =>
			{
				GameObject root = Host.Scenes.Ui("Loading", null);
				// The filler starts at 0.5 so the test can see that the bar resets it to 0 when it
				// starts.
				Host.Scenes.Ui("Filler", Host.Scenes.Ui("LoadingBackground", Host.Scenes.Ui("ContentHolder", root))).AddComponent<Image>().fillAmount = 0.5f;
				root.AddComponent<Image>();
				bar = root.AddComponent<PeldaTia.Features.UI.Utility.FakeProgressbar>();
				// 0.1 and 0.25 are the duration and increment of the fake progress, which reaches
				// a full bar within about 115 frames.
				Host.Scenes.Set(bar, "duration", new FloatReference(0.1f));
				Host.Scenes.Set(bar, "increment", new FloatReference(0.25f));
			});
			EngineHost.Frame();
			Image filler = Find<Image>(bar.gameObject, "ContentHolder/LoadingBackground/Filler");
			Assert.Equal(0f, filler.fillAmount);
			bar.StartFakeLoading();
			EngineHost.Run(55);
			Assert.True(filler.fillAmount > 0f && filler.fillAmount < 1f);
			EngineHost.Run(60);
			Assert.Equal(1f, filler.fillAmount);
			AssertNoCoreExceptions();
		}

		[Fact]
		public void CanvasOverriderAnchorsToTheSafeAreaAndAddsItsSortingOrder()
		{
			int width = UnityEngine.Screen.width, height = UnityEngine.Screen.height;
			try
			{
				// Safe area (0,100,1000,1800) on a 1000x2000 screen gives anchors 100/2000 = 0.05
				// and (100+1800)/2000 = 0.95 on y, and 0 to 1 on x.
				UnityEngine.Screen.width = 1000;
				UnityEngine.Screen.height = 2000;
				UnityEngine.Screen.safeArea = new Rect(0f, 100f, 1000f, 1800f);
				GameObject go = Host.Scenes.Ui("Safe", null);
				Canvas canvas = go.AddComponent<Canvas>();
				CanvasPropertyOverrider overrider = go.AddComponent<CanvasPropertyOverrider>();
				overrider.additionalSortingOrder = 3;
				overrider.UpdateCanvasProperty(10);
				RectTransform rect = go.GetComponent<RectTransform>();
				Assert.Equal(new Vector2(0f, 0.05f), rect.anchorMin);
				Assert.Equal(new Vector2(1f, 0.95f), rect.anchorMax);
				// The sorting order is the order passed in plus additionalSortingOrder: 10 + 3 =
				// 13.
				Assert.Equal(13, canvas.sortingOrder);
			}
			finally
			{
				UnityEngine.Screen.width = width;
				UnityEngine.Screen.height = height;
				// The safe area is reset to the whole screen, which is also what the getter
				// returns when no area has been set.
				UnityEngine.Screen.safeArea = new Rect(0f, 0f, width, height);
			}
		}

		// A scroll view: viewport 100x100, content 300x300, arrows beside it.
		static ScrollRect ScrollView(GameObject root, bool horizontal)
		{
			// ScrollRect moves content by change times (content size minus viewport size); with
			// 300 against 100, hidden is 200, so a step of 0.2 moves the content by 40.
			ScrollRect scroll = root.AddComponent<ScrollRect>();
			scroll.viewport = Host.Scenes.Ui("Viewport", root).GetComponent<RectTransform>();
			scroll.content = Host.Scenes.Ui("Content", scroll.viewport.gameObject).GetComponent<RectTransform>();
			scroll.content.sizeDelta = new Vector2(300f, 300f);
			scroll.horizontal = horizontal;
			scroll.vertical = !horizontal;
			return scroll;
		}

		[Fact]
		public void ScrollArrowsShowForLargeContentAndTintTheWayItMoves()
		{
			ScrollRect scroll = null;
			Image up = null, down = null;
			EngineHost.BuildObjects(() =>
			{
				GameObject root = Host.Scenes.Ui("Scroll", null);
				up = Host.Scenes.Ui("Up", root).AddComponent<Image>();
				down = Host.Scenes.Ui("Down", root).AddComponent<Image>();
				// The up arrow starts inactive so the test can see the helper show it for content
				// larger than the view.
				up.gameObject.SetActive(false);
				scroll = ScrollView(root, false);
				ScrollArrowsHelper arrows = root.AddComponent<ScrollArrowsHelper>();
				Host.Scenes.Set(arrows, "upArrow", up);
				Host.Scenes.Set(arrows, "downArrow", down);
				Host.Scenes.Set(arrows, "normalColor", Color.white);
				Host.Scenes.Set(arrows, "dragColor", Color.red);
			});
			EngineHost.Frame();
			Assert.True(up.gameObject.activeSelf);
			Assert.Equal(Color.white, up.color);
			// Moving the content down by 5 units counts as a move towards the top, so the up arrow
			// turns to the drag colour and the down arrow stays normal.
			scroll.content.localPosition -= new Vector3(0f, 5f, 0f);
			EngineHost.Frame();
			Assert.Equal(Color.red, up.color);
			Assert.Equal(Color.white, down.color);
			AssertNoCoreExceptions();
		}

		[Fact]
		public void ScrollButtonMovesItsScrollOneStep()
		{
			ScrollRect scroll = null;
			ScrollButton right = null;
			EngineHost.BuildObjects(() =>
			{
				GameObject root = Host.Scenes.Ui("Scroll", null);
				scroll = ScrollView(root, true);
				right = Host.Scenes.Ui("Right", root).AddComponent<ScrollButton>();
				right.gameObject.AddComponent<Button>();
				Host.Scenes.Set(right, "currentScroll", scroll);
				// Type 1 is the button that scrolls forward; one click moves the normalized
				// position from 0 to 0.2.
				Host.Scenes.Set(right, "type", 1);
			});
			EngineHost.Frame();
			right.OnPointerClick(new PointerEventData(EventSystem.current));
			EngineHost.Run(2);
			Assert.Equal(0.2f, scroll.horizontalNormalizedPosition, 3);
			AssertNoCoreExceptions();
		}

		[Fact]
		public void ScrollPivotPinsLargeContentAndCentresSmall()
		{
			ScrollRect scroll = null;
			EngineHost.BuildObjects(() =>
			{
				GameObject root = Host.Scenes.Ui("Scroll", null);
				scroll = ScrollView(root, true);
				root.AddComponent<raltevik.ui.ScrollViewPivotController>();
			});
			EngineHost.Frame();
			// Content wider than the view gets pivot 0 and is pinned to the left edge.
			Assert.Equal(0f, scroll.content.pivot.x);
			scroll.content.sizeDelta = new Vector2(50f, 50f);
			EngineHost.Frame();
			Assert.Equal(0.5f, scroll.content.pivot.x);
			// Content of 50 in a view of 100 has nothing hidden, so ScrollRect moves nothing and
			// the position stays at 0 while the pivot centres it.
			Assert.Equal(0f, scroll.horizontalNormalizedPosition);
			AssertNoCoreExceptions();
		}

		static Camera MainCamera(Vector3 position)
		{
			GameObject go = new GameObject("Main Camera");
			// Camera.main returns the first active camera with this tag, so the tag makes this
			// camera the main one.
			go.tag = "MainCamera";
			go.transform.position = position;
			return go.AddComponent<Camera>();
		}

		[Fact]
		public void NewsPagesWithDotsAndTheInventoryAndTotemRowsScrollByTheirButtons()
		{
			StartMenu();
			NewsSystem.Instance.AddAllNews();
			NewsSystem.Instance.ShowNewsScreen();
			EngineHost.Run(20);
			Transform dots = On(ScreenTypes.news, "Dots");
			Assert.Equal(On(ScreenTypes.news, "NewsList/Container").childCount, dots.childCount);
			// Only the first two dots are checked; at the start the first is current and the
			// second is at half alpha.
			Assert.Equal(new[] { 1f, 0.5f }, Enumerable.Range(0, 2).Select(i => dots.GetChild(i).GetComponent<Image>().color.a));
			EngineHost.Run(250);
			Assert.Equal(1f, dots.GetChild(1).GetComponent<Image>().color.a);

			// Adding item 2100 before the slot is opened gives the inventory list enough entries
			// to scroll, so both arrows show.
			PlayerDataManager.AddItem(EntityProfilesDb.GetProfile(2100) as PeldaTia.Framework.Data.Profiles.Items.ItemProfileBase, 1);
			UI.SwitchScreen(ScreenTypes.profile);
			RunUntil(() => UIController.IsScreenAwalible(ScreenTypes.profile), 100);
			Transform list = On(ScreenTypes.profile, "Inventory/ItemList");
			list.parent.Find("MainArmSlot").GetComponent<ProfileSlotBtn>().OnPointerClick(null);
			EngineHost.Run(2);
			Assert.True(list.Find("upButton").gameObject.activeSelf && list.Find("downButton").gameObject.activeSelf);
			Click(Find<Button>(list.gameObject, "downButton"));
			EngineHost.Run(3);
			// After the down click, one of the two arrows is tinted yellow to show the direction
			// of the move.
			Assert.Contains(Color.yellow, new[] { Find<Image>(list.gameObject, "upButton").color, Find<Image>(list.gameObject, "downButton").color });

			ScrollRect totems = On(ScreenTypes.profile, "Totems").GetComponent<ScrollRect>();
			// The totem row's content is wider than its view, so its pivot is pinned at 0, and its
			// Right button steps the position to 0.2.
			Assert.Equal(0f, totems.content.pivot.x);
			totems.transform.Find("Right").GetComponent<ScrollButton>().OnPointerClick(null);
			EngineHost.Run(2);
			Assert.Equal(0.2f, totems.horizontalNormalizedPosition, 3);
			AssertNoCoreExceptions();
		}

		[Fact]
		public void TransparentCameraFollowsTheMainCameraWithoutItsLayer()
		{
			Camera main = null, overlay = null;
			EngineHost.BuildObjects(() =>
			{
				main = MainCamera(new Vector3(0f, 5f, 0f));
				main.fieldOfView = 40f;
				GameObject go = new GameObject("Overlay");
				go.layer = 5;
				overlay = go.AddComponent<Camera>();
				go.AddComponent<CameraTransparentController>();
			});
			EngineHost.Frame();
			// Layer 5 is named UI in the LayerMask table; removing bit 1<<5 = 32 from the default
			// mask -1 leaves ~32.
			Assert.Equal(~32, main.cullingMask);
			// The overlay is parented under the main camera and placed at its position, so it
			// follows the camera.
			Assert.Same(main.transform, overlay.transform.parent);
			Assert.Equal(main.transform.position, overlay.transform.position);
			main.fieldOfView = 50f;
			EngineHost.Frame();
			// The field of view is copied every frame, so a change to the main camera shows up on
			// the overlay one frame later.
			Assert.Equal(50f, overlay.fieldOfView);
		}

		[Fact]
		public void CanvasTakesTheMainCameraAndElementFacesIt()
		{
			Camera main = null;
			Canvas canvas = null;
			Transform element = null;
			EngineHost.BuildObjects(() =>
			{
				main = MainCamera(new Vector3(0f, 0f, 10f));
				GameObject go = Host.Scenes.Ui("Canvas3d", null);
				canvas = go.AddComponent<Canvas>();
				go.AddComponent<SetCameraTo3dCanvas>();
				element = Host.Scenes.Ui("Label", null).transform;
				element.gameObject.AddComponent<PeldaTia.Features.UI.Utility.UIElementLooksAtCamera>();
			});
			EngineHost.Frame();
			Assert.Same(main, canvas.worldCamera);
			// 900 is the plane distance the component sets on the canvas, together with the main
			// camera it finds through Camera.main.
			Assert.Equal(900f, canvas.planeDistance);
			// Scale x of -1 mirrors the element so that its text reads correctly while it faces
			// the camera.
			Assert.Equal(new Vector3(-1f, 1f, 1f), element.localScale);
			// With the camera at z = 10, the element turns so that its forward points along +z.
			Assert.True(Vector3.Distance(Vector3.forward, element.forward) < 0.001f);
		}

		[Fact]
		public void SceneLoaderFillsThenAddsTheSceneAndClosesItsScreen()
		{
			bool built = false;
			// Scene 7 is registered with a build callback, so the test can tell that the loader
			// actually loaded the scene.
			EngineHost.RegisterScene(7, "Extra", () => built = true);
			SceneLoader loader = null;
			EngineHost.BuildObjects(() =>
			{
				GameObject root = Host.Scenes.Ui("LoadingScreen", null);
				root.AddComponent<CanvasGroup>();
				RuntimeAnimatorController c = new RuntimeAnimatorController();
				c.AddState("Shown");
				// Hiding plays the "hide" state for 0.2 s and then moves to BaseUIScreenIdle,
				// which is how the screen finishes closing.
				c.AddState("Hiding", "hide", 0.2f, "BaseUIScreenIdle");
				c.AddState("BaseUIScreenIdle");
				root.AddComponent<Animator>().runtimeAnimatorController = c;
				UIScreen screen = root.AddComponent<UIScreen>();
				Host.Scenes.Set(screen, "defaultEnabledElements", new List<GameObject>());
				Host.Scenes.Set(screen, "defaultDisabledElements", new List<GameObject>());
				Host.Scenes.Ui("Loader", Host.Scenes.Ui("Loading", root)).AddComponent<Image>();
				loader = root.AddComponent<SceneLoader>();
				// In Fake mode the bar fills by 0.25 steps over 0.1 s periods, so it is already
				// full by the time the load runs within 120 frames.
				Host.Scenes.Set(loader, "progressType", ProgressTypes.Fake);
				Host.Scenes.Set(loader, "fakeLoadingTime", new FloatReference(0.1f));
				Host.Scenes.Set(loader, "fakeLoadingIncrement", new FloatReference(0.25f));
			});
			EngineHost.Frame();
			loader.LoadScene(7);
			EngineHost.Run(120);
			Assert.Equal(1f, Find<Image>(loader.gameObject, "Loading/Loader").fillAmount);
			Assert.True(built);
			Assert.Equal("Extra", SceneManager.GetActiveScene().name);
			// After the scene is added, the loader closes its own screen and deactivates its
			// object.
			Assert.False(loader.gameObject.activeSelf);
			AssertNoCoreExceptions();
		}
	}
}
