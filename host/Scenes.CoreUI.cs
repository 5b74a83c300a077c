// The core UI area's part of the scenes: the system prefabs GameManager spawns, the core screens and overlays of scene 1, and scene 2 "Main".
using System.Collections.Generic;
using PeldaTia;
using PeldaTia.Core;
using PeldaTia.Core.Audio;
using PeldaTia.Features.UI;
using PeldaTia.Framework.Data.Properties;
using RALTEVIK;
using RALTEVIK.UI;
using raltevik.ui;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using ScreenTypes = PeldaTia.Features.UI.UIController.ScreenTypes;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>
		/// One clip object shared as the music controller's menu theme.
		/// </summary>
		public static readonly AudioClip MenuTheme = new AudioClip { name = "MenuTheme", length = 120 };

		// The game's store page, opened by rate-us and by the new-version button.
		public const string StoreUrlAndroid = "market://details?id=game";

		// The audio hub (its four sources, the mixer snapshots, the music per scene), the localization table and the floating labels.
		static partial void SystemPrefabs(List<GameObject> prefabs)
		{
			GameObject audio = new GameObject("[AudioController]");
			// The four sources are children created before AudioController is added, so they
			// already exist beside it.
			foreach (string source in new[] { "[Music]", "[Aux]", "[Ambience]", "[Events]" })
			{
				new GameObject(source, typeof(AudioSource)).transform.SetParent(audio.transform, false);
			}
			AudioController controller = audio.AddComponent<AudioController>();
			Set(controller, "eventSnapshot", new AudioMixerSnapshot { name = "Event" });
			Set(controller, "idle", new AudioMixerSnapshot { name = "Idle" });
			Set(audio.AddComponent<MusicController>(), "menuTheme", MenuTheme);
			// Each built object becomes a prefab and goes on the list of system prefabs.
			prefabs.Add(EngineHost.MakePrefab(audio));

			GameObject localization = new GameObject("[LocalizationController]");
			LocalizationCollection title = new LocalizationCollection { Key = "GameTitle" };
			// The "GameTitle" key holds one entry per culture, Russian and English.
			title.Localizations.Add(new LocalizationProperty(Cultures.Ru, "Гладиатор"));
			title.Localizations.Add(new LocalizationProperty(Cultures.En, "Gladiator"));
			localization.AddComponent<LocalizationController>().Localizations.Add(title);
			prefabs.Add(EngineHost.MakePrefab(localization));

			GameObject floating = new GameObject("[FloatingTextController]");
			GameObject label = Ui("FloatingText", null);
			label.AddComponent<Text>();
			// The floating label is built with no parent and turned into a prefab before it is
			// handed to the controller.
			Set(floating.AddComponent<FloatingTextController>(), "prefab", EngineHost.MakePrefab(label));
			prefabs.Add(EngineHost.MakePrefab(floating));
		}

		// The transition screen, settings, rate-us and privacy screens; the background, the top bar and the loader overlay.
		static partial void CoreScreens(GameObject root, UIController controller)
		{
			GameObject background = Ui("[Background]", root);
			// The background starts fully transparent and becomes the first child, so it is drawn
			// behind every later sibling.
			background.AddComponent<CanvasGroup>().alpha = 0;
			background.AddComponent<UIBackground>();
			background.transform.SetAsFirstSibling();

			UIScreen transition = AddScreen<UIScreen>(root, ScreenTypes.transition);
			GameObject transitionImage = Ui("Background", transition.gameObject);
			transitionImage.AddComponent<Image>();
			TransitionScreenBackgroundController transitionBackground = transitionImage.AddComponent<TransitionScreenBackgroundController>();
			Set(transitionBackground, "onBattle", new Sprite { name = "OnBattle" });
			Set(transitionBackground, "win", new Sprite { name = "Win" });
			Set(transitionBackground, "fail", new Sprite { name = "Fail" });
			GameObject bar = Ui("ProgressBar", transition.gameObject);
			ProgressBar progressBar = bar.AddComponent<ProgressBar>();
			Set(progressBar, "progressbar", bar.GetComponent<Image>());
			Set(progressBar, "loadingText", Ui("LoadingText", bar).AddComponent<Text>());
			Set(progressBar, "versionApplicationText", Ui("Version", bar).AddComponent<Text>());

			GameObject settings = AddScreen<UIScreen>(root, ScreenTypes.settings).gameObject;
			SettingsScreen settingsScreen = settings.AddComponent<SettingsScreen>();
			Set(settingsScreen, "soundSlider", Ui("SoundSlider", settings).AddComponent<Slider>());
			Set(settingsScreen, "musicSlider", Ui("MusicSlider", settings).AddComponent<Slider>());
			Set(settingsScreen, "soundButton", Ui("SoundButton", settings).AddComponent<Button>());
			Set(settingsScreen, "musicButton", Ui("MusicButton", settings).AddComponent<Button>());
			// These Finds look the two buttons up by name under the settings screen, so their
			// names there must stay unique.
			settingsScreen.transform.Find("SoundButton").gameObject.AddComponent<Image>();
			settingsScreen.transform.Find("MusicButton").gameObject.AddComponent<Image>();
			// The sliders stand full, as the scene's do, so a stored volume of 0 moves them and dims its button.
			foreach (Slider slider in settings.GetComponentsInChildren<Slider>(true))
			{
				slider.value = 1;
			}

			GameObject rateUs = AddScreen<UIScreen>(root, ScreenTypes.rateUs).gameObject;
			GameObject later = Ui("Later", rateUs);
			RateUsButton rateUsButton = later.AddComponent<RateUsButton>();
			Set(rateUsButton, "appUrlAndroid", StoreUrlAndroid);
			Set(rateUsButton, "closePanels", new List<Button> { later.GetComponent<Button>() });
			Set(rateUsButton, "openMarkets", new List<Button> { Ui("Rate", rateUs).AddComponent<Button>() });
			// Rate gets the confirm skin and Later the decline skin, and Skin also adds each one
			// an Icon child.
			Skin(rateUs.transform.Find("Rate").gameObject, ButtonType.Confirm);
			Skin(later, ButtonType.Decline);

			GameObject privacy = AddScreen<UIScreen>(root, ScreenTypes.privacyPolicy).gameObject;
			PrivacyPolicyScreen privacyScreen = privacy.AddComponent<PrivacyPolicyScreen>();
			Set(privacyScreen, "acceptButton", Ui("Accept", privacy).AddComponent<Button>());
			Set(privacyScreen, "discardButton", Ui("Discard", privacy).AddComponent<Button>());
			Set(privacyScreen, "closeButton", Ui("Close", privacy).AddComponent<Button>());
			Skin(privacy.transform.Find("Accept").gameObject, ButtonType.Confirm);
			Skin(privacy.transform.Find("Discard").gameObject, ButtonType.Decline);

			GameObject topBar = Ui("[TopBar]", root);
			topBar.AddComponent<CanvasGroup>();
			UITopBar uiTopBar = topBar.AddComponent<UITopBar>();
			GameObject back = Ui("BackButton", topBar);
			// Back returns to the controller's previous screen.
			back.AddComponent<Button>().onClick.AddListener(controller.ToPreviousScreen);
			GameObject menuButton = Ui("MainMenuButton", topBar);
			menuButton.AddComponent<Button>().onClick.AddListener(uiTopBar.MainMenuTrigger);
			GameObject menuPanel = Ui("MainMenuPanel", topBar);
			// The main menu panel starts hidden.
			menuPanel.SetActive(false);
			Ui("Settings", menuPanel).AddComponent<Button>().onClick.AddListener(() => controller.SwitchScreen(ScreenTypes.settings));
			Ui("PrivacyPolicy", menuPanel).AddComponent<Button>().onClick.AddListener(() => controller.SwitchScreen(ScreenTypes.privacyPolicy));
			Set(uiTopBar, "_mainBar", Ui("MainBar", topBar));
			Set(uiTopBar, "_backButton", back);
			Set(uiTopBar, "_mainMenuButton", menuButton);
			Set(uiTopBar, "_mainMenuPanel", menuPanel);
			// The top bar shows on these screens; province and map are missing from the
			// back-button list below, so they show the bar without Back.
			Set(uiTopBar, "_targeScreenTypeses", new[] { ScreenTypes.province, ScreenTypes.map, ScreenTypes.arena, ScreenTypes.profile, ScreenTypes.settings, ScreenTypes.bankScreen, ScreenTypes.libraryScreen, ScreenTypes.statUpgrades, ScreenTypes.leaderBoard, ScreenTypes.privacyPolicy, ScreenTypes.pvpLoader, ScreenTypes.news });
			Set(uiTopBar, "_backButtonScreenTypes", new[] { ScreenTypes.profile, ScreenTypes.settings, ScreenTypes.bankScreen, ScreenTypes.libraryScreen, ScreenTypes.statUpgrades, ScreenTypes.leaderBoard, ScreenTypes.privacyPolicy, ScreenTypes.arena, ScreenTypes.pvpLoader, ScreenTypes.news });

			GameObject loader = Ui("[LoaderScreen]", root);
			// The loader overlay starts fully transparent.
			loader.AddComponent<CanvasGroup>().alpha = 0;
			LoaderScreenController loaderScreen = loader.AddComponent<LoaderScreenController>();
			GameObject progress = Ui("Progress", loader);
			Set(loaderScreen, "_progressElement", progress);
			Set(loaderScreen, "_progressBar", Ui("Fill", progress).AddComponent<Image>());
			Set(loaderScreen, "_jobText", Ui("JobText", loader).AddComponent<Text>());
			Set(loaderScreen, "_animatebleElement", Ui("Spinner", loader).GetComponent<RectTransform>());
			GameObject breack = Ui("Break", loader);
			// The break element starts hidden.
			breack.SetActive(false);
			Set(loaderScreen, "_breackElement", breack);
			Set(loaderScreen, "_breackText", Ui("BreakText", breack).AddComponent<Text>());

			GameObject tooltip = Ui("[Tooltip]", root);
			GameObject tooltipPanel = Ui("Panel", tooltip);
			tooltipPanel.SetActive(false);
			TooltipController tooltipController = tooltip.AddComponent<TooltipController>();
			Set(tooltipController, "panel", tooltipPanel);
			Set(tooltipController, "text", Ui("Text", tooltipPanel).AddComponent<Text>());
			root.AddComponent<AutoQualitySettings>();
		}

		// A button's skin from the game's button data: its sprites, and its role's colour and icon.
		static void Skin(GameObject button, ButtonType type)
		{
			Ui("Icon", button).AddComponent<Image>();
			UISkinButton skin = button.AddComponent<UISkinButton>();
			// The button data comes from Resources at "UI/Button@UIButton"; Resources.Load returns
			// null when no asset is found there.
			Set(skin, "data", Resources.Load<UIDataButton>("UI/Button@UIButton"));
			Set(skin, "type", type);
			Set(skin, "useIcon", BooleanStates.True);
		}

		// Scene 2 "Main": the menu scene's entry screen and its automatic pop-ups; other areas add theirs through MainObjects.
		static void MainScene()
		{
			GameObject menu = new GameObject("[MainMenu]");
			menu.AddComponent<MainMenuScreenOnStart>();
			// The target screens are joined with |, so ScreenTypes is used as flags here.
			Set(menu.AddComponent<SpecialScreensActivator>(), "targetScreens", ScreenTypes.province | ScreenTypes.map | ScreenTypes.arena);
			// The menu objects of other areas are added first, then the quest objects.
			MainObjects();
			QuestMainObjects();
		}

		/// <summary>
		/// Partial methods with no body anywhere are dropped along with their calls, so an area
		/// that adds nothing here costs nothing.
		/// </summary>
		static partial void MainObjects();
		static partial void QuestMainObjects();
	}
}
