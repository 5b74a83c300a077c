/*
 * Runs a battle scene as a state machine held in static fields, turning the state into a UI screen
 * each frame and ticking a mode-specific battle controller. Start plays the opening dialogs, and
 * their completion sets inProgress; only then does ShowActualUIScreen call Init, which builds the
 * controller for the arena's mode and subscribes to its completion and failure events. Those
 * events and the static revive, pause and continue hooks change the state that the next frame
 * displays, and OnDestroy stops, unhooks and clears the controller.
 */
using System;
using AdapterRPGtoTPC;
using BattleGenerator;
using DZ_RPG_Engine;
using RALTEVIK.UI;
using PrilaVo.Framework.Systems;
using PeldaTia;
using PeldaTia.Core;
using static PeldaTia.Features.UI.UIController;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using PeldaTia.Framework.Data.Profiles.WorldMap;
using PeldaTia.Framework.Data.Properties.WorldMap;
using PeldaTia.Project.Features.Stats.Data;

namespace BattleGenerator
{
	public class GG2WaveSpawner : MonoBehaviour
	{
		/// <summary>
		/// Only completed, failed, inProgress and paused pick a screen in ShowActualUIScreen, so
		/// during startDialog and completeDialog the last chosen screen stays up.
		/// </summary>
		private enum BattleStates
		{
			startDialog,
			inProgress,
			failed,
			completeDialog,
			completed,
			paused
		}

		public static event Action OnBattleFailedEvent;
		
		static GG2BaseBattleController _currentBattleController;
		static ArenaMode _arenaMode;
		
		/// <summary>
		/// Start resets this to none so the first screen of a new battle is sent even when it
		/// equals the last screen of the previous battle.
		/// </summary>
		static ScreenTypes _targeScreenType = ScreenTypes.none;
		static BattleStates _currentBattleState = BattleStates.inProgress;

		public static GG2BaseBattleController CurrentBattleController => _currentBattleController;
		static ScreenTypes TargeScreenType
		{
			get { return _targeScreenType; }
			set
			{
				// Skipping equal values lets ShowActualUIScreen assign the screen every frame
				// while SwitchScreen runs only on a change.
				if (_targeScreenType == value)
				{
					return;
				}
				
				_targeScreenType = value;
				GameManager.Instance.UIControl.SwitchScreen(_targeScreenType);
			}
		}
		
		public static ArenaMode ArenaMode => _arenaMode;

		void Start()
		{
			_targeScreenType = ScreenTypes.none;
			_currentBattleState = BattleStates.startDialog;
			// The callback is set before the dialogs start, so finishing them flips the state to
			// inProgress and the next frame's screen check calls Init.
			DialogControllerActivator.Instance.SetOnComplete(delegate { _currentBattleState = BattleStates.inProgress; });
			DialogControllerActivator.Instance.CheckOnStartInBattleDialogs();
			DialogControllerActivator.Instance.StartDialogs();
		}
		void Init()
		{
			// This guard keeps Init to one controller per battle even though it is called on every
			// inProgress frame.
			if (StaticBattleGenerator.CurrentArena == null || _currentBattleController != null) { return; }
			var mode = PlayerDataManager.GetCurrentArenaMode(StaticBattleGenerator.CurrentArena);
			// With no stored mode for the arena, the battle runs as Normal with a time of 120;
			// only the Master, Killer and Survivor controllers receive the time.
			_arenaMode = ArenaMode.Normal;
			float time = 120;

			if (mode != null)
			{
				_arenaMode = mode.Mode;
				time = mode.Time;
			}

			switch (_arenaMode)
			{
				case ArenaMode.Master:
					_currentBattleController = new MasterModeController(transform, StaticBattleGenerator.CurrentArena, time);
					break;
				case ArenaMode.Killer:
					_currentBattleController = new KillerModeController(transform, StaticBattleGenerator.CurrentArena, time);
					break;
				case ArenaMode.Survivor:
					_currentBattleController = new KillerModeController(transform, StaticBattleGenerator.CurrentArena, time);
					break;
				case ArenaMode.Resistance:
					_currentBattleController = new ResistenceModeController(transform, StaticBattleGenerator.CurrentArena);
					break;
				case ArenaMode.None:
				case ArenaMode.Normal:
					_currentBattleController = new NoModesController(transform, StaticBattleGenerator.CurrentArena);
					break;
				case ArenaMode.PvP:
					_currentBattleController = new PvPModeController(transform, StaticBattleGenerator.CurrentArena);
					break;
			}

			if (_arenaMode != ArenaMode.PvP)
			{
				MediatorUnityAnalytics.SendEvent("Fight_Start_" + PlayerDataManager.GetGameProgress());
			}
			
			_currentBattleController.Start();
			_currentBattleController.OnCompleted += OnBattleCompleted;
			_currentBattleController.OnFiled += OnBattleFailed;
		}

		void OnDestroy()
		{
			if (_currentBattleController == null) { return; }
			_currentBattleController.Stop();
			_currentBattleController.OnCompleted -= OnBattleCompleted;
			_currentBattleController.OnFiled -= OnBattleFailed;
			// Clearing the static field lets the next battle scene pass Init's guard and build its
			// own controller.
			_currentBattleController = null;
		}

		void Update()
		{
			ShowActualUIScreen();
			
			if (_currentBattleController != null)
			{
				_currentBattleController.Update(Time.deltaTime);
			}
			// Cancel only toggles between inProgress and paused and is ignored in the dialog,
			// failed and completed states.
			if (CrossPlatformInputManager.GetButtonDown("Cancel"))
			{
				if (_currentBattleState == BattleStates.inProgress)
				{
					_currentBattleState = BattleStates.paused;
				}
				else if (_currentBattleState == BattleStates.paused)
				{
					_currentBattleState = BattleStates.inProgress;
				}
			}
		}

		void ShowActualUIScreen()
		{
			// A running cutscene hides the battle UI, except a finish dialog on screen.
			if (Cutscene.IsActiveCutScene && _currentBattleState != BattleStates.completeDialog)
			{
				TargeScreenType = ScreenTypes.empty;
				return;
			}
			
			switch (_currentBattleState)
			{
				case BattleStates.completed:
					TargeScreenType = ScreenTypes.victory;
					break;
				case BattleStates.failed:
					TargeScreenType = ScreenTypes.fail;
					break;
				case BattleStates.inProgress:
					Init();
					TargeScreenType = ScreenTypes.fighting;
					break;
				case BattleStates.paused:
					TargeScreenType = ScreenTypes.fightingPaused;
					break;
			}
		}

		public static void OnBattleCompleted()
		{
			// completeDialog has no screen of its own, so the fighting screen stays while the
			// finish dialogs play, and their completion moves on to the victory screen.
			_currentBattleState = BattleStates.completeDialog;
			DialogControllerActivator.Instance.SetOnComplete(delegate { _currentBattleState = BattleStates.completed; });
			DialogControllerActivator.Instance.CheckOnFinishInBattleDialogs();
			DialogControllerActivator.Instance.StartDialogs();
		}
		
		public static void OnBattleFailed()
		{
			_currentBattleState = BattleStates.failed;
			if (OnBattleFailedEvent != null)
			{
				OnBattleFailedEvent();
			}
		}

		public static void OnRevive()
		{
			_currentBattleState = BattleStates.inProgress;
			// Reviving lowers the stored PvE fail count by one and saves it; the fighting screen
			// returns on the next frame.
			PlayerDataManager.PlayerData.PveFails--;
			PlayerDataManager.Save();
		}

		public static void OnPaused()
		{
			_currentBattleState = BattleStates.paused;
		}
		
		public static void OnContinue()
		{
			_currentBattleState = BattleStates.inProgress;
		}

		/// <summary>
		/// Builds an IMGUI box with the character's name and one line per stat, where consumable
		/// stats print StatValue and CurrentValue and the others StatValue alone; GUILayout calls
		/// like these are only valid during an OnGUI pass.
		/// </summary>
		void DrawStats(HumanCharacter character)
		{
			GUILayout.BeginVertical("Box");
			GUI.Label(GUILayoutUtility.GetRect(100, 30), $"{character.UnitProfile.Name}");
			GUI.color = Color.white;
			foreach (var stat in character.StatsController.Stats)
			{
				if (stat is StatConsumable)
				{
					var sc = stat as StatConsumable;
					GUILayout.Label($"{sc.Name}: {sc.StatValue} / {sc.CurrentValue}");
				}
				else if (stat is StatModifiable)
				{
					var sm = stat as StatModifiable;
					GUILayout.Label($"{sm.Name}: {sm.StatValue}");
				}
				else
				{
					GUILayout.Label($"{stat.Name}: {stat.StatValue}");
				}
			}
			GUI.color = Color.black;
			GUILayout.EndVertical();
		}

		void OnGUI()
		{
		}
	}
}
