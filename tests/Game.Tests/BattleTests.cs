/*
 * Drives the game from its start, through the map's arena triggers, into fights, then checks what
 * each battle mode leaves behind: screens, records in PlayerDataManager, saved account versions,
 * map notices and combat effects. Each test calls PastTheFirstTutorials and then StartMenu, and
 * most then call Fight, which sets StaticBattleGenerator.CurrentArena, clicks the arena screen's
 * Fight control and waits for the battle controller and the player. Swing then starts the player's
 * attack every 40 frames while frames run. Each test reads its results from static state:
 * GG2WaveSpawner.CurrentBattleController, PlayerDataManager and the profiles shared through
 * EntityProfilesDb. A test that changes a profile either puts it back or works on a copy, and each
 * test ends by asserting that the engine host logged no exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AdapterRPGtoTPC;
using BattleGenerator;
using DZ_RPG_Engine;
using PeldaTia;
using PeldaTia.Core;
using PeldaTia.Features.UI;
using PeldaTia.Framework.Data.Profiles;
using PeldaTia.Framework.Data.Profiles.Items;
using PeldaTia.Framework.Data.Profiles.Units;
using PeldaTia.Framework.Data.Profiles.WorldMap;
using PlayFab;
using PlayFab.ClientModels;
using PrilaVo.Framework.Systems;
using RALTEVIK.UI;
using TPC_Controller;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;
using ScreenTypes = PeldaTia.Features.UI.UIController.ScreenTypes;

namespace Game.Tests
{
	public class BattleTests : GameTest
	{
		/// <summary>
		/// Null until a battle has started; Fight and the tests wait on it before they read the
		/// mode.
		/// </summary>
		static GG2BaseBattleController Battle => GG2WaveSpawner.CurrentBattleController;
		/// <summary>
		/// The RPG object behind the controller's transform; the as cast gives null while no
		/// HumanCharacter is mapped to it.
		/// </summary>
		internal static HumanCharacter Player => RPGGOTransformsManager.GetRPGGO(TPCStaticActionListner.TPCTransform) as HumanCharacter;
		/// <summary>
		/// The stored account of the current PlayFab id; a rise in its DataVersion is how the tests
		/// prove a save.
		/// </summary>
		static StoredAccount Account => PlayFabStore.Accounts[CloudSaver.PlayFabId];

		/// <summary>
		/// Sends the click through ExecuteEvents, so a Button or Toggle still checks IsActive and
		/// IsInteractable; tests that call onClick.Invoke skip those checks.
		/// </summary>
		static void Click(Component control)
		{
			ExecuteEvents.Execute(control.gameObject, new PointerEventData(null), ExecuteEvents.pointerClickHandler);
		}

		// Fight on the arena screen until the arena's battle has started and the player stands in it.
		static void Fight(int arenaId)
		{
			Fight(EntityProfilesDb.GetProfile(arenaId) as ArenaProfileBase);
		}

		static void Fight(ArenaProfileBase arena)
		{
			StaticBattleGenerator.CurrentArena = arena;
			UI.SwitchScreen(ScreenTypes.arena);
			EngineHost.Run(2);
			Click(On(ScreenTypes.arena, "Fight"));
			RunUntil(() => Battle != null && Player != null && UI.CurrentScreen.ScreenType == ScreenTypes.fighting, 600);
		}

		// The player swings every 0.8 s (it turns to an enemy in reach by itself) until the condition holds or time is out.
		internal static void Swing(Func<bool> until, int maxFrames = 4000)
		{
			// Unlike the Swing in BattleAudioTests, this one asserts nothing when maxFrames run
			// out, so callers check the outcome; a missing human or SimpleAttack lets that frame
			// pass without an attack.
			for (int i = 0; i < maxFrames && !until(); i++)
			{
				if (i % 40 == 0)
				{
					TPCStaticActionListner.TPCHuman?.Actions.Attacks.SimpleAttack?.StartAction();
				}
				EngineHost.Frame();
			}
		}

		// The player at one health point, left to the mobs.
		static void LetThePlayerDie()
		{
			// At one point the next hit kills; RunUntil then waits for the fail screen, with 4000
			// as its limit.
			Player.CurrentHealth = 1;
			RunUntil(() => UI.CurrentScreen.ScreenType == ScreenTypes.fail, 4000);
		}

		[Fact]
		public void TheMapsArenaAndFightStartAWaveThePlayerWinsTheVictoryIsSavedAndTheOpenedArenaIsAnnouncedOnce()
		{
			PastTheFirstTutorials();
			List<string> notices = new List<string>();
			// Records, in order, the types of the map's notices, to show which taps raised which.
			com.ootii.Messages.MessageDispatcher.AddListener("ArenaLocked", m => notices.Add(m.Type));
			com.ootii.Messages.MessageDispatcher.AddListener("ArenaLevel", m => notices.Add(m.Type));
			StartMenu();
			PlayerDataManager.ActivateTotem(EntityProfilesDb.GetProfile(204) as TotemProfile);
			// OnMouseUp is sent as if the first province trigger were tapped; the arena triggers
			// are used only after the camera stops moving.
			Object.FindObjectsOfType<ProvinceTrigger>()[0].SendMessage("OnMouseUp");
			RunUntil(() => !MainMenuCameraController.IsLerpingNow, 200);
			ArenaTrigger[] triggers = Object.FindObjectsOfType<ArenaTrigger>();
			// Arena 111 is tapped before 110 has been won, which must give ArenaLocked.
			triggers.First(t => t.ArenaProfile.Id == 111).SendMessage("OnMouseUp");
			ArenaTrigger first = triggers.First(t => t.ArenaProfile.Id == 110);
			// The required level is raised to 2 for one tap, giving ArenaLevel, then set back to 1
			// because the profile is shared.
			first.ArenaProfile.EntityWithLevel.Levels.First = 2;
			first.SendMessage("OnMouseUp");
			first.ArenaProfile.EntityWithLevel.Levels.First = 1;
			// Neither refused tap may choose an arena.
			Assert.Equal(new[] { "ArenaLocked", "ArenaLevel" }, notices);
			Assert.Null(StaticBattleGenerator.CurrentArena);
			first.SendMessage("OnMouseUp");
			Assert.Equal(110, StaticBattleGenerator.CurrentArena.Id);
			RunUntil(() => UI.CurrentScreen.ScreenType == ScreenTypes.arena, 100);
			// Taken before the fight, so the save at victory shows up as a higher version.
			uint version = Account.DataVersion;

			Click(On(ScreenTypes.arena, "Fight"));
			RunUntil(() => Battle != null && Player != null, 600);
			Assert.Equal("Arena3", SceneManager.GetActiveScene().name);
			Assert.IsType<NoModesController>(Battle);
			Assert.Equal(12f, Player.Strength, 3);
			// Totem 204, activated before the fight, must show 59 activations left once the fight
			// has begun.
			Assert.Equal(59, PlayerDataManager.GetTotemActivationsLeft(EntityProfilesDb.GetProfile(204) as TotemProfile));
			// Sorting by CarringType means the order of the items on the human does not matter.
			Assert.Equal(new[] { CarringType.inRightHand, CarringType.inLeftHand, CarringType.onBody }, Player.ClosedOnHuman.AllCarringObjects.Select(c => c.UsedClosingType).OrderBy(c => c));
			Assert.Equal(WeaponType.shield, (Player.ClosedOnHuman.AllCarringObjects.First(c => c.UsedClosingType == CarringType.inLeftHand).CarredRPGGameObject as Weapon).Weapon_Type);

			RunUntil(() => Object.FindObjectsOfType<UnitUIController>().Length == 2, 200);
			bool cutscene = false;
			// The |= keeps cutscene true once one has been seen on any frame, so the loop ends
			// only at a victory screen reached with or after a cutscene.
			Swing(() => (cutscene |= Cutscene.IsActiveCutScene) && UI.CurrentScreen.ScreenType == ScreenTypes.victory);
			Assert.Equal(ScreenTypes.victory, UI.CurrentScreen.ScreenType);
			Assert.True(Player.CurrentRage > 0);
			Assert.Equal(RPGGOTransformsManager.GetTransform(Player).position, Player.Position);
			Assert.Equal(1, PlayerDataManager.PlayerData.PveVictories);
			Assert.Equal(ArenaStatus.Passed, PlayerDataManager.GetArenaStatus(110));
			Assert.Equal(ArenaStatus.Unlocked, PlayerDataManager.GetArenaStatus(111));
			Assert.True(Account.DataVersion > version);
			EngineHost.Frame();
			// The chest counter reads 1/5 after this first win.
			Assert.Equal("1/5", On(ScreenTypes.victory, "Chest/Wins").GetComponent<Text>().text);
			Assert.NotEmpty(On(ScreenTypes.victory, "Rewards").GetComponentsInChildren<RewardElement>());
			Assert.Equal("1", On(ScreenTypes.victory, "Counters/PvEVictories").GetComponent<Text>().text);

			Click(On(ScreenTypes.victory, "Continue"));
			RunUntil(() => UI.CurrentScreen.ScreenType == ScreenTypes.levelUpScreen, 100);
			// No level was gained, yet the level-up screen still comes before the map.
			Assert.Equal(0, PlayerDataManager.GainedLevels);
			Click(On(ScreenTypes.levelUpScreen, "Continue"));
			RunUntil(() => SceneManager.GetActiveScene().name == "Main", 600);

			// Back on the province, the notices met before the battle are closed, then the arena the win opened is announced once.
			Transform notice = Host.Scenes.Screens[ScreenTypes.empty].transform.parent.Find("[Notifies]/Notify");
			// The two refused notices must show in the order of the taps that raised them, and
			// each is closed through its Action control.
			foreach (string before in new[] { "Win at Ludus first.", "Reach level 2 to fight here." })
			{
				RunUntil(() => notice.gameObject.activeSelf, 600);
				Assert.Equal(before, notice.Find("Description").GetComponent<Text>().text);
				Click(notice.Find("Action"));
			}
			RunUntil(() => notice.gameObject.activeSelf, 600);
			Assert.Equal(ScreenTypes.province, UI.CurrentScreen.ScreenType);
			// Title and description are compared as one tuple; the description is built from arena
			// 111's localized name.
			Assert.Equal(("Arena opened", EntityProfilesDb.GetProfile(111).GetLocalizedName() + " is now open to you."), (notice.Find("Title").GetComponent<Text>().text, notice.Find("Description").GetComponent<Text>().text));
			// The camera's look at the arena sends the notice again while it shows; tapped, it does not come back.
			MainMenuCameraController.LookOnArena(EntityProfilesDb.GetProfile(111) as ArenaProfileBase);
			EngineHost.Frame();
			Click(notice.Find("Action"));
			// For 400 frames the notice must never show the Arena opened title again; other
			// notices may still show.
			for (int i = 0; i < 400; i++)
			{
				EngineHost.Frame();
				Assert.False(notice.gameObject.activeSelf && notice.Find("Title").GetComponent<Text>().text == "Arena opened");
			}
			Assert.Equal(ScreenTypes.province, UI.CurrentScreen.ScreenType);
			Assert.Empty(EngineHost.Exceptions);
		}

		[Fact]
		public void FullRageOffersTheSwordsLotOfCritsWhichCritsWhileItDrainsTheRage()
		{
			PastTheFirstTutorials();
			StartMenu();
			Fight(110);
			HumanAdapter adapter = RPGGOTransformsManager.GetTransform(Player).GetComponent<HumanAdapter>();
			ActiveAbilitiesContainer abilities = TPCStaticActionListner.TPCHuman.Actions.ActiveAbilitiesContainer;
			Assert.False(abilities.IsAbilityActive(ActiveAbilityType.lotOfCrits));
			Player.CurrentRage = Player.MaxRage;
			// The ability is offered as soon as the rage is set to its maximum, with no frame run.
			Assert.True(abilities.IsAbilityActive(ActiveAbilityType.lotOfCrits));

			abilities.ExecuteSelected();
			Assert.Equal(100f, adapter.AbilityHandlersController.GetCritChanceBonus());
			EngineHost.Run(50);
			// After 50 frames the rage has drained into 75..85, and since it is no longer full the
			// ability is no longer offered.
			Assert.InRange(Player.CurrentRage, 75f, 85f);
			Assert.False(abilities.IsAbilityActive(ActiveAbilityType.lotOfCrits));
			// The bonus lasts until the rage has drained to exactly 0.
			RunUntil(() => adapter.AbilityHandlersController.GetCritChanceBonus() == 0f, 300);
			Assert.Equal(0f, Player.CurrentRage);
			Assert.Empty(EngineHost.Exceptions);
		}

		[Theory]
		[InlineData(1003, ArenaMode.Killer)]
		[InlineData(1002, ArenaMode.Survivor)]
		public void TimedModesAreWonBySurvivingTheClockThatStopsAtZero(int arena, ArenaMode mode)
		{
			PastTheFirstTutorials();
			StartMenu();
			Fight(arena);
			Assert.Equal(mode, GG2WaveSpawner.ArenaMode);
			Assert.IsType<KillerModeController>(Battle);
			EngineHost.Run(100);
			Text timer = On(ScreenTypes.fighting, "Timer").GetComponent<Text>();
			Assert.Equal("0:07", timer.text);
			// RunUntil stops at a minus sign or at victory, so the 0:00 checked below shows that
			// the clock stopped without going negative.
			RunUntil(() => timer.text.Contains("-") || UI.CurrentScreen.ScreenType == ScreenTypes.victory, 700);
			Assert.Equal("0:00", timer.text);
			Assert.Equal(1, PlayerDataManager.PlayerData.PveVictories);
			Assert.Empty(EngineHost.Exceptions);
		}

		[Fact]
		public void HoldingTheBlockButtonBlocksWhileHeldAndASecondAfter()
		{
			PastTheFirstTutorials();
			StartMenu();
			Fight(110);
			TPC_Controller.DZInteractiveObject.Human human = TPCStaticActionListner.TPCHuman;
			Func<bool> blocking = () => human.ActiveInteractions.Any(i => i is TPC_Controller.DZInteractiveObject.BlockInteraction);
			// Waits for two AI adapters and the BlockStart action before the player is turned to
			// one of them.
			RunUntil(() => Object.FindObjectsOfType<AICharacterAdapter>().Length == 2 && human.Actions.Attacks.BlockStart != null, 300);
			UserController.Inst.LookTarget = Object.FindObjectOfType<AICharacterAdapter>().transform;
			EngineHost.Run(2);
			GameObject block = On(ScreenTypes.fighting, "Block").gameObject;
			// Pointer down and pointer up reach the Block control as a held press would; each of
			// the 60 frames in between must show a BlockInteraction.
			ExecuteEvents.Execute(block, new PointerEventData(null), ExecuteEvents.pointerDownHandler);
			for (int i = 0; i < 60; i++)
			{
				EngineHost.Frame();
				Assert.True(blocking(), "frame " + i);
			}
			ExecuteEvents.Execute(block, new PointerEventData(null), ExecuteEvents.pointerUpHandler);
			// After release the block still holds at 45 frames and is gone by 55.
			EngineHost.Run(45);
			Assert.True(blocking());
			EngineHost.Run(10);
			Assert.False(blocking());
			Assert.Empty(EngineHost.Exceptions);
		}

		[Fact]
		public void ThePlayersKillingBlowIsPredictedToTheCamera()
		{
			PastTheFirstTutorials();
			StartMenu();
			Fight(110);
			List<Transform> predicted = new List<Transform>();
			CameraShowingInterestingEvents.OnPredictKilling += (target, timeScale) => predicted.Add(target);
			RunUntil(() => Object.FindObjectsOfType<AICharacterAdapter>().Length == 2, 300);
			HumanAdapter mob = Object.FindObjectsOfType<HumanAdapter>().First(h => h.HumanRPGObject != Player);
			// At 1 health the mob dies to the next hit; by then exactly one prediction, for its
			// transform, must have been made.
			mob.HumanRPGObject.CurrentHealth = 1;
			Swing(() => mob.HumanRPGObject.CurrentHealth <= 0);
			Assert.Equal(new[] { mob.transform }, predicted);
			Assert.Empty(EngineHost.Exceptions);
		}

		[Fact]
		public void MasterModeComparesTheHitsOfBothSidesOnUndeadFighters()
		{
			PastTheFirstTutorials();
			StartMenu();
			Fight(1000);
			Assert.IsType<MasterModeController>(Battle);
			Swing(() => UI.CurrentScreen.ScreenType == ScreenTypes.victory || UI.CurrentScreen.ScreenType == ScreenTypes.fail, 1000);
			Assert.NotEqual(ScreenTypes.fighting, UI.CurrentScreen.ScreenType);
			Assert.True(Battle.Score > 0);
			Assert.True(Player.Undead);
			// Victory comes only when Score is strictly higher; equal scores give the fail screen.
			Assert.Equal(Battle.Score > Battle.EnemiesScore ? ScreenTypes.victory : ScreenTypes.fail, UI.CurrentScreen.ScreenType);
			Assert.Equal(Battle.Score.ToString() + " / " + Battle.EnemiesScore, On(ScreenTypes.fighting, "Mode/Counter").GetComponent<Text>().text);
			Assert.Empty(EngineHost.Exceptions);
		}

		[Fact]
		public void ResistanceFailsBeforeThreeWavesAndTheGoldReviveFightsOn()
		{
			PastTheFirstTutorials();
			StartMenu();
			Fight(1001);
			Assert.IsType<ResistenceModeController>(Battle);
			int soft = PlayerDataManager.GetCurrency(Currency.Soft);
			LetThePlayerDie();
			Assert.Equal(1, PlayerDataManager.PlayerData.PveFails);
			// The ads revive is hidden, and the first gold revive costs 25.
			Assert.False(On(ScreenTypes.fail, "AdsRevive").gameObject.activeSelf);
			Assert.Equal("25", On(ScreenTypes.fail, "GoldRevive/Price").GetComponent<Text>().text);

			// Invoked directly, without the IsActive and IsInteractable checks that a click goes
			// through.
			On(ScreenTypes.fail, "GoldRevive").GetComponent<Button>().onClick.Invoke();
			Assert.Equal(soft - 25, PlayerDataManager.GetCurrency(Currency.Soft));
			Assert.Equal(Player.MaxHealth, Player.CurrentHealth);
			// The revive refills health and takes back the recorded fail.
			Assert.Equal(0, PlayerDataManager.PlayerData.PveFails);
			RunUntil(() => UI.CurrentScreen.ScreenType == ScreenTypes.fighting, 100);
			LetThePlayerDie();
			// The second gold revive costs 50.
			Assert.Equal("50", On(ScreenTypes.fail, "GoldRevive/Price").GetComponent<Text>().text);
			Assert.Empty(EngineHost.Exceptions);
		}

		[Fact]
		public void SurrenderRecordsOneEscapeAndLeavesForTheMap()
		{
			PastTheFirstTutorials();
			StartMenu();
			// Works on a copy of profile 110, so clearing its Modes leaves the shared profile
			// unchanged; with no modes the battle becomes a NoModesController.
			ArenaProfileBase arena = Object.Instantiate(EntityProfilesDb.GetProfile(110) as ArenaProfileBase);
			arena.Model.Modes.Clear();
			Fight(arena);
			Assert.IsType<NoModesController>(Battle);
			On(ScreenTypes.fighting, "Pause").GetComponent<Button>().onClick.Invoke();
			RunUntil(() => UI.CurrentScreen.ScreenType == ScreenTypes.fightingPaused, 100);
			uint version = Account.DataVersion;
			Click(On(ScreenTypes.fightingPaused, "Surrender"));
			// The escape is recorded and saved during the Surrender click itself, and it still
			// counts once after the map has loaded.
			Assert.Equal(1, PlayerDataManager.PlayerData.PveEscapes);
			Assert.True(Account.DataVersion > version);
			RunUntil(() => SceneManager.GetActiveScene().name == "Main", 600);
			Assert.Equal(1, PlayerDataManager.PlayerData.PveEscapes);
			Assert.Empty(EngineHost.Exceptions);
		}

		[Fact]
		public void APvPDuelEndsOnceAtTheFirstDeath()
		{
			PastTheFirstTutorials();
			StartMenu();
			// No arena is chosen; the PvP start takes the rival's unit profile and both
			// leaderboard entries, with the player's own entry under its PlayFab id.
			StaticBattleGenerator.CurrentArena = null;
			PlayerLeaderboardEntry me = new PlayerLeaderboardEntry { PlayFabId = CloudSaver.PlayFabId, StatValue = 100 };
			StaticBattleGenerator.StartPvP(EntityProfilesDb.GetProfile(130) as UnitProfileBase, new PlayerLeaderboardEntry { PlayFabId = "rival", StatValue = 100 }, me);
			RunUntil(() => Battle != null && Player != null && Object.FindObjectsOfType<HumanAdapter>().Length == 2, 600);
			Assert.IsType<PvPModeController>(Battle);
			HumanAdapter rival = Object.FindObjectsOfType<HumanAdapter>().First(h => h.HumanRPGObject != Player);
			Assert.Equal(130, rival.HumanRPGObject.UnitProfile.Id);
			// The rival stands at Team1's second child.
			Assert.Equal(GameObject.Find("Team1").transform.GetChild(1).position, rival.transform.position);

			Swing(() => UI.CurrentScreen.ScreenType == ScreenTypes.victory);
			Assert.Equal(ScreenTypes.victory, UI.CurrentScreen.ScreenType);
			// A later hit on the body reports the death again.
			((Action<HumanCharacter, HumanCharacter>)typeof(HumanAdapter).GetField("OnKillingHum", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null))(Player, rival.HumanRPGObject);
			// One frame lets the repeated death report be handled before the counters are read:
			// still one PvP victory and no PvE victory.
			EngineHost.Frame();
			Assert.Equal(1, PlayerDataManager.PlayerData.PvpVictories);
			Assert.Equal(0, PlayerDataManager.PlayerData.PveVictories);
			Assert.Equal("1", On(ScreenTypes.victory, "Counters/PvPVictories").GetComponent<Text>().text);
			Assert.Empty(EngineHost.Exceptions);
		}
	}
}
