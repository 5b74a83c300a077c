/*
 * Exercises the main menu through its controls. Each test starts the program with StartMenu,
 * sometimes after PastTheFirstTutorials has marked the early quests done. It then switches screens
 * through UI, finds controls by their path under Host.Scenes.Screens and calls their handlers
 * directly. Touch and mouse input come from Input.SetTouches and Input.SetMousePosition, and time
 * passes only through EngineHost.Frame and Run, at about 50 frames a second. Results are read back
 * from PlayerDataManager, the camera controller's statics and the scene's texts, images and canvas
 * groups, and each test ends by asserting that the engine logged no exceptions.
 */
using System.Linq;
using PeldaTia;
using PeldaTia.Core;
using PeldaTia.Features.UI;
using PeldaTia.Framework.Data.Profiles;
using PeldaTia.Framework.Data.Profiles.WorldMap;
using PrilaVo.Framework.Systems;
using RALTEVIK.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using ScreenTypes = PeldaTia.Features.UI.UIController.ScreenTypes;

namespace Game.Tests
{
	public class MenuTests : GameTest
	{
		static T Find<T>(string name) where T : Component
		{
			// FindObjectsOfType returns only active objects, and First throws if none has the
			// name, so a missing or hidden control fails the test at the lookup.
			return Object.FindObjectsOfType<T>().First(c => c.name == name);
		}

		[Fact]
		public void MapCameraGlidesToTheProvincePansAndZooms()
		{
			// Runs with the first tutorials already done, as a returning player's save would have
			// them.
			PastTheFirstTutorials();
			StartMenu();
			Transform cam = Camera.main.transform;
			Assert.Equal(new Vector3(0, 40, -30), cam.position);
			Assert.Equal(MainMenuCameraController.ZoomLevels.GobalMap, MainMenuCameraController.CurrentZoomLevel);

			// SendMessage calls the trigger's OnMouseUp as a tap on the province would. One frame
			// later the camera is mid-glide.
			Find<ProvinceTrigger>("Province0").SendMessage("OnMouseUp");
			EngineHost.Frame();
			Assert.True(MainMenuCameraController.IsLerpingNow);
			// The glide must end within 200 frames at the province view, 22 units lower and 20
			// nearer on z than the global view.
			RunUntil(() => !MainMenuCameraController.IsLerpingNow, 200);
			Assert.Equal(new Vector3(0, 18, -10), cam.position);
			Assert.Equal(MainMenuCameraController.ZoomLevels.Province, MainMenuCameraController.CurrentZoomLevel);

			// A one-finger drag: it begins at (960, 540), moves 200 px left in one frame, then
			// lifts. The view pans the other way, so x ends above 1 once the camera settles.
			Input.SetTouches(new Touch { fingerId = 0, phase = TouchPhase.Began, position = new Vector2(960, 540) });
			EngineHost.Frame();
			Input.SetTouches(new Touch { fingerId = 0, phase = TouchPhase.Moved, position = new Vector2(760, 540), deltaPosition = new Vector2(-200, 0) });
			EngineHost.Frame();
			Assert.True(MainMenuCameraController.ZoomingOrMoving);
			Input.SetTouches(new Touch { fingerId = 0, phase = TouchPhase.Ended, position = new Vector2(760, 540) });
			EngineHost.Run(60);
			Assert.True(cam.position.x > 1, "dragging left moves the view right");

			// The minus button must raise the normalized zoom by more than 0.05 within 10 frames,
			// so zooming out raises this value.
			float zoom = MainMenuCameraController.ZoomLevelNormal;
			Find<ZoomMapUIElement>("Zoom").transform.Find("_minusBtn").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
			EngineHost.Run(10);
			Assert.True(MainMenuCameraController.ZoomLevelNormal > zoom + 0.05f);
			Assert.Empty(EngineHost.Exceptions);
		}

		[Fact]
		public void ArenasShowTheirProgressPlayTheUnlockOnceAndOpenTheirInfo()
		{
			System.Collections.Generic.List<string> notices = new System.Collections.Generic.List<string>();
			// The listeners are added before the start so that the unlock message sent while the
			// map builds is caught.
			foreach (string key in new[] { "ArenaUnlocked", "ArenaLocked" })
			{
				com.ootii.Messages.MessageDispatcher.AddListener(key, m => notices.Add(m.Type));
			}
			StartMenu();
			Assert.Equal(ArenaStatus.Unlocked, PlayerDataManager.GetArenaStatus(110));
			Assert.Equal(ArenaStatus.Locked, PlayerDataManager.GetArenaStatus(111));
			// The 3D arena markers show their status through their material, whose name matches
			// the status.
			Assert.Equal(new[] { "Unlocked", "Locked" }, new[] { "Arena0", "Arena1" }.Select(a => Find<ArenaTrigger>(a).GetComponentInChildren<MeshRenderer>().material.name));
			ArenaButton[] buttons = Object.FindObjectsOfType<ArenaButton>().OrderBy(b => b.name).ToArray();
			// Sorted by object name, the buttons line up as arenas 110, 111 and 1000 to 1003. Only
			// the first, the unlocked one, has its art in full white, and the rest are grey.
			Assert.Equal(new[] { 110, 111, 1000, 1001, 1002, 1003 }, buttons.Select(b => b.Arena.Id));
			Assert.Equal(new[] { Color.white, Color.gray, Color.gray, Color.gray, Color.gray, Color.gray }, buttons.Select(b => b.transform.Find("Art").GetComponent<UnityEngine.UI.Image>().color));
			UnityEngine.UI.Extensions.UILineConnector[] lines = buttons[0].transform.parent.GetComponentsInChildren<UnityEngine.UI.Extensions.UILineConnector>();
			// The first line connector runs through 6 transforms and the second through 1.
			Assert.Equal((6, 1), (lines[0].transforms.Length, lines[1].transforms.Length));
			// The effect under the arena buttons is playing for the unlocked arena.
			Assert.True(buttons[0].transform.parent.GetComponentInChildren<ParticleSystem>().isPlaying);
			Assert.Single(Object.FindObjectOfType<ProvinceMapsController>().transform.Find("dotsContainer").GetComponentsInChildren<UnityEngine.UI.Image>());
			Assert.Contains("ArenaUnlocked", notices);
			// The name labels must cover exactly the arenas whose level range includes level 1.
			// Both sides are sorted, so the labels' order in the scene does not matter.
			Assert.Equal(EntityProfilesDb.GetProfiles<ArenaProfileBase>().Where(a => a.InLevelRange(1)).Select(a => a.GetLocalizedName()).OrderBy(t => t),
				Find<ArenasNamesShower>("[ArenaNames]").GetComponentsInChildren<ArenaInfoController>().Select(c => c.transform.Find("Name").GetComponent<UnityEngine.UI.Text>().text).OrderBy(t => t));

			// Clicking the locked arena keeps the province screen up and posts the locked message.
			// Its notice must then show the description within 400 frames.
			buttons[1].OnPointerClick(null);
			Assert.Equal(ScreenTypes.province, UI.CurrentScreen.ScreenType);
			Assert.Contains("ArenaLocked", notices);
			Transform notice = Host.Scenes.Screens[ScreenTypes.empty].transform.parent.Find("[Notifies]/Notify");
			RunUntil(() => notice.gameObject.activeSelf && notice.Find("Description").GetComponent<UnityEngine.UI.Text>().text == "Win at Ludus first.", 400);
			// The unlocked arena opens the arena screen and records 110 in NewArenas. Back on the
			// province below, the unlock message is not sent again.
			buttons[0].OnPointerClick(null);
			Assert.Equal(ScreenTypes.arena, UI.CurrentScreen.ScreenType);
			Assert.Contains(110, PlayerDataManager.PlayerData.NewArenas);
			// After 30 frames of transition the province screen is hidden.
			EngineHost.Run(30);
			Assert.False(Host.Scenes.Screens[ScreenTypes.province].activeSelf);
			Transform info = Host.Scenes.Screens[ScreenTypes.arena].transform;
			Assert.Equal(buttons[0].Arena.GetLocalizedName(), info.Find("ArenaInfo/arenaName").GetComponent<UnityEngine.UI.Text>().text);
			Assert.Equal("Mode: Normal (1 Wave)", info.Find("ArenaInfo/modeTextField").GetComponent<UnityEngine.UI.Text>().text);
			// The info screen shows one reward tile per possible reward of the current arena.
			Assert.Equal(PlayerDataManager.GetPossibleArenaRewards(BattleGenerator.StaticBattleGenerator.CurrentArena).Count, info.GetComponentsInChildren<RewardElement>().Length);

			int hard = PlayerDataManager.GetCurrency(Currency.Hard);
			// The altar costs one hard currency, hides its button once bought and shows a 20%
			// bonus.
			info.Find("Altar/activateButton").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
			Assert.Equal(hard - 1, PlayerDataManager.GetCurrency(Currency.Hard));
			Assert.False(info.Find("Altar/activateButton").gameObject.activeSelf);
			Assert.Equal("+20%", info.Find("Altar/descriptionText").GetComponent<UnityEngine.UI.Text>().text);

			notices.Clear();
			UI.SwitchScreen(ScreenTypes.province);
			EngineHost.Run(5);
			Assert.DoesNotContain("ArenaUnlocked", notices);
			// Returning to the province leaves the dots container with one dot, as before.
			Assert.Single(Object.FindObjectOfType<ProvinceMapsController>().transform.Find("dotsContainer").GetComponentsInChildren<UnityEngine.UI.Image>());
			// 1003 is unlocked directly. buttons[5] is 1003 in the sorted order, and its click
			// opens that arena.
			PlayerDataManager.SetArenaStatus(1003, ArenaStatus.Unlocked);
			buttons[5].OnPointerClick(null);
			Assert.Equal((ScreenTypes.arena, 1003), (UI.CurrentScreen.ScreenType, BattleGenerator.StaticBattleGenerator.CurrentArena.Id));
			Assert.Empty(EngineHost.Exceptions);
		}
	
		[Fact]
		public void HeroPreviewSpawnsFromTheEquipmentRotatesByDragAndShowsTheStats()
		{
			StartMenu();
			UI.SwitchScreen(ScreenTypes.profile);
			// Waits up to 50 frames for exactly one preview and a spawned human character, then 5
			// more frames so the texts are filled.
			RunUntil(() => Object.FindObjectsOfType<PlayerVisualizator>().Length == 1 && AdapterRPGtoTPC.RPGGOTransformsManager.GetAllRPG<DZ_RPG_Engine.HumanCharacter>().Length > 0, 50);
			EngineHost.Run(5);
			Transform profile = Host.Scenes.Screens[ScreenTypes.profile].transform;
			// Single picks the one character the player controls and throws if there is not
			// exactly one.
			DZ_RPG_Engine.HumanCharacter hero = AdapterRPGtoTPC.RPGGOTransformsManager.GetAllRPG<DZ_RPG_Engine.HumanCharacter>().Single(h => h.ControlledByPlayer);
			string strength = profile.Find("StrengthStat").GetComponent<UnityEngine.UI.Text>().text;
			// The strength label ends with a space and the live stat formatted with "0", rounded
			// to a whole number: 15.4 would show as "15".
			Assert.EndsWith(" " + hero.StatsController.GetStatOfType(StatTypes.Strength).StatValue.ToString("0"), strength);
			Assert.Equal("1", profile.Find("Level").GetComponent<UnityEngine.UI.Text>().text);
			Assert.Equal(PlayerDataManager.GetPlayerAvatar().GetLocalizedName(), profile.Find("Name").GetComponent<UnityEngine.UI.Text>().text);

			PlayerDataManager.GetPlayerAvatar().AddXp(100);
			EngineHost.Run(100);
			float fill = profile.Find("XpBar/image").GetComponent<UnityEngine.UI.Image>().fillAmount;
			// After 100 xp, the bar's fill must equal current over required xp, to three decimals.
			Assert.Equal((float)PlayerDataManager.GetPlayerAvatar().GetXpCurrent() / PlayerDataManager.GetPlayerAvatar().GetXpRequired(), fill, 3);

			PlayerUIRotator rotator = profile.GetComponentInChildren<PlayerUIRotator>();
			// The drag presses at x 100 and moves a quarter of the screen width right in one
			// frame. HorizontalRotate then holds 0.25, and the preview's yaw reads 270°, that is
			// -90°, a quarter turn.
			Input.SetMousePosition(new Vector3(100, 100, 0));
			rotator.OnPointerDown(null);
			Input.SetMousePosition(new Vector3(100 + Screen.width / 4f, 100, 0));
			EngineHost.Frame();
			rotator.OnPointerUp(null);
			Assert.Equal(0.25f, PlayerVisualizator.HorizontalRotate, 3);
			Assert.Equal(-90f, Object.FindObjectsOfType<PlayerVisualizator>()[0].transform.eulerAngles.y - 360f, 1);

			UI.SwitchScreen(ScreenTypes.province);
			EngineHost.Run(2);
			// Leaving the profile screen removes the preview within two frames.
			Assert.Empty(Object.FindObjectsOfType<PlayerVisualizator>());
			Assert.Empty(EngineHost.Exceptions);
		}
	
		// The profile screen's inventory, owning the Spatha (rarity 1) beside the Gladius worn from the start.
		static Transform OpenInventory(int iron = 0)
		{
			StartMenu();
			// iron defaults to 0, so this adds nothing unless a test asks for iron.
			PlayerDataManager.AddCurrency(Currency.Iron, iron);
			PlayerDataManager.AddItem(EntityProfilesDb.GetProfile(2100) as PeldaTia.Framework.Data.Profiles.Items.ItemProfileBase, 1);
			UI.SwitchScreen(ScreenTypes.profile);
			EngineHost.Run(5);
			Transform inventory = Host.Scenes.Screens[ScreenTypes.profile].transform.Find("Inventory");
			// Clicking the main-arm slot opens the item list that the tests read.
			inventory.Find("MainArmSlot").GetComponent<ProfileSlotBtn>().OnPointerClick(null);
			EngineHost.Run(2);
			return inventory;
		}

		/// <summary>
		/// Id of the item currently in the player's main-arm slot.
		/// </summary>
		static int MainArm => PlayerDataManager.GetPlayerAvatar().GetEquipmentProfile(EquipmentSlots.MainArm).Id;

		[Fact]
		public void InventoryListsBySlotPreviewsAndEquipsByDoubleTap()
		{
			Transform inventory = OpenInventory();
			Assert.True(inventory.Find("MainArmSlot/marker").gameObject.activeSelf, "new gear in the slot");
			ProfileItemElement[] items = inventory.Find("ItemList/_scroll").GetComponentsInChildren<ProfileItemElement>();
			// The Gladius (200) worn from the start is listed before the Spatha (2100), which
			// carries the new-gear marker.
			Assert.Equal(new[] { 200, 2100 }, items.Select(i => i.Item.First.First));
			Assert.True(items[1].transform.Find("newEquipmentMarker").gameObject.activeSelf);

			// A single tap equips the Spatha as a preview, clears its marker and shows the equip
			// button.
			items[1].OnPointerClick(null);
			Assert.Equal(2100, MainArm);
			Assert.False(items[1].transform.Find("newEquipmentMarker").gameObject.activeSelf);
			Assert.True(inventory.Find("equipButton").gameObject.activeSelf);
			// Holding for 80 frames, about 1.6 s, brings up the held card and the equipped card
			// together. The equipped card names the Gladius.
			items[1].OnPointerDown(null);
			EngineHost.Run(80);
			Assert.True(inventory.Find("HoldCard").gameObject.activeSelf && inventory.Find("EquippedCard").gameObject.activeSelf, "cards compared");
			Assert.Equal(EntityProfilesDb.GetProfile(200).GetLocalizedName(), inventory.Find("EquippedCard/itemName").GetComponent<UnityEngine.UI.Text>().text);
			inventory.Find("HoldCard").gameObject.SetActive(false);
			// Leaving without pressing equip undoes the preview, so the main arm is 200 again.
			UI.SwitchScreen(ScreenTypes.province);
			EngineHost.Run(30);
			Assert.Equal(200, MainArm);

			UI.SwitchScreen(ScreenTypes.profile);
			EngineHost.Run(30);
			inventory.Find("MainArmSlot").GetComponent<ProfileSlotBtn>().OnPointerClick(null);
			EngineHost.Frame();
			items = inventory.Find("ItemList/_scroll").GetComponentsInChildren<ProfileItemElement>();
			// Two taps with no frame between them equip the item for good, so 2100 stays after
			// leaving the screen.
			items[1].OnPointerClick(null);
			items[1].OnPointerClick(null);
			UI.SwitchScreen(ScreenTypes.province);
			EngineHost.Run(30);
			Assert.Equal(2100, MainArm);
			Assert.Empty(EngineHost.Exceptions);
		}
	
		[Fact]
		public void ItemUpgradeSpendsIronAndSoftOrOffersThePanelWhenShort()
		{
			Transform inventory = OpenInventory(20);
			inventory.Find("ItemList/_scroll").GetComponentsInChildren<ProfileItemElement>()[1].OnPointerClick(null);
			inventory.Find("upgradeItemButton").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
			Transform upgrade = inventory.Find("Upgrade");
			Assert.True(upgrade.gameObject.activeSelf);
			PeldaTia.Framework.Data.Properties.InventorySlotProperty spatha = PlayerDataManager.GetPlayerAvatar().GetInventorySlot(EntityProfilesDb.GetProfile(2100) as PeldaTia.Framework.Data.Profiles.Items.ItemProfileBase);
			// The slider's iron must lie between 1 and the 20 held.
			int iron = (int)upgrade.Find("ironSlider").GetComponent<UnityEngine.UI.Slider>().value;
			Assert.True(iron > 0 && iron <= 20);
			// Each iron costs 20 soft and gives the item 2 xp. At 20 iron that is 400 soft and 40
			// xp.
			int price = iron * 2 * 10;
			Assert.Equal(price.ToString(), upgrade.Find("upgradeCostText").GetComponent<UnityEngine.UI.Text>().text);
			int soft = PlayerDataManager.GetCurrency(Currency.Soft);
			int xp = spatha.First.GetAllXp();

			upgrade.Find("upgradeButton").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
			Assert.Equal((soft - price, 20 - iron), (PlayerDataManager.GetCurrency(Currency.Soft), PlayerDataManager.GetCurrency(Currency.Iron)));
			Assert.Equal(xp + iron * 2, spatha.First.GetAllXp());
			// While the fusion animation plays the panel is not interactable. RunUntil allows 600
			// frames, about 12 s, for it to finish.
			Assert.False(upgrade.GetComponent<CanvasGroup>().interactable, "fusion animation plays");
			RunUntil(() => upgrade.GetComponent<CanvasGroup>().interactable, 600);

			PlayerDataManager.AddCurrency(Currency.Iron, 5);
			// This leaves exactly 1 soft, and Init reloads the panel with the changed iron and
			// soft.
			PlayerDataManager.RemoveCurrency(Currency.Soft, PlayerDataManager.GetCurrency(Currency.Soft) - 1);
			upgrade.GetComponent<UpgradeItemPanel>().Init(spatha);
			xp = spatha.First.GetAllXp();
			// With too little soft, the press spends nothing and adds no xp.
			upgrade.Find("upgradeButton").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
			Assert.Equal((1, xp), (PlayerDataManager.GetCurrency(Currency.Soft), spatha.First.GetAllXp()));
			// The shortfall is the price, slider × 20, less the 1 soft held. The not-enough panel
			// must be up exactly when GetFittingIap finds a purchase for it.
			int shortfall = (int)upgrade.Find("ironSlider").GetComponent<UnityEngine.UI.Slider>().value * 20 - 1;
			Assert.Equal(PlayerDataManager.GetFittingIap(Currency.Soft, shortfall) != null, Host.Scenes.Screens[ScreenTypes.empty].transform.parent.Find("NotEnoughCurrencyPanel").gameObject.activeSelf);
			Assert.Empty(EngineHost.Exceptions);
		}
	
		/// <summary>
		/// Reads the saved strength, the entry with id 20 in the unit's stat list, instead of the
		/// live stat object. If no entry has that id, Find returns null and .Second throws.
		/// </summary>
		static float Strength => PlayerDataManager.GetPlayerAvatar().Unit.Stats.Find(x => x.First == 20).Second;

		static void Press(Transform parent, string path)
		{
			parent.Find(path).GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
		}

		[Fact]
		public void StatTrainingSpendsPointsAndFinishesEarlyForThePriceOrOnTimeForFree()
		{
			StartMenu();
			PlayerDataManager.AddCurrency(Currency.Stats, 3);
			UI.SwitchScreen(ScreenTypes.statUpgrades);
			RunUntil(() => AdapterRPGtoTPC.RPGGOTransformsManager.GetAllRPG<DZ_RPG_Engine.HumanCharacter>().Length > 0, 50);
			EngineHost.Run(5);
			Transform training = Host.Scenes.Screens[ScreenTypes.statUpgrades].transform.Find("Training");
			float strength = Strength;
			// Two presses spend 2 of the 3 stat points and mark strength with + 2.
			Press(training, "StrengthSlot/plusButton");
			Press(training, "StrengthSlot/plusButton");
			Assert.Equal(1, PlayerDataManager.GetCurrency(Currency.Stats));
			Assert.EndsWith(" + 2", training.Find("StrengthSlot/addPointsText").GetComponent<UnityEngine.UI.Text>().text);
			Press(training, "upgradeButton");
			// Right after training starts, GetStatTrainigElapsedTime reports between 58 and 60.
			Assert.InRange(PlayerDataManager.GetStatTrainigElapsedTime(), 58, 60);
			EngineHost.Run(2);
			// Only the trained stat's badge is shown: strength at full alpha with "+ 2", vitality
			// hidden.
			Assert.Equal((1f, "+ 2"), (training.Find("StrengthBadge").GetComponent<CanvasGroup>().alpha, training.Find("StrengthBadge/addPointsText").GetComponent<UnityEngine.UI.Text>().text));
			Assert.Equal(0f, training.Find("VitalityBadge").GetComponent<CanvasGroup>().alpha);

			int soft = PlayerDataManager.GetCurrency(Currency.Soft);
			// Finishing early costs 100 soft and applies both points at once.
			Press(training, "fastUpgradeButton");
			Assert.Equal((soft - 100, strength + 2), (PlayerDataManager.GetCurrency(Currency.Soft), Strength));

			Press(training, "StrengthSlot/plusButton");
			Press(training, "upgradeButton");
			// Moving the server time 58 s ahead lets the second training finish on its own.
			// Strength then reaches + 3 within 200 frames and soft stays unchanged, so finishing
			// on time is free.
			PlayFabLogin.ServerDateTime += System.TimeSpan.FromSeconds(58);
			UI.SwitchScreen(ScreenTypes.statDetails);
			EngineHost.Run(2);
			Transform details = Host.Scenes.Screens[ScreenTypes.statDetails].transform;
			// The details screen lists at least 12 stat rows.
			Assert.True(details.Find("StatInfo/container").childCount >= 12);
			RunUntil(() => Strength == strength + 3, 200);
			Assert.Equal(soft - 100, PlayerDataManager.GetCurrency(Currency.Soft));
			Assert.Empty(EngineHost.Exceptions);
		}
	
		[Fact]
		public void TotemsMenuPutsEachActiveTotemsModifierOnThePlayerOnce()
		{
			StartMenu();
			UI.SwitchScreen(ScreenTypes.profile);
			RunUntil(() => AdapterRPGtoTPC.RPGGOTransformsManager.GetAllRPG<DZ_RPG_Engine.HumanCharacter>().Length > 0, 50);
			EngineHost.Run(2);
			DZ_RPG_Engine.HumanCharacter hero = AdapterRPGtoTPC.RPGGOTransformsManager.GetAllRPG<DZ_RPG_Engine.HumanCharacter>().Single(h => h.ControlledByPlayer);
			float strength = hero.StatsController.GetStatOfType(StatTypes.Strength).StatValue;
			PeldaTia.Framework.Data.Profiles.Items.TotemProfile totem = (PeldaTia.Framework.Data.Profiles.Items.TotemProfile)EntityProfilesDb.GetProfile(204);
			// Activating totem 204 scales live strength by 1.2, for example 15 to 18. A second
			// activation must leave it at 1.2 times, so the modifier is applied once.
			PlayerDataManager.ActivateTotem(totem);
			Assert.Equal(strength * 1.2f, hero.StatsController.GetStatOfType(StatTypes.Strength).StatValue, 3);
			PlayerDataManager.ActivateTotem(totem);
			Assert.Equal(strength * 1.2f, hero.StatsController.GetStatOfType(StatTypes.Strength).StatValue, 3);
			Assert.Empty(EngineHost.Exceptions);
		}
	
		[Fact]
		public void RewardTilesShowTheRewardAndTheAdBonusGivesNothingWithoutAnAd()
		{
			StartMenu();
			// The test builds the tile itself, with a watch button placed in its watchAdsButton
			// list through Host.Scenes.Set.
			RewardElement tile = Host.Scenes.Wire(Host.Scenes.Ui("Tile", null).AddComponent<RewardElement>());
			UnityEngine.UI.Button watch = Host.Scenes.Ui("Watch", tile.gameObject).AddComponent<UnityEngine.UI.Button>();
			Host.Scenes.Set(tile, "watchAdsButton", new System.Collections.Generic.List<UnityEngine.UI.Button> { watch });
			// A plain currency reward shows its amount, 100, and keeps the watch button hidden.
			tile.Init(new CurrencyReward(50, 100));
			Assert.Equal(("100", false), (tile.transform.Find("countText").GetComponent<UnityEngine.UI.Text>().text, watch.gameObject.activeSelf));
			// For the ad version, clicking watch with no ad shown must leave soft unchanged after
			// 5 frames.
			tile.InitAdsReward(new CurrencyReward(50, 100));
			int soft = PlayerDataManager.GetCurrency(Currency.Soft);
			watch.onClick.Invoke();
			EngineHost.Run(5);
			Assert.Equal(soft, PlayerDataManager.GetCurrency(Currency.Soft));

			PlayerDataManager.AddItem(EntityProfilesDb.GetProfile(200) as PeldaTia.Framework.Data.Profiles.Items.ItemProfileBase, 1);
			// Three rewards in the fusion list: 100 currency, one Gladius and three of totem 204,
			// each of which must get a slot.
			ListInfoSlotsWidget.ShowReward(new System.Collections.Generic.List<Reward> { new CurrencyReward(50, 100), new PeldaTia.Project.Features.Rewards.Data.ItemReward(200, 1), new PeldaTia.Project.Features.Rewards.Data.ItemReward(204, 3) }, ListInfoTypes.ShowRewardFusion);
			EngineHost.Run(2);
			InfoSlotWidget[] slots = ListInfoSlotsWidget.instance.GetComponentsInChildren<InfoSlotWidget>();
			Assert.Equal(3, slots.Length);
			Assert.Equal("100", slots[0].GetComponentsInChildren<UnityEngine.UI.Text>().First(t => t.name == "Amount").text);
			// A totem, not equipment, shows its amount on the layer that holds it.
			UnityEngine.UI.Text totemAmount = slots[2].GetComponentsInChildren<UnityEngine.UI.Text>().First(t => t.name == "Amount");
			Assert.Equal(("3", 1f), (totemAmount.text, totemAmount.transform.parent.GetComponent<CanvasGroup>().alpha));
			Assert.Empty(EngineHost.Exceptions);
		}
	}
}
