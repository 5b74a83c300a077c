// The shop's part of scene 1: the bank screen (offers, starter packs, chests, totems, currency counters) and the
// not-enough-currency, starter-pack and in-app reward panels of the UI root.
using PeldaTia;
using PeldaTia.Features.UI;
using RALTEVIK.UI;
using RALTEVIK.UI.Bank;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using ScreenTypes = PeldaTia.Features.UI.UIController.ScreenTypes;

namespace Host
{
	public static partial class Scenes
	{
		// The bank's chest tiles: a chest opened for currency only, and one also opened for wins or a video.
		public const int ShopChestId = 203;
		/// <summary>
		/// Each chest id is passed to Chest as the tile's chestId; the win chest's tile also gets
		/// the wins, video and timer parts.
		/// </summary>
		public const int ShopWinChestId = 2520;

		/// <summary>
		/// Builds the bank screen with its counters, offer lists, chests, totems and tabs, then
		/// three panels under the root that are registered on the controller by field name.
		/// </summary>
		static partial void ShopScreens(GameObject root, UIController controller)
		{
			GameObject bank = AddScreen<UIScreen>(root, ScreenTypes.bankScreen).gameObject;
			// MenuButton does nothing when the top bar's MainMenuPanel is missing, so these two
			// buttons need the top bar built first.
			MenuButton(root, controller, ScreenTypes.bankScreen);
			// The quest list (its screen is the quests' part) opens from the same menu.
			MenuButton(root, controller, ScreenTypes.libraryScreen);
			BankScreen bankScreen = bank.AddComponent<BankScreen>();
			foreach (Currency currency in new[] { Currency.Soft, Currency.Hard, Currency.Iron })
			{
				// The counter names follow the enum, e.g. "SoftCounter", "HardCounter" and
				// "IronCounter"; each shows one currency via its GetCurrentCurrency.
				GameObject counter = Ui(currency + "Counter", bank);
				counter.AddComponent<Text>();
				Set(counter.AddComponent<GetCurrentCurrency>(), "currency", currency);
			}

			IAPElement offer = OfferPrefab("Offer", false);
			GameObject offers = Ui("Offers", bank);
			// The plain currency offers use one prefab for both the normal and the gold element.
			OfferList(offers, OfferType.Currency, offer, offer);
			GameObject packs = Ui("StarterPacks", bank);
			// Starter packs use two separate prefabs with reward parts, "StarterPack" and
			// "StarterPackGold".
			OfferList(packs, OfferType.StarterPack, OfferPrefab("StarterPack", true), OfferPrefab("StarterPackGold", true));

			GameObject chests = Ui("Chests", bank);
			GameObject chestRewards = Ui("ChestRewards", bank);
			chestRewards.SetActive(false);
			Set(chestRewards.AddComponent<LoadChestRewards>(), "_prefubRewardElement", RewardElementPrefab());
			Button closeRewards = Ui("Close", bank).AddComponent<Button>();
			// The Close button is created under the bank and then reparented into the hidden
			// rewards panel; false keeps its local layout instead of its world position.
			closeRewards.transform.SetParent(chestRewards.transform, false);
			closeRewards.onClick.AddPersistentListener((UnityAction)bankScreen.OpenCloseChestRewardPanel);
			Set(bankScreen, "chestRewardPanel", chestRewards);
			Chest<ChestsElement>(chests, "Chest", ShopChestId);
			// Chest returns the tile typed as T, so the win chest's extra fields can be set on the
			// same component.
			AdsAndWinChestElement winChest = Chest<AdsAndWinChestElement>(chests, "WinChest", ShopWinChestId);
			GameObject tile = winChest.gameObject;
			Set(winChest, "openForWinsButton", Ui("OpenForWins", tile).AddComponent<Button>());
			Set(winChest, "openForAdsButton", Ui("OpenForAds", tile).AddComponent<Button>());
			Set(winChest, "timerPanel", Ui("Timer", tile));
			Set(winChest, "adsReadyPanel", Ui("AdsReady", tile));
			Set(winChest, "timerText", Ui("TimerText", tile).AddComponent<Text>());
			Set(winChest, "progressSlider", Ui("Progress", tile).AddComponent<Slider>());
			Set(winChest, "progressText", Ui("ProgressText", tile).AddComponent<Text>());

			GameObject totems = Ui("Totems", bank);
			GameObject totemRow = Ui("Totem", null);
			TotemElement totem = totemRow.AddComponent<TotemElement>();
			foreach (string field in new[] { "totemImage", "currencyImage", "statGainImage", "activatedPanel" })
			{
				Set(totem, field, Ui(field, totemRow).AddComponent<Image>());
			}
			// The row's buttons by the names the totem tutorial finds them under.
			foreach (string field in new[] { "buyButton", "activateButton", "showDescriptionButton" })
			{
				// Button objects get the field name with its first letter upper-cased, e.g.
				// "buyButton" becomes "BuyButton" and "showDescriptionButton" becomes
				// "ShowDescriptionButton".
				Set(totem, field, Ui(char.ToUpper(field[0]) + field.Substring(1), totemRow).AddComponent<Button>());
			}
			foreach (string field in new[] { "activationsAmountText", "costText", "countText", "statGainText", "nameText", "description" })
			{
				Set(totem, field, Ui(field, totemRow).AddComponent<Text>());
			}
			Set(totem, "descriptionPanel", Ui("DescriptionPanel", totemRow).transform);
			Set(totem, "buyClip", new AudioClip { name = "TotemBuy" });
			Set(totem, "activateClip", new AudioClip { name = "TotemActivate" });
			Set(totems.AddComponent<TotemList>(), "elementPrefab", EngineHost.MakePrefab(totemRow).GetComponent<TotemElement>());

			// The bank's tabs: offers shown first.
			chests.SetActive(false);
			totems.SetActive(false);
			packs.SetActive(false);
			// The panels and tabs are appended in the same order (offers, packs, chests, totems),
			// so each panel's index in "panels" matches its tab's index in "buttons". Each lambda
			// captures its own foreach variable, so every tab opens its own panel.
			foreach (GameObject panel in new[] { offers, packs, chests, totems })
			{
				Button tab = Ui(panel.name + "Tab", bank).AddComponent<Button>();
				tab.gameObject.AddComponent<Image>();
				tab.onClick.AddPersistentListener((UnityAction)(() => bankScreen.OpenPanel(panel)));
				((System.Collections.Generic.List<GameObject>)Get(bankScreen, "panels")).Add(panel);
				((System.Collections.Generic.List<Button>)Get(bankScreen, "buttons")).Add(tab);
			}
			Set(bankScreen, "selectedPanel", offers);

			// The panels over every screen.
			GameObject notEnough = Ui("NotEnoughCurrencyPanel", root);
			notEnough.SetActive(false);
			NotEnoughCurrencyPanel notEnoughPanel = notEnough.AddComponent<NotEnoughCurrencyPanel>();
			// Fit and Expensive are two named copies of the offer prefab placed in the panel;
			// their buy buttons are then assigned to the panel.
			IAPElement fit = Offer(offer, notEnough, "Fit");
			IAPElement expensive = Offer(offer, notEnough, "Expensive");
			Set(notEnoughPanel, "fitIapSlot", fit);
			Set(notEnoughPanel, "expensiveIapSlot", expensive);
			Set(notEnoughPanel, "buyFitIapButton", fit.BuyButton);
			Set(notEnoughPanel, "buyExpensiveIapSlot", expensive.BuyButton);
			Set(notEnoughPanel, "cancelButton", Ui("Cancel", notEnough).AddComponent<Button>());
			// The panel is handed to the UIController through its notEnoughCurrencyPanel field, as
			// are the starter-pack and in-app panels below.
			Set(controller, "notEnoughCurrencyPanel", notEnoughPanel);

			GameObject special = Ui("StarterPackPanel", root);
			StarterPackLoad starterPackLoad = special.AddComponent<StarterPackLoad>();
			// A new StarterPack prefab is built here, separate from the one in the bank's list,
			// and both tiers are copies of it.
			IAPElement pack = OfferPrefab("StarterPack", true);
			Set(starterPackLoad, "StarterPackTier1", Offer(pack, special, "Tier1"));
			Set(starterPackLoad, "StarterPackTier2", Offer(pack, special, "Tier2"));
			Button closeSpecial = Ui("Close", special).AddComponent<Button>();
			closeSpecial.onClick.AddPersistentListener((UnityAction)starterPackLoad.ClosePanel);
			Set(controller, "starterPackLoad", starterPackLoad);

			GameObject inAppRewards = Ui("InAppsRewardPanel", root);
			InAppsRewardPanel rewardPanel = inAppRewards.AddComponent<InAppsRewardPanel>();
			// The in-app reward panel's element is an InfoSlotWidget prefab, not a RewardElement.
			Set(rewardPanel, "prefubRewardElement", InfoSlotPrefab());
			Set(rewardPanel, "container", Ui("Container", inAppRewards));
			Button closeInApp = Ui("Close", inAppRewards).AddComponent<Button>();
			closeInApp.onClick.AddPersistentListener((UnityAction)rewardPanel.ClosePanel);
			Set(controller, "inAppsRewardPanel", rewardPanel);
		}

		// A button of the main menu panel (the top bar's) that opens a screen; named after the screen.
		public static void MenuButton(GameObject root, UIController controller, ScreenTypes type)
		{
			Transform menu = root.transform.Find("[TopBar]/MainMenuPanel");
			if (menu != null)
			{
				// The button is named after the screen type, and the lambda captures type, so each
				// button switches to its own screen.
				Ui(type.ToString(), menu.gameObject).AddComponent<Button>().onClick.AddPersistentListener((UnityAction)(() => controller.SwitchScreen(type)));
			}
		}

		/// <summary>
		/// Reads a field by name, walking from the object's own type up through its base types.
		/// DeclaredOnly checks each type's own fields, so private fields declared on a base class
		/// are found too; the first match from the most derived type wins. Static fields are not
		/// searched, and if no type in the chain declares the name, a MissingFieldException naming
		/// the type and the field is thrown.
		/// </summary>
		static object Get(object target, string field)
		{
			for (System.Type t = target.GetType(); t != null; t = t.BaseType)
			{
				var f = t.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly);
				if (f != null)
				{
					return f.GetValue(target);
				}
			}
			throw new System.MissingFieldException(target.GetType().Name, field);
		}

		// A shop list of one offer type: its container and the entry prefabs.
		static void OfferList(GameObject panel, OfferType type, IAPElement element, IAPElement gold)
		{
			GameObject container = Ui("Container", panel);
			InAppsList list = panel.AddComponent<InAppsList>();
			// The list receives the Container child as its parent for the entries it creates.
			Set(list, "container", container.GetComponent<RectTransform>());
			Set(list, "element", element);
			Set(list, "elementGold", gold);
			Set(list, "offerType", type);
		}

		// An offer entry as the shop's prefab holds it: the whole entry is a button whose click starts the purchase.
		static IAPElement OfferPrefab(string name, bool withRewards)
		{
			GameObject go = Ui(name, null);
			go.AddComponent<Image>();
			// The whole entry is a Button wired to PurchaseButton_OnClick, while a separate "Buy"
			// child button is stored in the buyButton field.
			Button button = go.AddComponent<Button>();
			IAPElement element = go.AddComponent<IAPElement>();
			button.onClick.AddPersistentListener((UnityAction)element.PurchaseButton_OnClick);
			Set(element, "icon", Ui("Icon", go).AddComponent<Image>());
			Set(element, "name", Ui("Name", go).AddComponent<Text>());
			Set(element, "decription", Ui("Description", go).AddComponent<Text>());
			Set(element, "amount", Ui("Amount", go).AddComponent<Text>());
			Set(element, "costText", Ui("Cost", go).AddComponent<Text>());
			Set(element, "currencyIcon", Ui("CurrencyIcon", go).AddComponent<Image>());
			Set(element, "buyButton", Ui("Buy", go).AddComponent<Button>());
			// Only entries with rewards get the gold text, a reward tile prefab and a container
			// for the reward tiles.
			if (withRewards)
			{
				Set(element, "goldAmount", Ui("Gold", go).AddComponent<Text>());
				Set(element, "rewardElementUI", RewardElementPrefab());
				Set(element, "containerRewardElement", Ui("Rewards", go));
			}
			return EngineHost.MakePrefab(go).GetComponent<IAPElement>();
		}

		// A copy of an offer prefab placed in a panel.
		static IAPElement Offer(IAPElement prefab, GameObject parent, string name)
		{
			// Instantiate clones the prefab under the parent's transform. Renaming the clone lets
			// copies of the same prefab, such as "Fit" and "Expensive", be told apart.
			IAPElement element = Object.Instantiate(prefab, parent.transform);
			element.name = name;
			return element;
		}

		/// <summary>
		/// The constraint lets AdsAndWinChestElement go through the same setup, because every field
		/// set here is on ChestsElement or on a type derived from it.
		/// </summary>
		static T Chest<T>(GameObject parent, string name, int chestId) where T : ChestsElement
		{
			GameObject tile = Ui(name, parent);
			T chest = tile.AddComponent<T>();
			Set(chest, "chestId", chestId);
			// Each chest tile gets an open sound clip named "ChestOpen".
			Set(chest, "openClip", new AudioClip { name = "ChestOpen" });
			Set(chest, "chestImage", Ui("Image", tile).AddComponent<Image>());
			Set(chest, "forceOpenButton", Ui("ForceOpen", tile).AddComponent<Button>());
			Set(chest, "forceOpenImage", Ui("ForceOpenCurrency", tile).AddComponent<Image>());
			Set(chest, "forceOpenText", Ui("ForceOpenPrice", tile).AddComponent<Text>());
			Set(chest, "nameText", Ui("Name", tile).AddComponent<Text>());
			Set(chest, "descriptionText", Ui("Description", tile).AddComponent<Text>());
			Set(chest, "descriptionPanel", Ui("DescriptionPanel", tile));
			return chest;
		}

		// A reward tile: icon, amount and name.
		public static RewardElement RewardElementPrefab()
		{
			GameObject go = Ui("RewardElement", null);
			RewardElement element = go.AddComponent<RewardElement>();
			Set(element, "_icon", Ui("Icon", go).AddComponent<Image>());
			Set(element, "countText", Ui("Count", go).AddComponent<Text>());
			Set(element, "nameReward", Ui("Name", go).AddComponent<Text>());
			Set(element, "rarityImage", Ui("Rarity", go).AddComponent<Image>());
			// The reward tile's slider is built as the "Fusion" child and stored in the
			// progressSlider field.
			Set(element, "progressSlider", Ui("Fusion", go).AddComponent<Slider>());
			Set(element, "itemLevelText", Ui("Level", go).AddComponent<Text>());
			return EngineHost.MakePrefab(go).GetComponent<RewardElement>();
		}

		// An info slot laid out as the widget finds its parts: sticker, content with its seven layers, footer with five buttons.
		public static InfoSlotWidget InfoSlotPrefab()
		{
			GameObject go = Ui("InfoSlot", null);
			Ui("Sticker", go).AddComponent<CanvasGroup>();
			GameObject content = Ui("Content", go);
			content.AddComponent<CanvasGroup>();
			GameObject footer = Ui("Footer", go);
			footer.AddComponent<CanvasGroup>();
			foreach (string layer in new[] { "General", "Currency", "Item", "Chests", "Totems", "Marathon", "InApp" })
			{
				Ui(layer, content).AddComponent<CanvasGroup>();
			}
			Transform layers = content.transform;
			// The indices follow the loop's creation order. Child 0 is General (button, icon,
			// rarity), 1 is Currency (amount), 2 is Item (exp slider, level), and 4 is Totems (a
			// counter). Chests (3), Marathon and InApp get no parts.
			layers.GetChild(0).gameObject.AddComponent<Button>();
			Ui("Icon", layers.GetChild(0).gameObject).AddComponent<Image>();
			Ui("Rarity", layers.GetChild(0).gameObject).AddComponent<Image>();
			Ui("Amount", layers.GetChild(1).gameObject).AddComponent<Text>();
			Ui("Exp", layers.GetChild(2).gameObject).AddComponent<Slider>();
			Ui("Level", layers.GetChild(2).gameObject).AddComponent<Text>();
			Ui("Count", Ui("Counter", layers.GetChild(4).gameObject)).AddComponent<Text>();
			foreach (string button in new[] { "ChestOpen", "ChestForceOpen", "TotemBuy", "TotemUse", "InAppBuy" })
			{
				Ui(button, footer).AddComponent<Button>();
			}
			// The widget is added last, after the sticker, content layers and footer buttons
			// exist, and is then read back from the prefab.
			go.AddComponent<InfoSlotWidget>();
			return EngineHost.MakePrefab(go).GetComponent<InfoSlotWidget>();
		}
	}
}
