/*
 * Runs one guided tutorial as a Unity component. Every checkInterval seconds of unscaled time,
 * Update calls TryStart, which asks CheckConditions whether the tutorial may begin, and then
 * TryNextStep, which asks CheckConditionsNextStep whether the next step may be shown. The static
 * currentTutorial marks the one running tutorial: StartTutorial claims it and hides objects, and
 * Breack releases it and restores them. Steps come from the TutorialController profile for
 * tutorialType. StartNextStep highlights the matching stepsGameObjects entry, and its click leads
 * to OnStepComplite, which advances currentStepNum. PlayerDataManager quest events keep
 * isTargetQuestActive current, and subclasses override the virtual hooks to add their own gating
 * and input.
 */
using RALTEVIK.UI;
using RALTEVIK.UI.Bank;
using RALTEVIK.UI.fighting;
using DZTimeScale;
using PrilaVo.Framework.Data.Profiles.Notifications;
using PeldaTia;
using PeldaTia.Core;
using PeldaTia.Features.UI;
using PeldaTia.Framework.Data.Profiles.Quests;
using PeldaTia.Framework.Data.Profiles.WorldMap;
using PeldaTia.Framework.Data.Profiles;
using PeldaTia.Framework.Data.Properties;
using PlayFab.ClientModels;
using PlayFab;
using System.Collections.Generic;
using System.Threading.Tasks;
using TPC_Controller.AI;
using TPC_Controller;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine;
using System;

namespace PrilaVo.Framework.Systems.Tutorial
{
	public class EntityTutorialActivator : MonoBehaviour
	{
		/// <summary>
		/// These events are static, so subscribers hear from whichever instance is running, not
		/// from one particular tutorial.
		/// </summary>
		public static event Action<NotifyProfile> OnNotify;

		public static event Action<int> OnStepStarted;

		public static event Action<int> OnStepComplited;

		[SerializeField] protected TutorialTypes tutorialType = TutorialTypes.startFight;
		/// <summary>
		/// Only the entries that are active when the tutorial starts get hidden, and only those are
		/// shown again by Breack.
		/// </summary>
		[SerializeField] protected GameObject[] hidedGameObjects = new GameObject[0];
		/// <summary>
		/// Indexed by step number. A step whose entry is missing or null completes at once with no
		/// highlight.
		/// </summary>
		[SerializeField] protected GameObject[] stepsGameObjects = new GameObject[0];
		/// <summary>
		/// A negative value disables quest gating, and Awake then opens the gate from the start.
		/// Otherwise the tutorial waits until this quest is active and counts as completed once the
		/// quest is completed or rewarded.
		/// </summary>
		[SerializeField] protected int targetQuestID = -1;
		/// <summary>
		/// A negative value disables the level cap. A player above the cap has the tutorial marked
		/// completed instead of started.
		/// </summary>
		[SerializeField] protected int maxLevelLimit = -1;
		private bool isTargetQuestActive;
		/// <summary>
		/// This is non-null while a step is on screen. TryNextStep does nothing until
		/// OnStepComplite clears it.
		/// </summary>
		private TutorialStep currentTutorialStep;
		protected float startTutorialTime;
		/// <summary>
		/// This stays 0 unless a subclass sets it, which makes Update poll every frame.
		/// </summary>
		protected float checkInterval;
		private float nextCheckTime;
		private List<GameObject> hidedObjectsList = new List<GameObject>();
		protected int currentStepNum;
		protected TargetObjectData highLightAreaData;
		/// <summary>
		/// Remembers the last screen type handled, so a preblocker is added once per screen change,
		/// not on every OnSwitchScreen call.
		/// </summary>
		private UIController.ScreenTypes prevCheckedScreen = UIController.ScreenTypes.none;
		/// <summary>
		/// Used to report how long each step took in the PlayFab event.
		/// </summary>
		private float lastStepStartTime;

		public TutorialTypes TutorialType
		{
			get => tutorialType;
		}

		public static EntityTutorialActivator CurrentTutorial
		{
			get => currentTutorial;
		}

		public static bool InProgressMarker
		{
			get => currentTutorial != null;
		}

		/// <summary>
		/// Shared by all subclasses, so at most one tutorial counts as running at a time.
		/// </summary>
		private static EntityTutorialActivator currentTutorial = null;

		private void Awake()
		{
			// A component disabled in the scene never subscribes or initialises.
			if (!enabled) return;

			isTargetQuestActive = targetQuestID < 0;
			PlayerDataManager.OnActivateQuest += OnQuestActivated;
			PlayerDataManager.OnLoadQuest += OnQuestActivated;
			PlayerDataManager.OnCancelQuest += OnQuestCanceled;
			PlayerDataManager.OnCompleteQuest += OnQuestCompleted;
			Init();
			// НЕ вызываем CheckConditions() в Awake - данные PlayerDataManager могут ещё не загрузиться
			InvokeRepeating("TryInitData", 1f, 1f);
		}

		/// <summary>
		/// Runs once a second until PlayerData exists. It then replays the already active quests
		/// through OnQuestActivated, so a target quest activated before Awake subscribed still
		/// opens the gate, and then it stops repeating.
		/// </summary>
		private void TryInitData()
		{
			if (PlayerDataManager.PlayerData == null) return;
			
			// Инициализируем isTargetQuestActive для уже активных квестов
			foreach (var quest in PlayerDataManager.ActiveQuests)
			{
				OnQuestActivated(quest.QuestProfile);
			}
			
			CancelInvoke("TryInitData");
		}

		private void OnDestroy()
		{
			PlayerDataManager.OnActivateQuest -= OnQuestActivated;
			PlayerDataManager.OnCancelQuest -= OnQuestCanceled;
			PlayerDataManager.OnCompleteQuest -= OnQuestCompleted;
			PlayerDataManager.OnLoadQuest -= OnQuestActivated;
		}

		/// <summary>
		/// Waits on a background task that loops until GameManager and its UIControl exist. Then it
		/// subscribes to screen switches and runs the handler once for the screen already shown.
		/// </summary>
		private async void OnEnable()
		{
			nextCheckTime = Time.unscaledTime + checkInterval;

			await Task.Factory.StartNew(
				() =>
				{
					while (GameManager.Instance == null || GameManager.Instance.UIControl == null)
					{
					}
				}
			);

			GameManager.Instance.UIControl.OnSwitchScreen.AddListener(OnSwitchScreen);
			OnSwitchScreen();
		}

		/// <summary>
		/// The subclass hook runs first. A running instance is broken off rather than marked
		/// completed, so it can start again later.
		/// </summary>
		private void OnDisable()
		{
			OnDisableDoSomthing();
			if (currentTutorial == this) Breack();
			GameManager.Instance?.UIControl?.OnSwitchScreen.RemoveListener(OnSwitchScreen);
		}

		protected virtual void Update()
		{
			// Throttles the checks: with checkInterval 0.5, the two tries run at most twice per
			// second of unscaled time.
			if (nextCheckTime > Time.unscaledTime) return;
			nextCheckTime = Time.unscaledTime + checkInterval;
			TryStart();
			TryNextStep();
		}

		protected virtual void OnDisableDoSomthing()
		{
		}

		/// <summary>
		/// When the screen now shown is the target screen of the pending step, it calls
		/// AddPreblockerUI with 2 seconds.
		/// </summary>
		private void OnSwitchScreen()
		{
			List<TutorialStep> tutorialSteps = TutorialController.GetTutorialProfile(tutorialType).Model.TutorialSteps;
			// Past the last step there is no target screen to guard; a tutorial not running guards none.
			if (currentStepNum >= tutorialSteps.Count || currentTutorial != this) return;
			UIController.ScreenTypes targetScreen = tutorialSteps[currentStepNum].TargetScreen;

			// If the screen type is unchanged, nothing happens. For example, after step 1
			// completes on the inventory screen, step 2 on that same screen gets no second
			// preblocker.
			if (prevCheckedScreen == GameManager.Instance.UIControl.CurrentScreen.ScreenType) return;
			prevCheckedScreen = GameManager.Instance.UIControl.CurrentScreen.ScreenType;

			if (GameManager.Instance.UIControl.CurrentScreen.ScreenType == targetScreen) TutorialUIController.AddPreblockerUI(2f);
		}

		/// <summary>
		/// Only the quest with targetQuestID matters here. Cancelling or completing it closes the
		/// gate again in the two handlers below.
		/// </summary>
		private void OnQuestActivated(QuestProfileBase questProfile)
		{
			if (questProfile.Id != targetQuestID) return;
			isTargetQuestActive = true;
		}

		private void OnQuestCanceled(QuestProfileBase questProfile)
		{
			if (questProfile.Id != targetQuestID) return;
			isTargetQuestActive = false;
		}

		private void OnQuestCompleted(QuestProfileBase questProfile)
		{
			if (questProfile.Id != targetQuestID) return;
			isTargetQuestActive = false;
		}

		protected virtual void Init()
		{
		}

		/// <summary>
		/// The checks run in order. First, a completed tutorial that is not running removes its own
		/// component. Next, a finished target quest or a level above maxLevelLimit marks the
		/// tutorial completed; for example, with a limit of 3 a level 4 player never sees it. After
		/// that it waits while another tutorial runs, a global block is set or the quest is
		/// inactive. Last, the first step's target screen must be available.
		/// </summary>
		protected virtual bool CheckConditions()
		{
			if (TutorialController.IsTutorialCompleted(tutorialType) && currentTutorial != this)
			{
				// Destroy(this) removes only this component. Its OnDisable and OnDestroy then run
				// and unsubscribe it.
				Destroy(this);
				return false;
			}

			if (targetQuestID >= 0)
			{
				if (PlayerDataManager.GetQuestStatus(targetQuestID) == QuestStatus.Completed ||
				    PlayerDataManager.GetQuestStatus(targetQuestID) == QuestStatus.RewardReceived)
				{
					TutorialController.SetTutorialCompleted(tutorialType);
					return false;
				}
			}

			if (maxLevelLimit >= 0 && PlayerDataManager.GetPlayerAvatar().GetCurrentLevel() > maxLevelLimit)
			{
				TutorialController.SetTutorialCompleted(tutorialType);
				return false;
			}

			if (TutorialController.TutorialInProgress() || TutorialController.blockedByGlobal || !isTargetQuestActive)
				return false;

			UIController.ScreenTypes targetScreen = TutorialController.GetTutorialProfile(tutorialType).Model.TutorialSteps[0].TargetScreen;
			if (!UIController.IsScreenAwalible(targetScreen)) return false;
			return true;
		}

		/// <summary>
		/// Rewinds the step state before StartTutorial, so every run begins at step 0.
		/// </summary>
		private void TryStart()
		{
			if (!CheckConditions()) return;
			currentTutorialStep = null;
			currentStepNum = 0;
			StartTutorial();
		}

		protected virtual bool CheckConditionsNextStep()
		{
			// Only the running instance advances, and only once no step is on screen.
			if (currentTutorial != this || currentTutorialStep != null) return false;
			return true;
		}

		private void TryNextStep()
		{
			if (!CheckConditionsNextStep()) return;
			// Past the last step the run ends through OnLimitStep. For example, with three steps,
			// reaching currentStepNum 3 calls StopTutorial.
			if (currentStepNum >= TutorialController.GetTutorialProfile(tutorialType).Model.TutorialSteps.Count)
			{
				OnLimitStep();
				return;
			}

			var stepTargetScreen = TutorialController.GetTutorialProfile(tutorialType).Model.TutorialSteps[currentStepNum].TargetScreen;
			// The step waits, polling again later, until its target screen is available.
			if (!UIController.IsScreenAwalible(stepTargetScreen)) return;

			StartNextStep();
		}

		protected virtual void OnLimitStep()
		{
			StopTutorial();
		}

		/// <summary>
		/// Claims the static slot and tells TutorialController listeners that the state changed. It
		/// then hides the active objects and records them for Breack.
		/// </summary>
		protected virtual void StartTutorial()
		{
			startTutorialTime = Time.unscaledTime;
			currentTutorialStep = null;
			currentTutorial = this;
			TutorialController.OnStateChanged?.Invoke();
			hidedObjectsList.Clear();
			foreach (var hideObj in hidedGameObjects)
			{
				if (!hideObj.activeSelf) continue;
				hideObj.SetActive(false);
				hidedObjectsList.Add(hideObj);
			}
		}

		/// <summary>
		/// Marking the tutorial completed first keeps CheckConditions from starting it again.
		/// Breack alone leaves it able to restart.
		/// </summary>
		protected void StopTutorial()
		{
			TutorialController.SetTutorialCompleted(tutorialType);
			Breack();
		}

		/// <summary>
		/// Any open step is closed first, so its completion event and analytics still fire. Then
		/// the slot is released, the hidden objects are shown again and the step counter is
		/// rewound.
		/// </summary>
		protected virtual void Breack()
		{
			if (currentTutorialStep != null) OnStepComplite();
			currentTutorialStep = null;
			currentTutorial = null;
			TutorialController.OnStateChanged?.Invoke();

			foreach (var obj in hidedObjectsList)
			{
				obj.SetActive(true);
			}

			currentStepNum = 0;
			hidedObjectsList.Clear();
		}

		/// <summary>
		/// Sends the step's notification if NotifId is not negative, raises OnStepStarted, logs
		/// analytics and then highlights the step object. Pointer callbacks are routed to the
		/// virtual handlers, so subclasses decide when a step ends.
		/// </summary>
		protected virtual void StartNextStep()
		{
			currentTutorialStep = TutorialController.GetTutorialProfile(tutorialType).Model.TutorialSteps[currentStepNum];
			int stepNum = currentStepNum;

			GameObject stepObj = null;
			// Steps beyond the end of the array have no object.
			if (stepNum < stepsGameObjects.Length)
			{
				stepObj = stepsGameObjects[stepNum];
			}

			if (currentTutorialStep.NotifId >= 0)
			{
				NotifyProfile profile = EntityProfilesDb.GetProfile(currentTutorialStep.NotifId) as NotifyProfile;
				OnNotify?.Invoke(profile);
				Debug.Log("TutorialNoyif -> " + profile.Model.TriggerKey);
			}

			OnStepStarted?.Invoke(currentStepNum);
			lastStepStartTime = Time.unscaledTime;

			int tutoID = TutorialController.GetTutorialProfile(tutorialType).Id;
			MediatorUnityAnalytics.SendEvent("Tutorial_" + tutoID + "_Step_" + currentStepNum + "_Start");

			// A step without an object completes immediately and acts as a notification-only step.
			// The next poll moves on.
			if (stepObj == null)
			{
				OnStepComplite();
				return;
			}

			highLightAreaData = new TargetObjectData();
			highLightAreaData.gameObject = stepObj;
			highLightAreaData.compliteOnClick = false;
			highLightAreaData.hintText = currentTutorialStep.HintText;
			highLightAreaData.onClick = OnClick;
			highLightAreaData.onDown = OnDown;
			highLightAreaData.onDrag = OnDrag;
			highLightAreaData.onUp = OnUp;

			TutorialUIController.StartHighLightTargetObject(highLightAreaData);
		}

		protected virtual void OnClick()
		{
			OnStepComplite();
		}

		protected virtual void OnDown(PointerEventData eventData)
		{
		}

		protected virtual void OnDrag(PointerEventData eventData)
		{
		}

		protected virtual void OnUp(PointerEventData eventData)
		{
		}

		/// <summary>
		/// Clears the current step so TryNextStep can continue. It reports the step number before
		/// incrementing it: finishing step 2 sends Step_2_Stop. If the step started at 10.0 s and
		/// ends at 14.5 s, durationSeconds is 4.5.
		/// </summary>
		protected virtual void OnStepComplite()
		{
			highLightAreaData?.SetComplited();
			currentTutorialStep = null;
			OnStepComplited?.Invoke(currentStepNum);
			int tutoID = TutorialController.GetTutorialProfile(tutorialType).Id;
			MediatorUnityAnalytics.SendEvent("Tutorial_" + tutoID + "_Step_" + currentStepNum + "_Stop");

			PlayFabClientAPI.WritePlayerEvent(
				new WriteClientPlayerEventRequest
				{
					EventName = "tutorial_step_completed",
					Body = new Dictionary<string, object>
					{
						{ "tutorialID", tutoID },
						{ "stepNum", currentStepNum },
						{ "durationSeconds", Time.unscaledTime - lastStepStartTime }
					}
				}, null, null);

			currentStepNum++;
			// Re-checks the screen, so the next step can get a preblocker if its target screen
			// changed.
			OnSwitchScreen();
		}
	}
}
