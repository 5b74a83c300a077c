// Scene 1 "UI": the UI root (GameManager with its system prefabs, UIController with a UIScreen for each ScreenTypes).
using System;
using System.Collections.Generic;
using PeldaTia.Core;
using PeldaTia.Features.UI;
using PeldaTia.Framework.Data.Variables;
using UnityEngine;
using UnityEngine.UI;
using ScreenTypes = PeldaTia.Features.UI.UIController.ScreenTypes;

namespace Host
{
	public static partial class Scenes
	{
		// The screens of the UI root by type, for the areas that fill them.
		public static readonly Dictionary<ScreenTypes, GameObject> Screens = new Dictionary<ScreenTypes, GameObject>();

		// The plainest controller for a screen's show/hide art: a state entered by each trigger, its clip setting the values it ends on.
		static RuntimeAnimatorController screenAnimation;

		static RuntimeAnimatorController ScreenAnimation
		{
			get
			{
				if (screenAnimation == null)
				{
					screenAnimation = new RuntimeAnimatorController();
					screenAnimation.AddState("BaseUIScreenIdle");
					screenAnimation.AddState("Show", trigger: "show", length: 0.25f, next: "Shown", onEnd: a => SetGroup(a.GetComponent<CanvasGroup>(), true));
					screenAnimation.AddState("Shown");
					screenAnimation.AddState("Hide", trigger: "hide", length: 0.25f, next: "BaseUIScreenIdle", onEnd: a => SetGroup(a.GetComponent<CanvasGroup>(), false));
				}
				return screenAnimation;
			}
		}

		static void SetGroup(CanvasGroup group, bool shown)
		{
			group.alpha = shown ? 1 : 0;
			group.interactable = shown;
			group.blocksRaycasts = shown;
		}

		// Scene 1: the areas add their screens and panels through the hooks below; every other screen type gets a plain UIScreen.
		static void UI()
		{
			Screens.Clear();
			GameObject gameManager = new GameObject("[GameManager]");
			gameManager.SetActive(false);
			GameManager manager = gameManager.AddComponent<GameManager>();
			Set(manager, "dontDestroyOnLoad", true);
			List<GameObject> systemPrefabs = new List<GameObject>();
			SystemPrefabs(systemPrefabs);
			Set(manager, "systemPrefabs", systemPrefabs.ToArray());

			GameObject root = Ui("[UIRoot]", null);
			root.SetActive(false);
			root.AddComponent<Canvas>();
			UIController controller = root.AddComponent<UIController>();
			GameObject holder = Ui("UIHolder", root);
			Set(controller, "UIHolderObject", holder);
			GameObject fader = Ui("[Fader]", root);
			Set(controller, "fader", fader.AddComponent<Image>());
			Set(controller, "fadeInDuration", Variable<FloatVariable, float>(0.5f));
			Set(controller, "fadeOutDuration", Variable<FloatVariable, float>(0.5f));

			CoreScreens(root, controller);
			UIScreens(root, controller);
			ShopScreens(root, controller);
			PvPScreens(root, controller);
			QuestScreens(root, controller);
			MenuScreens(root, controller);
			AccountScreens(root, controller);
			foreach (ScreenTypes type in Enum.GetValues(typeof(ScreenTypes)))
			{
				if (!Screens.ContainsKey(type))
				{
					AddScreen<UIScreen>(root, type);
				}
			}
			BattleScreens(root, controller);
			FightControls(root, controller);
			TutorialScreens(root, controller);
			Set(controller, "startingScreen", Screens[ScreenTypes.empty].GetComponent<UIScreen>());
			root.SetActive(true);
			gameManager.SetActive(true);
		}

		// Each area's system prefabs (spawned by GameManager) and screens; written beside the area's scene code.
		static partial void SystemPrefabs(List<GameObject> prefabs);

		static partial void CoreScreens(GameObject root, UIController controller);

		static partial void UIScreens(GameObject root, UIController controller);
		static partial void ShopScreens(GameObject root, UIController controller);
		static partial void PvPScreens(GameObject root, UIController controller);
		static partial void QuestScreens(GameObject root, UIController controller);
		static partial void MenuScreens(GameObject root, UIController controller);
		static partial void AccountScreens(GameObject root, UIController controller);

		static partial void BattleScreens(GameObject root, UIController controller);
		static partial void FightControls(GameObject root, UIController controller);
		static partial void TutorialScreens(GameObject root, UIController controller);

		// A screen of the UI root: inactive, with its CanvasGroup and the screen Animator.
		public static T AddScreen<T>(GameObject root, ScreenTypes type) where T : UIScreen
		{
			GameObject go = Ui(type + "Screen", root);
			go.SetActive(false);
			T screen = go.AddComponent<T>();
			Set(screen, "screenType", type);
			Set(screen, "defaultEnabledElements", new List<GameObject>());
			Set(screen, "defaultDisabledElements", new List<GameObject>());
			go.GetComponent<Animator>().runtimeAnimatorController = ScreenAnimation;
			SetGroup(go.GetComponent<CanvasGroup>(), false);
			Screens[type] = go;
			return screen;
		}

		// A shared value asset, as the project's variable assets hold.
		public static TVariable Variable<TVariable, TValue>(TValue value) where TVariable : VariableBlueprint<TValue>
		{
			TVariable variable = ScriptableObject.CreateInstance<TVariable>();
			Set(variable, "initialValue", value);
			Set(variable, "runtimeValue", value);
			return variable;
		}
	}
}
