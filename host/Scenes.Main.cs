// The menu area's part of the scenes: scene 2's world map (camera rig, provinces, arenas, their labels) and debug panel,
// and scene 1's map, province, arena, profile and stat screens.
using System;
using System.Reflection;
using ManagableObjects;
using PeldaTia.Features.UI;
using PeldaTia.Framework.Data.Profiles;
using PeldaTia.Framework.Data.Profiles.WorldMap;
using RALTEVIK.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using ScreenTypes = PeldaTia.Features.UI.UIController.ScreenTypes;
using Object = UnityEngine.Object;

namespace Host
{
	public static partial class Scenes
	{
		// Gives each unset serialized UI reference of the component a child of its own named after the field, as the
		// screen's layout holds them; a button gets its label.
		public static T Wire<T>(T component) where T : Component
		{
			// Walks from the component's own class up through its bases and stops before
			// MonoBehaviour itself. For a type not derived from MonoBehaviour it goes on until the
			// base chain ends. Fields declared by MonoBehaviour and the engine classes above it
			// are never touched.
			for (Type t = component.GetType(); t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
			{
				// DeclaredOnly lists each class's own fields once, on that class's step of the
				// walk. A base class's private fields are reached only on the base's own step.
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					Type type = f.FieldType;
					// A field is filled only if it is public or marked SerializeField and
					// currently reads as null. A value that is not a UnityEngine.Object, such as
					// an int, also reads as null here, but then fails both type tests below and is
					// left alone.
					if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || !(f.GetValue(component) as Object == null))
					{
						continue;
					}
					// A GameObject field gets the new child itself. A Transform or RectTransform
					// field gets the child's transform, cast to object so both results of the
					// conditional share one type.
					if (type == typeof(GameObject) || type == typeof(Transform) || type == typeof(RectTransform))
					{
						GameObject go = Ui(f.Name, component.gameObject);
						f.SetValue(component, type == typeof(GameObject) ? go : (object)go.transform);
					}
					else if (type.Namespace == "UnityEngine.UI" && typeof(Component).IsAssignableFrom(type) || type == typeof(CanvasGroup))
					{
						GameObject go = Ui(f.Name, component.gameObject);
						f.SetValue(component, go.AddComponent(type));
						// A Button added alone has no graphic or text, so its child also gets an
						// Image and a "Label" child holding a Text.
						if (type == typeof(Button))
						{
							go.AddComponent<Image>();
							Ui("Label", go).AddComponent<Text>();
						}
					}
				}
			}
			// Returning the same component lets calls nest, as in Set(Wire(...), ...).
			return component;
		}

		/// <summary>
		/// Position and rotation are world values, set after parenting. Most parents built here sit
		/// at the origin. The exception is each arena, whose Model is handed the arena's own world
		/// position so that it lands on it.
		/// </summary>
		static GameObject Pivot(string name, GameObject parent, Vector3 position, Vector3 euler)
		{
			GameObject go = new GameObject(name);
			go.transform.SetParent(parent.transform, false);
			go.transform.position = position;
			go.transform.rotation = Quaternion.Euler(euler);
			return go;
		}

		/// <summary>
		/// Each call builds and wires a fresh marker, then returns the marker component from the
		/// object MakePrefab gives back. Every caller therefore gets its own marker template.
		/// </summary>
		static ArenaQuestMarker QuestMarkerPrefab()
		{
			return EngineHost.MakePrefab(Wire(Ui("QuestMarker", null).AddComponent<ArenaQuestMarker>()).gameObject).GetComponent<ArenaQuestMarker>();
		}

		// Scene 2: the map camera and its pivots, the province and arena triggers, the arena labels, the zoom switcher and the debug panel.
		static partial void MainObjects()
		{
			// The EventSystem is what passes pointer input to the UI buttons and screens built
			// here and in the other scene parts.
			new GameObject("[EventSystem]").AddComponent<EventSystem>();
			GameObject map = new GameObject("[WorldMap]");
			GameObject gabarite = Pivot("MapGabarite", map, Vector3.zero, Vector3.zero);
			gabarite.transform.localScale = new Vector3(50, 1, 50);

			GameObject cameraGo = new GameObject("[MapCamera]");
			cameraGo.tag = "MainCamera";
			cameraGo.AddComponent<Camera>();
			MainMenuCameraController rig = cameraGo.AddComponent<MainMenuCameraController>();
			// Each Set names a field of the rig as a string, spelled as the rig spells it.
			// Renaming one of those fields means changing the string here as well.
			Set(rig, "changeZoomAudio", cameraGo.AddComponent<AudioSource>());
			Set(rig, "_pivotForProfile", Pivot("ProfilePivot", map, new Vector3(0, 2, -6), Vector3.zero).transform);
			Set(rig, "_pivotForStats", Pivot("StatsPivot", map, new Vector3(1, 2, -6), Vector3.zero).transform);
			// Pitched 50 degrees down from a height of 40, this pivot's forward ray meets the
			// ground 40 / tan 50 ≈ 33.6 ahead. That is near z = 3.6, close to the map's centre.
			Set(rig, "_pivotGlobalMap", Pivot("GlobalPivot", map, new Vector3(0, 40, -30), new Vector3(50, 0, 0)).transform);
			// Both arrays hold one entry, matching the single province built below with number 0.
			// Pitched 60 degrees from a height of 18, this pivot looks at the ground 18 / tan 60 ≈
			// 10.4 ahead, near z = 0.4, beside Province0Center at the origin.
			Set(rig, "_pivotProvinces", new[] { Pivot("Province0Pivot", map, new Vector3(0, 18, -10), new Vector3(60, 0, 0)).transform });
			Set(rig, "_centerProvinces", new[] { Pivot("Province0Center", map, Vector3.zero, Vector3.zero).transform });
			Set(rig, "_minZoomLevel", Pivot("MinZoom", map, new Vector3(0, 10, 0), Vector3.zero).transform);
			Set(rig, "_maxZoomLevel", Pivot("MaxZoom", map, new Vector3(0, 50, 0), Vector3.zero).transform);
			Set(rig, "_mapGabarite", gabarite.transform);

			GameObject provinces = Pivot("[Provinces]", map, Vector3.zero, Vector3.zero);
			GameObject province = Pivot("Province0", provinces, Vector3.zero, Vector3.zero);
			province.AddComponent<BoxCollider>();
			Pivot("Blocked", province, Vector3.zero, Vector3.zero).AddComponent<MeshRenderer>();
			// This label is also the object the zoom switcher shows at the global map level below.
			GameObject label = Ui("Label", province);
			label.AddComponent<Text>();
			Set(province.AddComponent<ProvinceTrigger>(), "_provinceNum", 0);
			Set(province.GetComponent<ProvinceTrigger>(), "_povinceText", label);

			GameObject arenas = Pivot("[Arenas]", map, Vector3.zero, Vector3.zero);
			// One unlock effect prefab is shared by all the arena triggers.
			GameObject effect = EngineHost.MakePrefab(new GameObject("UnlockEffect"));
			// One arena is built per arena profile, with the profile count read again on each
			// pass; with no profiles, no arena is built. Arena i stands at (8i - 4, 0, 4i): arena
			// 0 at (-4, 0, 0), arena 1 at (4, 0, 4), arena 2 at (12, 0, 8).
			for (int i = 0; i < EntityProfilesDb.GetProfiles<ArenaProfileBase>().Length; i++)
			{
				GameObject arena = Pivot("Arena" + i, arenas, new Vector3(i * 8 - 4, 0, i * 4), Vector3.zero);
				arena.AddComponent<BoxCollider>();
				// The Model child gets the arena's own world position, so it sits on the arena
				// rather than offset from it.
				Pivot("Model", arena, arena.transform.position, Vector3.zero).AddComponent<MeshRenderer>();
				ArenaTrigger trigger = arena.AddComponent<ArenaTrigger>();
				Set(trigger, "lockMaterial", new Material { name = "Locked" });
				Set(trigger, "unlockMaterial", new Material { name = "Unlocked" });
				// These three notify ids match the ones the province page and its arena buttons
				// get in scene 1.
				Set(trigger, "levelRangeNotifyId", 2001);
				Set(trigger, "lockNotifyId", 2002);
				Set(trigger, "unlockNotifId", 2000);
				Set(trigger, "unlockEffect", effect);
				Set(trigger, "unlockEffectContainer", arena.transform);
			}

			GameObject names = Pivot("[ArenaNames]", map, Vector3.zero, Vector3.zero);
			GameObject namePrefab = Ui("ArenaName", null);
			// The Name child is built by hand before Wire, which then adds children only for the
			// controller's fields still left null.
			Ui("Name", namePrefab).AddComponent<Text>();
			ArenaInfoController nameController = namePrefab.AddComponent<ArenaInfoController>();
			Set(nameController, "questMarkerPrefab", QuestMarkerPrefab());
			Wire(nameController);
			ArenasNamesShower shower = names.AddComponent<ArenasNamesShower>();
			// The shower gets the controller found on the object MakePrefab returns, not the one
			// on the template.
			Set(shower, "_prefubText", EngineHost.MakePrefab(namePrefab).GetComponent<ArenaInfoController>());
			Set(shower, "_parent", names.transform);

			// At global map zoom the switcher shows the province label; at province zoom it shows
			// the empty ProvinceDetails object.
			Set(map.AddComponent<ObjectSwitcherByZoomLevel>(), "_data", new[]
			{
				new ObjectSwitcherByZoomLevel.ObsForLevel { level = MainMenuCameraController.ZoomLevels.GobalMap, objects = new[] { label } },
				new ObjectSwitcherByZoomLevel.ObsForLevel { level = MainMenuCameraController.ZoomLevels.Province, objects = new[] { Pivot("ProvinceDetails", map, Vector3.zero, Vector3.zero) } }
			});

			Characters.FillComponentsAsset();
			DressCharacters();
			GameObject hero = new GameObject("HeroPreview");
			// Standing at z = -2 and turned 180 degrees about y, the hero faces down -z, toward
			// the profile and stats pivots at z = -6. Its transform is set before it becomes the
			// spawner's prefab.
			hero.transform.position = new Vector3(0, 0, -2);
			hero.transform.rotation = Quaternion.Euler(0, 180, 0);
			hero.AddComponent<PlayerVisualizator>();
			Set(new GameObject("[AvatarSpawner]").AddComponent<AwatarSpawner>(), "_prefub", EngineHost.MakePrefab(hero).transform);

			Cheats();
			// a tester's build shows it: GAME_DEBUG_PANEL=1 (README)
			DebugPanel(System.Environment.GetEnvironmentVariable("GAME_DEBUG_PANEL") == "1");
		}

		// The debug manager and the cheat objects it lists, each property and method of the cheats as editable data.
		static void Cheats()
		{
			new GameObject("[ManagableObjects]").AddComponent<ManagableObjectsManager>();
			GameObject cheats = new GameObject("[Cheats]");
			// The object stays inactive while its components and entries are added, and is
			// switched on only once ManagableDatas is complete.
			cheats.SetActive(false);
			ManagableObject managable = cheats.AddComponent<ManagableObject>();
			foreach (Component c in new Component[] { cheats.AddComponent<MOAddCurrency>(), cheats.AddComponent<MOAddXp>(), cheats.AddComponent<MOAddAllItems>(), cheats.AddComponent<MOFighting>(), cheats.AddComponent<MOCompleteQuests>() })
			{
				// DeclaredOnly keeps to the members each cheat class declares itself. This leaves
				// out inherited ones such as enabled or name from MonoBehaviour and its bases.
				foreach (PropertyInfo p in c.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
				{
					managable.ManagableDatas.Add(new ManagableData { TargetComponent = c, DataMode = ManagableData.ManagableDataMode.Property, FieldToUpdate = p.Name });
				}
				foreach (MethodInfo m in c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
				{
					// Property getters and setters are special-name methods. Skipping them keeps
					// each property listed once, as a property, and not again as its accessor
					// methods.
					if (!m.IsSpecialName)
					{
						managable.ManagableDatas.Add(new ManagableData { TargetComponent = c, DataMode = ManagableData.ManagableDataMode.Method, MethodName = m.Name });
					}
				}
			}
			cheats.SetActive(true);
		}

		// The debug panel over the managed objects and the test money, hidden on a device unless showOnDevice.
		public static ManagableDataUI DebugPanel(bool showOnDevice)
		{
			// The canvas is built inactive and switched on only when the panel, its row templates
			// and the money buttons are all in place.
			GameObject canvas = Ui("[DebugCanvas]", null);
			canvas.SetActive(false);
			// Wire gives the panel children named after its fields. The Find calls below look
			// those children up by name, so they must come after it.
			ManagableDataUI panel = Wire(canvas.AddComponent<ManagableDataUI>());
			Set(panel, "showOnDevice", showOnDevice);
			// The open button is the only part of the panel left visible; its click opens the main
			// panel.
			panel.transform.Find("_openButton").GetComponent<Button>().onClick.AddListener(panel.OpenMainPanel);
			panel.transform.Find("_mainPanel").gameObject.SetActive(false);
			panel.transform.Find("_managableObjectWindow").gameObject.SetActive(false);
			// Each row template is wired, made a prefab, and read back as the component on the
			// object MakePrefab returns.
			Set(panel, "_objectPrefab", EngineHost.MakePrefab(Wire(Ui("ObjectRow", null).AddComponent<ManagableObjectUIItem>()).gameObject).GetComponent<ManagableObjectUIItem>());
			Set(panel, "_dataPrefab", EngineHost.MakePrefab(Wire(Ui("DataRow", null).AddComponent<ManagableDataUIItem>()).gameObject).GetComponent<ManagableDataUIItem>());
			// The game's test-money buttons, shown only with the panel.
			GameObject money = Ui("Money", canvas);
			Button admin = Ui("AdminMoney", money).AddComponent<Button>();
			// The click runs AddMoney of an AdminMoneyButton that is added to the same button
			// object.
			admin.onClick.AddPersistentListener((UnityEngine.Events.UnityAction)admin.gameObject.AddComponent<RALTEVIK.UI.Bank.AdminMoneyButton>().AddMoney);
			// One button per currency, named from the enum value: "Add100Soft", "Add100Hard" and
			// "Add100Iron".
			foreach (PeldaTia.Currency currency in new[] { PeldaTia.Currency.Soft, PeldaTia.Currency.Hard, PeldaTia.Currency.Iron })
			{
				Set(Ui("Add100" + currency, money).AddComponent<AddCurrencyButton>(), "currency", currency);
			}
			canvas.SetActive(true);
			return panel;
		}

		// Scene 1: the flat province list, the paged province maps with the zoom buttons, the arena info with its altar.
		static partial void MenuScreens(GameObject root, UIController controller)
		{
			GameObject mapScreen = AddScreen<UIScreen>(root, ScreenTypes.map).gameObject;
			MenuButton(root, controller, ScreenTypes.map);
			GameObject provinceButton = Ui("ProvinceButton", null);
			provinceButton.AddComponent<Button>();
			Ui("Label", provinceButton).AddComponent<Text>();
			// ProvinceBtn is added to the object MakePrefab returns, so the map's button prefab is
			// a Button with a Label Text plus that component.
			Set(mapScreen.AddComponent<WorldMap>(), "_provinceBtnPrefub", EngineHost.MakePrefab(provinceButton).AddComponent<ProvinceBtn>());

			GameObject provinceScreen = AddScreen<UIScreen>(root, ScreenTypes.province).gameObject;
			Wire(Ui("Zoom", provinceScreen).AddComponent<ZoomMapUIElement>());
			GameObject maps = Ui("ProvinceMaps", provinceScreen);
			ProvinceMapsController mapsController = maps.AddComponent<ProvinceMapsController>();
			GameObject dot = Ui("Dot", null);
			// dotPrefab is set before Wire, which fills only null UI fields. So the dot stays this
			// prefab Image instead of a new child named dotPrefab.
			Set(mapsController, "dotPrefab", EngineHost.MakePrefab(dot).AddComponent<Image>());
			Wire(mapsController);
			// A single province page, Province0, matching the single province on the world map.
			ProvinceMap page = Ui("Province0", maps).AddComponent<ProvinceMap>();
			Set(page, "unlockNotifId", 2000);
			Set(page, "_lockedSprite", new Sprite { name = "Locked" });
			MapPathDrawer path = Ui("Path", page.gameObject).AddComponent<MapPathDrawer>();
			Set(path, "lockedConnector", Ui("Locked", path.gameObject).AddComponent<UILineConnector>());
			Set(path, "unlockedConnector", Ui("Unlocked", path.gameObject).AddComponent<UILineConnector>());
			Set(page, "pathDrawer", path);
			Ui("Particles", page.gameObject).AddComponent<ParticleSystem>();
			// Both lookups find the Particles child made just above, so the controller drives the
			// ParticleSystem on its own object.
			Set(page.transform.Find("Particles").gameObject.AddComponent<UiParticleController>(), "particleSystem", page.transform.Find("Particles").GetComponent<ParticleSystem>());
			// a button for each of the province's six cities (Resources/Databases/Profiles/World/100_Province1.json)
			for (int i = 0; i < 6; i++)
			{
				// The buttons are named "Arena0" to "Arena5". Each gets its own quest marker
				// prefab and the same notify ids as the world map's arena triggers.
				GameObject button = Ui("Arena" + i, page.gameObject);
				button.AddComponent<Image>();
				Ui("Art", button).AddComponent<Image>();
				ArenaButton arenaButton = button.AddComponent<ArenaButton>();
				Set(arenaButton, "questMarkerPrefab", QuestMarkerPrefab());
				Set(arenaButton, "levelRangeNotifyId", 2001);
				Set(arenaButton, "lockNotifyId", 2002);
				Wire(arenaButton);
			}

			GameObject arenaScreen = AddScreen<UIScreen>(root, ScreenTypes.arena).gameObject;
			ArenaInfoPanel info = Ui("ArenaInfo", arenaScreen).AddComponent<ArenaInfoPanel>();
			Set(info, "arenaNameSkin", Ui("arenaName", info.gameObject).AddComponent<UISkinText>());
			Set(info.transform.Find("arenaName").GetComponent<UISkinText>(), "data", Resources.Load<UIDataText>("UI/White_Title_36@UIText"));
			// arenaName is set before Wire(info). Otherwise Wire, which names new children after
			// null fields, would add a second "arenaName" child beside this one.
			Set(info, "arenaName", info.transform.Find("arenaName").GetComponent<Text>());
			Set(info, "rewardElementPrefab", RewardElementPrefab());
			Set(info, "scullImages", new System.Collections.Generic.List<Image> { Ui("Skull1", info.gameObject).AddComponent<Image>(), Ui("Skull2", info.gameObject).AddComponent<Image>(), Ui("Skull3", info.gameObject).AddComponent<Image>() });
			Set(arenaScreen.AddComponent<ArenaInfo>(), "arenaInfoPanel", Wire(info));
			// The altar is wired first and then given its totem id, a plain number that Wire does
			// not fill.
			Set(Wire(Ui("Altar", arenaScreen).AddComponent<ArenaAltarElement>()), "totemId", 204);

			ProfileScreen(AddScreen<UIScreen>(root, ScreenTypes.profile).gameObject);
			StatScreens(AddScreen<UIScreen>(root, ScreenTypes.statUpgrades).gameObject, AddScreen<UIScreen>(root, ScreenTypes.statDetails).gameObject);
			Set(Ui("[RewardSlots]", root).AddComponent<ListInfoSlotsWidget>(), "prefabInfoSlotWidget", InfoSlotPrefab());
			// The widget's panel is its own object, found by name under root.
			Set(root.transform.Find("[RewardSlots]").GetComponent<ListInfoSlotsWidget>(), "panel", root.transform.Find("[RewardSlots]"));
		}

		// A scroll view of the given size over its content (sized as the layout would), scrolling on one axis.
		static ScrollRect ScrollView(GameObject go, Vector2 size, Vector2 contentSize, bool horizontal)
		{
			ScrollRect scroll = go.AddComponent<ScrollRect>();
			// The viewport is a child of the scroll object and the content a child of the
			// viewport; each gets its size directly.
			scroll.viewport = Ui("Viewport", go).GetComponent<RectTransform>();
			scroll.viewport.sizeDelta = size;
			scroll.content = Ui("Content", scroll.viewport.gameObject).GetComponent<RectTransform>();
			scroll.content.sizeDelta = contentSize;
			// Exactly one axis scrolls: true gives a sideways-only view, false an up-and-down-only
			// one.
			scroll.horizontal = horizontal;
			scroll.vertical = !horizontal;
			return scroll;
		}

		// A component on a child of its own holding the Text it fills.
		static T Label<T>(string name, GameObject parent) where T : Component
		{
			GameObject go = Ui(name, parent);
			// The Text goes on first, so the component joins an object that already holds it.
			go.AddComponent<Text>();
			return go.AddComponent<T>();
		}

		// An inactive template child the list clones, as the screen's layout holds it.
		static T Template<T>(string name, GameObject parent) where T : Component
		{
			GameObject go = Ui(name, parent);
			// The child is deactivated before the component is added, so the template never runs
			// as a live element. Wire then gives it its field children.
			go.SetActive(false);
			return Wire(go.AddComponent<T>());
		}

		static ItemDescriptionPanel Description(string name, GameObject parent)
		{
			ItemDescriptionPanel panel = Ui(name, parent).AddComponent<ItemDescriptionPanel>();
			// The description's stat and modifier rows are inactive templates kept inside the
			// panel itself.
			Set(panel, "itemStatElement", Template<ItemStatElement>("StatRow", panel.gameObject));
			Set(panel, "itemStatModifierElement", Template<ItemStatModifierElement>("ModifierRow", panel.gameObject));
			return Wire(panel);
		}

		// The hero's level, name, experience bar and stats, the drag rotator, the totems, and the inventory with its slots, list, cards and upgrade.
		static void ProfileScreen(GameObject profile)
		{
			Label<ProfileAvatarLevel>("Level", profile);
			Label<ProfileAvatarName>("Name", profile);
			Label<GetLevelPlayer>("LevelLabel", profile);
			Label<GetPlayerName>("PlayerName", profile);
			Wire(Ui("XpBar", profile).AddComponent<GetLevelProgress>());
			// Each of the five stats gets a label such as "StrengthStat" and an image such as
			// "StrengthIcon", both told their stat.
			foreach (PeldaTia.StatTypes stat in new[] { PeldaTia.StatTypes.Strength, PeldaTia.StatTypes.Dexterity, PeldaTia.StatTypes.Vitality, PeldaTia.StatTypes.Damage, PeldaTia.StatTypes.Health })
			{
				Set(Label<GetStats>(stat + "Stat", profile), "statType", stat);
				GameObject icon = Ui(stat + "Icon", profile);
				icon.AddComponent<Image>();
				Set(icon.AddComponent<GetStatIcon>(), "statType", stat);
			}
			Ui("Rotator", profile).AddComponent<Image>().gameObject.AddComponent<PlayerUIRotator>();
			// The totems in a row a card and a half wide, with its left and right buttons; a row that fits stands centred.
			ScrollRect totems = ScrollView(Ui("Totems", profile), new Vector2(450, 300), new Vector2(EntityProfilesDb.GetProfiles<PeldaTia.Framework.Data.Profiles.Items.TotemProfile>().Length * 300, 300), true);
			totems.gameObject.AddComponent<raltevik.ui.ScrollViewPivotController>();
			// The buttons' sides as the component numbers them: 1 right, 2 left.
			foreach (int side in new[] { 2, 1 })
			{
				ScrollButton button = Ui(side == 1 ? "Right" : "Left", totems.gameObject).AddComponent<ScrollButton>();
				button.gameObject.AddComponent<Button>();
				Set(button, "type", side);
				Set(button, "currentScroll", totems);
			}
			// The TotemList sits on the scroll content, so its elements fill the scrolling row.
			// HeroPanel below is handed this same list.
			Set(totems.content.gameObject.AddComponent<RALTEVIK.UI.Bank.TotemList>(), "elementPrefab", EngineHost.MakePrefab(Wire(Ui("Totem", null).AddComponent<RALTEVIK.UI.Bank.TotemElement>()).gameObject).GetComponent<RALTEVIK.UI.Bank.TotemElement>());
			Set(Wire(Ui("Hero", profile).AddComponent<RALTEVIK.UI.Profile.HeroPanel>()), "totemList", totems.content.GetComponent<RALTEVIK.UI.Bank.TotemList>());
			Ui("TotemModifiers", profile).AddComponent<TotemsmenuController>();

			GameObject inventory = Ui("Inventory", profile);
			foreach (PeldaTia.EquipmentSlots slot in new[] { PeldaTia.EquipmentSlots.MainArm, PeldaTia.EquipmentSlots.Shield, PeldaTia.EquipmentSlots.Body })
			{
				// Three slots, "MainArmSlot", "ShieldSlot" and "BodySlot". Each accepts a single
				// slot type and carries its own wired new-equipment marker.
				ProfileSlotBtn button = Wire(Ui(slot + "Slot", inventory).AddComponent<ProfileSlotBtn>());
				Set(button, "_slotTypes", new[] { slot });
				Wire(button.gameObject.AddComponent<NewEquipmentSlotMarker>());
			}
			ProfileItemInfoList list = Ui("ItemList", inventory).AddComponent<ProfileItemInfoList>();
			// The items in a column taller than its view, its up and down buttons the arrows that show while it overflows.
			ScrollRect scroll = ScrollView(Ui("_scroll", list.gameObject), new Vector2(300, 400), new Vector2(300, 1200), false);
			scroll.gameObject.AddComponent<ScrollSnaping>();
			// _elementPrefub and _scroll are set before Wire(list). Wire then keeps the _scroll
			// child made above as the list's scroll instead of adding another.
			Set(list, "_elementPrefub", Template<ProfileItemElement>("Item", scroll.gameObject));
			Set(list, "_scroll", scroll);
			Wire(list);
			ScrollArrowsHelper arrows = scroll.gameObject.AddComponent<ScrollArrowsHelper>();
			// upButton and downButton are children that Wire(list) made from the list's fields, so
			// these lookups need Wire to have run first.
			Set(arrows, "upArrow", list.transform.Find("upButton").GetComponent<Image>());
			Set(arrows, "downArrow", list.transform.Find("downButton").GetComponent<Image>());
			Set(arrows, "normalColor", Color.white);
			Set(arrows, "dragColor", Color.yellow);

			ProfileItemInfoPanel panel = inventory.AddComponent<ProfileItemInfoPanel>();
			Set(panel, "_itemList", list);
			Set(panel, "selectedItemDescription", Description("SelectedCard", inventory));
			Set(panel, "itemDescriptionPanel", Description("HoldCard", inventory));
			Set(panel, "equippedDescriptionPanel", Description("EquippedCard", inventory));
			Set(panel, "_hidedElements", new GameObject[0]);
			Set(panel, "breakClip", new AudioClip { name = "Break" });
			UpgradeItemPanel upgrade = Ui("Upgrade", inventory).AddComponent<UpgradeItemPanel>();
			upgrade.gameObject.AddComponent<CanvasGroup>();
			// The stat slot template holds an Icon image and Name, CurrentValue and NextValue
			// texts.
			GameObject statSlot = Ui("StatSlot", null);
			Ui("Icon", statSlot).AddComponent<Image>();
			foreach (string text in new[] { "Name", "CurrentValue", "NextValue" })
			{
				Ui(text, statSlot).AddComponent<Text>();
			}
			Set(upgrade, "statSlotPrefab", EngineHost.MakePrefab(statSlot));
			Set(upgrade, "itemDescriptionPanel", Description("Card", upgrade.gameObject));
			Set(upgrade, "upgradeClip", new AudioClip { name = "Upgrade" });
			// The upgrade panel is wired and then deactivated, so it starts hidden.
			Wire(upgrade).gameObject.SetActive(false);
			Set(panel, "upgradeItemPanel", upgrade);
			Wire(panel);
			// Get reads back the hold and equipped cards set above and hides them, while the
			// selected card stays shown.
			foreach (ItemDescriptionPanel card in new[] { (ItemDescriptionPanel)Get(panel, "itemDescriptionPanel"), (ItemDescriptionPanel)Get(panel, "equippedDescriptionPanel") })
			{
				card.gameObject.SetActive(false);
			}
		}

		// The stat training (a +/- slot and a "+N" badge per attribute) and the stat details with its fast finish.
		static void StatScreens(GameObject upgrades, GameObject details)
		{
			GameObject training = Ui("Training", upgrades);
			foreach (PeldaTia.StatTypes stat in new[] { PeldaTia.StatTypes.Strength, PeldaTia.StatTypes.Dexterity, PeldaTia.StatTypes.Vitality })
			{
				// Each of the three attributes gets a slot and a badge. The badge holds its
				// CanvasGroup before GetStatsLastUpgrades is added and wired.
				Set(Wire(Ui(stat + "Slot", training).AddComponent<StatUpgradeUISlot>()), "statType", stat);
				GameObject badge = Ui(stat + "Badge", training);
				badge.AddComponent<CanvasGroup>();
				Set(Wire(badge.AddComponent<GetStatsLastUpgrades>()), "statType", stat);
			}
			// The fast finish's price sits in a holder of its own, which the training tutorial hides while the finish is free.
			StatUpgradePanel panel = training.AddComponent<StatUpgradePanel>();
			GameObject cost = Ui("Cost", training);
			Set(panel, "fastUpgradesImage", Ui("Currency", cost).AddComponent<Image>());
			Set(panel, "fastUpgradeCostText", Ui("Price", cost).AddComponent<Text>());
			// Both cost fields are set before Wire, so Wire leaves them in the Cost holder rather
			// than making new children straight under Training.
			Wire(panel);

			StatInfoPanel info = Ui("StatInfo", details).AddComponent<StatInfoPanel>();
			Set(info, "statInfoElementPrefab", EngineHost.MakePrefab(Wire(Ui("StatRow", null).AddComponent<StatInfoElement>()).gameObject).GetComponent<StatInfoElement>());
			// The details show three categories, in this order.
			Set(info, "category", new System.Collections.Generic.List<PeldaTia.StatsCategories> { PeldaTia.StatsCategories.Attributes, PeldaTia.StatsCategories.Dependants, PeldaTia.StatsCategories.Consumables });
			Wire(info);
		}
	}
}
