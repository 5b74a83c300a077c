// The battle area's part of the scenes: an arena scene for each scene index the arena profiles name (and PvP's scene 4),
// holding the battle objects (the combat sounds and the crowd among them); the battle screens of scene 1 (HUD, pause, victory, fail) and the arena screen's Fight button.
using System.Collections.Generic;
using System.Linq;
using AdapterRPGtoTPC;
using BattleGenerator;
using Cinemachine;
using gg.ui;
using PeldaTia;
using PeldaTia.Features.UI;
using PeldaTia.Framework.Data.Profiles;
using PeldaTia.Framework.Data.Profiles.Items;
using PeldaTia.Framework.Data.Profiles.Units;
using PeldaTia.Framework.Data.Profiles.WorldMap;
using PrilaVo.Framework.Systems;
using RALTEVIK.UI;
using RALTEVIK.UI.fighting;
using TPC_Controller;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.Playables;
using UnityEngine.UI;
using ScreenTypes = PeldaTia.Features.UI.UIController.ScreenTypes;

namespace Host
{
	public static partial class Scenes
	{
		public const int PvPScene = 4;

		// One scene per arena scene index of the data (the menu scenes 0-2 aside), and the PvP scene.
		static partial void ArenaScenes()
		{
			// A SortedSet keeps each index once and yields them in ascending order, so profiles
			// naming 5, 3 and 5 beside the PvP 4 register scenes 3, 4 and 5, each only once.
			SortedSet<int> indexes = new SortedSet<int> { PvPScene };
			foreach (ArenaProfileBase arena in EntityProfilesDb.GetProfiles<ArenaProfileBase>())
			{
				// Indexes 0 to 2 belong to the menu scenes, which register elsewhere, so an arena
				// naming one of them adds no scene here.
				if (arena.Model.SceneIndex > 2)
				{
					indexes.Add(arena.Model.SceneIndex);
				}
			}
			foreach (int index in indexes)
			{
				// Every index gets the same builder, Arena, so each arena scene has the same
				// layout; only its name differs, such as "Arena4" for PvP.
				EngineHost.RegisterScene(index, "Arena" + index, Arena);
			}
		}

		// An arena: ground, camera rig (with the player's kill prediction for the camera), totems, the spawner with its points (child i = team i), the finishing cutscenes and the unit HUD.
		static void Arena()
		{
			// The base weapon prefabs and the character prefabs are made ready before the spawner
			// in this scene can use them; both calls leave work done by an earlier arena load as
			// it is.
			Characters.FillComponentsAsset();
			DressCharacters();
			Characters.Ground();
			// The camera sits under the rig at 1.5 m up and 2.4 m back in the rig's local space,
			// behind a character facing +z.
			GameObject rig = new GameObject("[CameraRig]");
			GameObject camera = new GameObject("Main Camera");
			camera.tag = "MainCamera";
			camera.AddComponent<Camera>();
			camera.transform.SetParent(rig.transform, false);
			camera.transform.localPosition = new Vector3(0f, 1.5f, -2.4f);
			rig.AddComponent<PredictorHumanKillingByPlayer>();

			new GameObject("[Totems]").AddComponent<TotemsController>();
			Set(new GameObject("[WeaponAudio]").AddComponent<RALTEVIK.Audio.GG2WeaponAudio>(), "parryClip", new AudioClip { name = "Parry", length = 1 });
			// The AudioSource is given to the GameObject constructor, so it sits on the same
			// object as FansController and its two clips.
			Set(new GameObject("[Fans]", typeof(AudioSource)).AddComponent<FansController>(), "_clips", new[] { new AudioClip { name = "Cheer", length = 3 }, new AudioClip { name = "Roar", length = 3 } });
			GameObject spawner = new GameObject("[GG2WaveSpawner]");
			spawner.AddComponent<GG2WaveSpawner>();
			// The order of these two calls sets the child index and so the team: team 0 gets one
			// point at z = -5 facing +z, team 1 three points at z = 5 turned 180° to face it.
			SpawnPoints(spawner, "Team0", -5f, 0f, 1);
			SpawnPoints(spawner, "Team1", 5f, 180f, 3);

			// One cutscene prefab serves all three directions.
			Cutscene cutscene = CutscenePrefab();
			List<FinishingController.CutSceneContainer> scenes = new List<FinishingController.CutSceneContainer>();
			// One container per direction, each for the sword category, so the finishing
			// controller holds three entries that share the same cutscene.
			foreach (FinishingController.Directions direction in new[] { FinishingController.Directions.fromUp, FinishingController.Directions.fromRight, FinishingController.Directions.fromLeft })
			{
				scenes.Add(new FinishingController.CutSceneContainer { scene = cutscene, direction = direction, weaponType = WeaponCategories.Swords });
			}
			Set(new GameObject("[Finishing]").AddComponent<FinishingController>(), "_scenes", scenes.ToArray());

			GameObject canvas = Ui("[BattleCanvas]", null);
			canvas.AddComponent<Canvas>();
			UnitUIManager units = canvas.AddComponent<UnitUIManager>();
			// Two separate templates, the plain and the alternate, are built on the canvas; UnitUI
			// leaves each inactive.
			Set(units, "_unitUIPrefub", UnitUI(canvas, "UnitUI"));
			Set(units, "_unitUIPrefub_alter", UnitUI(canvas, "UnitUIAlter"));
			GameObject damage = Ui("Damage", canvas);
			DamagShower shower = Ui("DamagShower", damage).AddComponent<DamagShower>();
			Set(shower, "_text", shower.gameObject.AddComponent<Text>());
			// The damage label is built once, switched off by Template and handed to the manager
			// as its prefab while it stays a child of Damage.
			Set(damage.AddComponent<DamagShowerManager>(), "_dmgShwPrefub", Template(shower.gameObject).GetComponent<DamagShower>());
			GameObject bots = Ui("BotStatus", canvas);
			PreperingShower prepering = Ui("PreperingShower", bots).AddComponent<PreperingShower>();
			Set(prepering, "_text", prepering.gameObject.AddComponent<Text>());
			// The bot status label follows the same pattern: built, switched off, then given to
			// its manager as the prefab.
			Set(bots.AddComponent<BotStatusShowerManager>(), "_prefub", Template(prepering.gameObject).GetComponent<PreperingShower>());
			BattleQuestMarkers();
		}

		static void SpawnPoints(GameObject spawner, string team, float z, float yaw, int count)
		{
			GameObject points = new GameObject(team);
			points.transform.SetParent(spawner.transform, false);
			for (int i = 0; i < count; i++)
			{
				GameObject point = new GameObject("Point" + i);
				point.transform.SetParent(points.transform, false);
				// Points sit 3 m apart in x around the middle; count / 2 is integer division, so
				// for 3 points i - 1 gives x = -3, 0, 3, for 1 point x = 0, and for 2 points x =
				// -3 and 0.
				point.transform.position = new Vector3(3f * (i - count / 2), 0f, z);
				// Yaw is in degrees about the y axis, so 180 turns the point to face -z.
				point.transform.rotation = Quaternion.Euler(0f, yaw, 0f);
			}
		}

		// The character prefabs the unit and body-armour profiles name, as character prefabs (built once; profiles stay loaded).
		public static void DressCharacters()
		{
			// Unit and suit profiles are gathered into one list so both kinds go through the same
			// prefab check.
			List<EntityProfileInGame> profiles = new List<EntityProfileInGame>(EntityProfilesDb.GetProfiles<UnitProfileBase>());
			profiles.AddRange(EntityProfilesDb.GetProfiles<SuitProfileBase>());
			// The player's avatar profile is added only while player data exists.
			if (PlayerDataManager.PlayerData != null)
			{
				profiles.Add(PlayerDataManager.GetPlayerAvatar());
			}
			foreach (EntityProfileInGame profile in profiles)
			{
				GameObject prefab = profile.EntityWithArt.Prefab.Second;
				// A prefab with a TPCController anywhere beneath it, inactive objects included, is
				// kept, so a repeated call changes nothing; a missing prefab or a plain art prefab
				// is replaced.
				if (prefab == null || prefab.GetComponentInChildren<TPCController>(true) == null)
				{
					// The new character prefab keeps the old prefab's name, or takes the profile's
					// name when the profile had no prefab.
					profile.EntityWithArt.Prefab.Second = Characters.HumanPrefab(prefab != null ? prefab.name : profile.name);
				}
			}
		}

		// A bar-and-damage template for the enemies, kept inactive beside its copies.
		static UnitUIController UnitUI(GameObject canvas, string name)
		{
			GameObject go = Ui(name, canvas);
			// The template is switched off straight away, so only the copies the manager makes
			// from it are meant to show.
			go.SetActive(false);
			UnitUIController ui = go.AddComponent<UnitUIController>();
			Set(ui, "_healthBar", Ui("Health", go).AddComponent<Image>());
			Set(ui, "_rageBar", Ui("Rage", go).AddComponent<Image>());
			GameObject number = Ui("DamageNumber", go);
			number.AddComponent<Text>();
			// The whole DamageNumber object, not its Text, is handed over as the damage element.
			Set(ui, "_damagElement", number);
			return ui;
		}

		static GameObject Template(GameObject go)
		{
			// The object is switched off where it stands and returned, so it remains in the
			// hierarchy it was built in.
			go.SetActive(false);
			return go;
		}

		// The finishing cutscene: a timeline with the killer's and the victim's tracks bound to stand-in actors, and its camera.
		static Cutscene CutscenePrefab()
		{
			GameObject go = EngineHost.NewPrefab("FinishingCutscene");
			PlayableDirector director = go.AddComponent<PlayableDirector>();
			PlayableAsset timeline = ScriptableObject.CreateInstance<PlayableAsset>();
			timeline.duration = 2d;
			director.playableAsset = timeline;
			// Two tracks, the killer's and the victim's: each is listed in the timeline's bindings
			// and bound on the director to an Animator on its own child, so track i pairs with
			// Actor i.
			for (int i = 0; i < 2; i++)
			{
				PlayableAsset track = ScriptableObject.CreateInstance<PlayableAsset>();
				timeline.bindings.Add(new PlayableBinding { sourceObject = track });
				GameObject actor = new GameObject("Actor" + i);
				actor.transform.SetParent(go.transform, false);
				director.SetGenericBinding(track, actor.AddComponent<Animator>());
			}
			GameObject vcam = new GameObject("VirtualCamera");
			vcam.transform.SetParent(go.transform, false);
			vcam.AddComponent<CinemachineVirtualCamera>();
			// The Cutscene component is added last, once its director, actors and camera already
			// exist under the prefab.
			return go.AddComponent<Cutscene>();
		}

		// Scene 1's battle screens, filled once every screen exists: the fight HUD, the pause, victory and fail screens, and Fight.
		static partial void BattleScreens(GameObject root, UIController controller)
		{
			// Screens is read by key, so every screen used here (fighting, fightingPaused,
			// victory, levelUpScreen, fail, arena) has to exist before this runs.
			GameObject fighting = Screens[ScreenTypes.fighting];
			Ui("Timer", fighting).AddComponent<Text>().gameObject.AddComponent<TimerController>();
			Ui("Health", fighting).AddComponent<Image>().gameObject.AddComponent<HealthBar>();
			Ui("Rage", fighting).AddComponent<Image>().gameObject.AddComponent<RageBar>();
			Ui("Block", fighting).AddComponent<Button>().gameObject.AddComponent<GG2BlockBtn>();
			GameObject mode = Ui("Mode", fighting);
			ModeElement modeElement = mode.AddComponent<ModeElement>();
			Set(modeElement, "modeCounterBackground", mode.AddComponent<Image>());
			Set(modeElement, "modeCounterText", Ui("Counter", mode).AddComponent<Text>());
			Set(modeElement, "modeTimer", Ui("Timer", mode).AddComponent<Text>());
			Set(modeElement, "modeProgress", Ui("Slider", Ui("Progress", mode)).AddComponent<Slider>());
			foreach (string icon in new[] { "masterIcon", "killerIcon", "survivalIcon", "resistanceIcon" })
			{
				Set(modeElement, icon, new Sprite { name = icon });
			}
			// Pause and Continue call the spawner's static pause and continue methods through
			// persistent listeners.
			Ui("Pause", fighting).AddComponent<Button>().onClick.AddPersistentListener((UnityAction)GG2WaveSpawner.OnPaused);

			GameObject paused = Screens[ScreenTypes.fightingPaused];
			Ui("Continue", paused).AddComponent<Button>().onClick.AddPersistentListener((UnityAction)GG2WaveSpawner.OnContinue);
			GameObject surrender = Ui("Surrender", paused);
			surrender.AddComponent<SurrenderButton>();
			surrender.AddComponent<CheckStarterPack>();
			Counters(paused);

			GameObject victory = Screens[ScreenTypes.victory];
			GameObject chest = Ui("Chest", victory);
			ChestWinRewardWidget chestWidget = chest.AddComponent<ChestWinRewardWidget>();
			Set(chestWidget, "chestId", 203);
			Set(chestWidget, "chestIcon", Ui("Icon", chest).AddComponent<Image>());
			Set(chestWidget, "winText", Ui("Wins", chest).AddComponent<Text>());
			Set(chestWidget, "oldWinCountSlider", Ui("Old", chest).AddComponent<Image>());
			Set(chestWidget, "newWinCountSlider", Ui("New", chest).AddComponent<Image>());
			LoadRewards rewards = Ui("Rewards", victory).AddComponent<LoadRewards>();
			Set(rewards, "_prefubRewardElement", RewardElementPrefab());
			Set(rewards, "chestWinRewardWidget", chestWidget);
			// Rewards load each time the victory screen starts, not once when the scene is built.
			victory.GetComponent<UIScreen>().OnScreenStarts.AddPersistentListener((UnityAction)rewards.Load);
			CheckLevelUpButton next = Ui("Continue", victory).AddComponent<CheckLevelUpButton>();
			next.OnLevelUp = new UnityEvent();
			// Only the victory screen's Continue gets an OnLevelUp event, which switches to the
			// level-up screen; the level-up screen's own Continue is added without one.
			next.OnLevelUp.AddListener(() => controller.SwitchScreen(ScreenTypes.levelUpScreen));
			Counters(victory);
			GameObject levelUp = Screens[ScreenTypes.levelUpScreen];
			LoadLevelUpRewards levelUpRewards = Ui("Rewards", levelUp).AddComponent<LoadLevelUpRewards>();
			Set(levelUpRewards, "_prefubRewardElement", RewardElementPrefab());
			// The level-up rewards load on each start of that screen, the same way the victory
			// rewards do.
			levelUp.GetComponent<UIScreen>().OnScreenStarts.AddPersistentListener((UnityAction)levelUpRewards.Load);
			Ui("Continue", levelUp).AddComponent<CheckLevelUpButton>();

			GameObject fail = Screens[ScreenTypes.fail];
			RiviveUIElementsController revive = fail.AddComponent<RiviveUIElementsController>();
			Set(revive, "defeatDescriptionText", Ui("Description", fail).AddComponent<Text>());
			Set(revive, "headerPanel", Ui("Header", fail).AddComponent<Text>());
			Button toMap = Ui("ToMap", fail).AddComponent<Button>();
			// This is the only CheckStarterPack on the fail screen, so the press BattlePlayer
			// makes there lands on ToMap.
			toMap.gameObject.AddComponent<CheckStarterPack>();
			Set(revive, "toMapButton", toMap);
			Set(revive, "adsReviveElement", ReviveButton(fail, "AdsRevive", ReviveBtn.Types.forAds));
			Set(revive, "goldReviveElement", ReviveButton(fail, "GoldRevive", ReviveBtn.Types.forGold));
			Counters(fail);

			Ui("Fight", Screens[ScreenTypes.arena]).AddComponent<FightBtn>();
			// BattlePlayer sits on the UI root, so its Find paths "[Tutorial]/Mask" and
			// "[TopBar]/BackButton" resolve from that root.
			root.AddComponent<BattlePlayer>();
		}

		// The program's person at the arenas (tests leave it off): on the province map it taps the newest open arena, then Fight;
		// in battle it swings every 0.8 s (aiming is the game's own); on the result screens it goes back to the map.
		// While a tutorial runs it only does what the tutorial shows: it taps the lit hole in the dimmed screen, drags from it
		// when the hint says drag, and holds it when the hint says hold.
		public static bool PlayerGoesToBattle;

		class BattlePlayer : MonoBehaviour
		{
			/// <summary>
			/// Counts updates while a screen is current; the person acts on every 40th.
			/// </summary>
			int frame;
			/// <summary>
			/// Where a hold was pressed and is not yet released; it is released on the next acting
			/// step.
			/// </summary>
			Vector2? held;
			/// <summary>
			/// The tutorial last seen running, kept to log its completion once it stops.
			/// </summary>
			PeldaTia.TutorialTypes? followed;

			void Update()
			{
				// With the flag off or no GameManager there is no current screen, and nothing
				// happens at all.
				UIScreen current = PlayerGoesToBattle && PeldaTia.Core.GameManager.Instance != null ? PeldaTia.Core.GameManager.Instance.UIControl.CurrentScreen : null;
				// The || chain short-circuits, so frame advances only while a screen is current,
				// and the tutorial check runs only on frames 40, 80 and so on.
				if (current == null || ++frame % 40 != 0 || FollowsTutorial(current))
				{
					return;
				}
				// It declines the starter-pack offer.
				Transform offer = current.transform.parent.Find("StarterPackPanel");
				if (offer != null && offer.gameObject.activeSelf)
				{
					Press(offer.Find("Close"), current);
					return;
				}
				switch (current.ScreenType)
				{
					case ScreenTypes.province:
						// Picks the last trigger FindObjectsOfType returns whose arena is not
						// Locked.
						ArenaTrigger open = FindObjectsOfType<ArenaTrigger>().LastOrDefault(t => PlayerDataManager.GetArenaStatus(t.ArenaProfile.Id) != ArenaStatus.Locked);
						// No tap is made while the menu camera is still moving.
						if (open != null && !MainMenuCameraController.IsLerpingNow)
						{
							Debug.Log("[Host] the player taps the arena " + open.ArenaProfile.name);
							// SendMessage calls the trigger's OnMouseUp as a click on it would.
							open.SendMessage("OnMouseUp");
						}
						break;
					case ScreenTypes.arena:
						Press<FightBtn>(current);
						break;
					case ScreenTypes.fighting:
						// With no player human or no simple attack, the null-conditional chain
						// does nothing.
						TPCStaticActionListner.TPCHuman?.Actions.Attacks.SimpleAttack?.StartAction();
						break;
					case ScreenTypes.victory:
					case ScreenTypes.levelUpScreen:
						Press<CheckLevelUpButton>(current);
						break;
					case ScreenTypes.fail:
						Press<CheckStarterPack>(current);
						break;
					case ScreenTypes.marathon:
					case ScreenTypes.marathonRewards:
					case ScreenTypes.news:
					case ScreenTypes.rateUs:
					case ScreenTypes.levelUpRewardsMainMenu:
						// The pop-ups: the person closes them, or first collects what they give, else goes back.
						Button[] buttons = current.GetComponentsInChildren<Button>();
						// Close or Later wins, then Collect, then the top bar's Back found from
						// BattlePlayer's root; the cast to Component lets ?? join Buttons and a
						// Transform.
						Press(buttons.FirstOrDefault(b => b.name == "Close" || b.name == "Later") ?? buttons.FirstOrDefault(b => b.name == "Collect") ?? (Component)transform.Find("[TopBar]/BackButton"), current);
						break;
					case ScreenTypes.dialog:
						Transform rewards = current.transform.Find("QuestDialogPanel/QuestRewards");
						// While the quest rewards panel is shown its Close is pressed, otherwise
						// Next moves the dialog on.
						Press(rewards.gameObject.activeInHierarchy ? rewards.Find("Close") : current.transform.Find("QuestDialogPanel/Replica/Next"), current);
						break;
				}
			}

			// True while the tutorial has the person's hands: a lit hole to press, or a fight lesson to wait for.
			bool FollowsTutorial(UIScreen current)
			{
				// With no tutorial running, the last one followed is logged if it is now completed
				// and then forgotten, so the message shows once.
				if (PrilaVo.Framework.Systems.Tutorial.EntityTutorialActivator.CurrentTutorial == null)
				{
					if (followed != null && PrilaVo.Framework.Systems.Tutorial.TutorialController.IsTutorialCompleted(followed.Value))
					{
						Debug.Log("[Host] the player has completed the " + followed + " tutorial");
					}
					followed = null;
					return false;
				}
				followed = PrilaVo.Framework.Systems.Tutorial.EntityTutorialActivator.CurrentTutorial.TutorialType;
				GameObject mask = transform.Find("[Tutorial]/Mask").gameObject;
				Texture2D shade = mask.GetComponent<RawImage>().texture as Texture2D;
				Vector2? hole = Hole(shade);
				// A pending hold is released one acting step, 40 frames, after its press; no new
				// press is made on that step.
				if (held != null)
				{
					Touch(mask, ExecuteEvents.pointerUpHandler, held.Value);
					Touch(mask, ExecuteEvents.pointerClickHandler, held.Value);
					held = null;
				}
				else if (hole != null && mask.GetComponent<CanvasGroup>().alpha == 1)
				{
					// The first non-empty hint text among all hint controllers; with none the hint
					// is "", which leads to a plain tap.
					string hint = FindObjectsOfType<PrilaVo.Framework.Systems.Tutorial.HintController>().Select(h => h.GetComponentInChildren<Text>().text).FirstOrDefault(t => !string.IsNullOrEmpty(t)) ?? "";
					Debug.Log("[Host] the player follows the tutorial: " + hint);
					Touch(mask, ExecuteEvents.pointerDownHandler, hole.Value);
					if (hint.ToLowerInvariant().Contains("drag"))
					{
						// The drag ends Screen.height / 5 above the hole, such as 216 px on a 1080
						// px high screen.
						Touch(mask, ExecuteEvents.dragHandler, hole.Value + new Vector2(0, Screen.height / 5f));
						Touch(mask, ExecuteEvents.pointerUpHandler, hole.Value + new Vector2(0, Screen.height / 5f));
					}
					else if (hint.ToLowerInvariant().Contains("hold"))
					{
						held = hole;
					}
					else
					{
						Touch(mask, ExecuteEvents.pointerUpHandler, hole.Value);
						Touch(mask, ExecuteEvents.pointerClickHandler, hole.Value);
					}
				}
				// True while a hole exists, or on the fighting screen while a tutorial runs, so
				// the ordinary swing waits out fight lessons.
				return hole != null || current.ScreenType == ScreenTypes.fighting;
			}

			// The middle of the clear part of the dimmed screen, as the person sees it; none while nothing is dimmed.
			static Vector2? Hole(Texture2D shade)
			{
				// The bounds start inverted so the first clear pixel sets them; maxX stays -1 when
				// no pixel is clear.
				int minX = int.MaxValue, minY = int.MaxValue, maxX = -1, maxY = -1;
				bool dimmed = false;
				for (int x = 0; shade != null && x < shade.width; x++)
				{
					for (int y = 0; y < shade.height; y++)
					{
						// Any alpha above 0 counts as dimmed; only fully clear pixels form the
						// hole.
						if (shade.GetPixel(x, y).a > 0)
						{
							dimmed = true;
							continue;
						}
						minX = Mathf.Min(minX, x);
						minY = Mathf.Min(minY, y);
						maxX = Mathf.Max(maxX, x);
						maxY = Mathf.Max(maxY, y);
					}
				}
				int cell = PrilaVo.Framework.Systems.Tutorial.HighLightController.PixelMultiplier;
				// The middle of the clear box, with +1 reaching the far pixel's edge, scaled by
				// the multiplier: clear x 4 to 7 with a multiplier of 8 gives (4 + 7 + 1) * 8 / 2
				// = 48. No texture, no dimmed pixel or no clear pixel gives null.
				return dimmed && maxX >= 0 ? new Vector2((minX + maxX + 1) * cell / 2f, (minY + maxY + 1) * cell / 2f) : (Vector2?)null;
			}

			static void Touch<T>(GameObject mask, ExecuteEvents.EventFunction<T> handler, Vector2 position) where T : IEventSystemHandler
			{
				// The event goes straight to the mask object carrying the given screen position.
				ExecuteEvents.Execute(mask, new PointerEventData(EventSystem.current) { position = position }, handler);
			}

			static void Press<T>(UIScreen screen) where T : Component
			{
				Press(screen.GetComponentInChildren<T>(), screen);
			}

			static void Press(Component button, UIScreen screen)
			{
				// A missing or inactive button is not pressed and nothing is logged.
				if (button != null && button.gameObject.activeInHierarchy)
				{
					Debug.Log("[Host] the player presses " + button.name + " on " + screen.ScreenType);
					// Only a click is sent, with no pointer down or up before it.
					UnityEngine.EventSystems.ExecuteEvents.Execute(button.gameObject, new UnityEngine.EventSystems.PointerEventData(null), UnityEngine.EventSystems.ExecuteEvents.pointerClickHandler);
				}
			}
		}

		static ReviveBtn ReviveButton(GameObject parent, string name, ReviveBtn.Types type)
		{
			GameObject go = Ui(name, parent);
			ReviveBtn button = go.AddComponent<ReviveBtn>();
			Set(button, "_type", type);
			Set(button, "button", go.AddComponent<Button>());
			Set(button, "priceText", Ui("Price", go).AddComponent<Text>());
			return button;
		}

		// The PvE/PvP victories, fails and escapes shown on the result screens.
		static void Counters(GameObject screen)
		{
			GameObject counters = Ui("Counters", screen);
			// Each counter is a Text with its getter component on the same object.
			Ui("PvEVictories", counters).AddComponent<Text>().gameObject.AddComponent<GetPvEVictories>();
			Ui("PvEFails", counters).AddComponent<Text>().gameObject.AddComponent<GetPvEFails>();
			Ui("PvEEscapes", counters).AddComponent<Text>().gameObject.AddComponent<GetPvEEscapes>();
			Ui("PvPVictories", counters).AddComponent<Text>().gameObject.AddComponent<GetPvPVictories>();
			Ui("PvPFails", counters).AddComponent<Text>().gameObject.AddComponent<GetPvPFails>();
			Ui("PvPEscapes", counters).AddComponent<Text>().gameObject.AddComponent<GetPvPEscapes>();
		}
	}
}
