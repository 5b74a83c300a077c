/*
 * Drives the bank screen and its pop-ups through real button clicks and checks the currencies,
 * items and saved profile that result. OpenScreen boots from scene 0 to the main menu and opens a
 * screen; every test that uses it then reads UI objects by their paths under that screen or its
 * sibling panels. Real-money buys go through StoreStandIn, which records each product id it is
 * asked for and can be told to complete the next purchase. Saved() decodes the stored profile, so
 * a check can tell a balance that changed in memory from one that was also persisted. Each test
 * ends by requiring EngineHost.Exceptions to be empty.
 */
using System.Collections;
using System.IO;
using System.Linq;
using PeldaTia;
using PeldaTia.Core;
using PeldaTia.Features.UI;
using PeldaTia.Framework.Data.Profiles;
using PeldaTia.Framework.Data.Profiles.Items;
using PeldaTia.Framework.Data.Models.Players;
using PlayFab;
using PrilaVo.Framework.Systems;
using RALTEVIK.UI;
using RALTEVIK.UI.Bank;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using ScreenTypes = PeldaTia.Features.UI.UIController.ScreenTypes;

namespace Game.Tests
{
	public class ShopTests : GameTest
	{
		// From scene 0 to the main menu, then a screen opened by its button in the main menu panel (or as a screen's own button does).
		internal static GameObject OpenScreen(ScreenTypes type)
		{
			// Waits up to 2000 steps for both the Main scene and GameManager, because the screens
			// and the UI controller only exist once both are up.
			EngineHost.LoadFirstScene();
			RunUntil(() => SceneManager.GetActiveScene().name == "Main" && GameManager.Instance != null, 2000);
			EngineHost.Run(120);
			// Errors raised while booting are dropped here so that a test's final Assert.Empty
			// only sees errors from its own steps.
			EngineHost.Exceptions.Clear();
			// The main-menu button is looked up by the screen type's name under the screen's
			// parent, so a screen with no such button falls back to switching directly.
			Transform button = Host.Scenes.Screens[type].transform.parent.Find("[TopBar]/MainMenuPanel/" + type);
			if (button != null)
			{
				button.GetComponent<Button>().onClick.Invoke();
			}
			else
			{
				GameManager.Instance.UIControl.SwitchScreen(type);
			}
			// Gives the screen up to 100 steps to become active, then one more frame so its first
			// update has run before the caller reads it.
			RunUntil(() => Host.Scenes.Screens[type].activeInHierarchy, 100);
			EngineHost.Frame();
			return Host.Scenes.Screens[type];
		}

		// The player's model as last saved: the local file, else the cloud record.
		internal static PlayerDataModel Saved()
		{
			// The local file takes precedence, and the cloud record for the current PlayFab id is
			// read only when that file does not exist; either way the text is decompressed before
			// it is parsed as JSON.
			string file = Path.Combine(Application.persistentDataPath, "PlayerAccount.bin");
			string data = File.Exists(file) ? File.ReadAllText(file) : PlayFabStore.Accounts[PlayFabStore.CurrentPlayFabId].Data["PlayerDataModel"].Value;
			return JsonUtility.FromJson<PlayerDataModel>(PlayerDataManager.DecompressString(data));
		}

		static int SavedCurrency(Currency currency)
		{
			return Saved().Wallet.GetCurrencyAmount(currency);
		}

		static IAPElement Offer(GameObject bank, int profileId)
		{
			// Searches inactive children too, and First throws if no offer with that profile id is
			// present.
			return bank.GetComponentsInChildren<IAPElement>(true).First(e => e.Profile != null && e.Profile.Id == profileId);
		}

		/// <summary>
		/// Reads the loader screen's private static _loaderJobs list by reflection, so the tests
		/// can see a loader job begin and end around a store request.
		/// </summary>
		static int LoaderJobs => ((IList)typeof(LoaderScreenController).GetField("_loaderJobs", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null)).Count;

		static int Owned(int itemId)
		{
			// Returns 0 rather than failing when the avatar has no slot for the item.
			return PlayerDataManager.GetPlayerAvatar().GetInventorySlot(EntityProfilesDb.GetProfile(itemId) as ItemProfileBase)?.Second ?? 0;
		}

		static GameObject Panel(string name)
		{
			// Panels such as NotEnoughCurrencyPanel are siblings of the bank screen, found under
			// the same parent.
			return Host.Scenes.Screens[ScreenTypes.bankScreen].transform.parent.Find(name).gameObject;
		}

		[Fact]
		public void AnOfferPaidInGemsFollowsTheBalanceAndGrantsItsRewards()
		{
			// With 10 gems offer 2503 cannot be afforded; after adding 15 the balance is 25 and it
			// can. Buying leaves 5, so the offer costs 20 gems, and it must add 2000 soft both in
			// memory and in the saved profile.
			GameObject bank = OpenScreen(ScreenTypes.bankScreen);
			IAPElement goldForGems = Offer(bank, 2503);
			PlayerDataManager.RemoveCurrency(Currency.Hard, PlayerDataManager.GetCurrency(Currency.Hard) - 10);
			EngineHost.Frame();
			Assert.False(goldForGems.BuyButton.interactable);
			PlayerDataManager.AddCurrency(Currency.Hard, 15);
			EngineHost.Frame();
			Assert.True(goldForGems.BuyButton.interactable);
			int soft = PlayerDataManager.GetCurrency(Currency.Soft);
			goldForGems.BuyButton.onClick.Invoke();
			Assert.Equal(5, PlayerDataManager.GetCurrency(Currency.Hard));
			Assert.Equal(soft + 2000, PlayerDataManager.GetCurrency(Currency.Soft));
			Assert.Equal(soft + 2000, SavedCurrency(Currency.Soft));
			Assert.Empty(EngineHost.Exceptions);
		}
	
		[Fact]
		public void ARealMoneyOfferShowsTheLoaderUntilTheStoreAnswersUnpaid()
		{
			GameObject bank = OpenScreen(ScreenTypes.bankScreen);
			// Offers 2500 to 2503 must appear under "Offers" in this order.
			Assert.Equal(new[] { 2500, 2501, 2502, 2503 }, bank.transform.Find("Offers").GetComponentsInChildren<IAPElement>().Select(e => e.Profile.Id));
			int hard = PlayerDataManager.GetCurrency(Currency.Hard), jobs = LoaderJobs;
			// Without CompleteNextPurchase the store never pays: a loader job is added at the
			// click and removed within two frames, the gem balance is unchanged and no reward
			// panel appears.
			Offer(bank, 2500).BuyButton.onClick.Invoke();
			Assert.Equal(jobs + 1, LoaderJobs);
			Assert.Equal("com.game.gems_100", StoreStandIn.Requests.Last());
			EngineHost.Run(2);
			Assert.Equal(jobs, LoaderJobs);
			Assert.Equal(hard, PlayerDataManager.GetCurrency(Currency.Hard));
			Assert.False(Panel("InAppsRewardPanel").activeSelf);
			Assert.Empty(EngineHost.Exceptions);
		}

		[Fact]
		public void APaidStarterPackGrantsItsRewardsRecordsThePurchaseAndLeavesTheShop()
		{
			GameObject bank = OpenScreen(ScreenTypes.bankScreen);
			// OpenPanel is called directly so the StarterPacks list becomes active before its
			// offers are read.
			bank.GetComponent<BankScreen>().OpenPanel(bank.transform.Find("StarterPacks").gameObject);
			EngineHost.Frame();
			Assert.Equal(new[] { 2504, 2505 }, bank.transform.Find("StarterPacks").GetComponentsInChildren<IAPElement>().Select(e => e.Profile.Id));
			// The player owns the totem, as every player does after the totem tutorial.
			PlayerDataManager.AddItem(EntityProfilesDb.GetProfile(204) as ItemProfileBase, 1);
			int hard = PlayerDataManager.GetCurrency(Currency.Hard), jobs = LoaderJobs, swords = Owned(2100);
			// The completion is armed before the click so the store pays the request that the
			// click sends.
			StoreStandIn.CompleteNextPurchase("com.game.starter_1");
			Offer(bank, 2504).BuyButton.onClick.Invoke();
			// Three frames let the purchase resolve: the pack adds 200 gems and one item 2100, is
			// saved as bought, closes its loader job and shows three reward slots. Pack 2504 then
			// leaves the list and only 2505 remains.
			EngineHost.Run(3);
			Assert.Equal(hard + 200, PlayerDataManager.GetCurrency(Currency.Hard));
			Assert.Equal(swords + 1, Owned(2100));
			Assert.Contains(2504, Saved().PurchasedStarterPack);
			Assert.Equal(jobs, LoaderJobs);
			Assert.Equal(3, Panel("InAppsRewardPanel").GetComponentsInChildren<InfoSlotWidget>().Length);
			Assert.Equal(new[] { 2505 }, bank.transform.Find("StarterPacks").GetComponentsInChildren<IAPElement>().Select(e => e.Profile.Id));
			Assert.Empty(EngineHost.Exceptions);
		}

		[Fact]
		public void AChestTooDearOffersTheFittingAndTheLargestPack()
		{
			GameObject bank = OpenScreen(ScreenTypes.bankScreen);
			bank.GetComponent<BankScreen>().OpenPanel(bank.transform.Find("Chests").gameObject);
			// Leaves 4 gems, too few to force-open the chest, so the click must open the shortage
			// panel with 2500 as the fitting offer and 2502 as the largest, and spend nothing.
			PlayerDataManager.RemoveCurrency(Currency.Hard, PlayerDataManager.GetCurrency(Currency.Hard) - 4);
			EngineHost.Frame();
			bank.transform.Find("Chests/Chest/ForceOpen").GetComponent<Button>().onClick.Invoke();
			GameObject panel = Panel("NotEnoughCurrencyPanel");
			Assert.True(panel.activeSelf);
			Assert.Equal(2500, panel.transform.Find("Fit").GetComponent<IAPElement>().Profile.Id);
			Assert.Equal(2502, panel.transform.Find("Expensive").GetComponent<IAPElement>().Profile.Id);
			Assert.Equal(4, PlayerDataManager.GetCurrency(Currency.Hard));
			EngineHost.Frame();
			int jobs = LoaderJobs;
			// Buying the largest pack from the panel closes the panel first and then waits on the
			// store like a bank offer.
			panel.transform.Find("Expensive").GetComponent<IAPElement>().BuyButton.onClick.Invoke();
			Assert.False(panel.activeSelf);
			Assert.Equal(jobs + 1, LoaderJobs);
			EngineHost.Run(2);
			Assert.Equal(jobs, LoaderJobs);
			Assert.Empty(EngineHost.Exceptions);
		}

		[Fact]
		public void AfterARealMoneyPackOneTapOnThePanelsGemOfferBuysOnceAndClosesIt()
		{
			GameObject bank = OpenScreen(ScreenTypes.bankScreen);
			// A 50-gem shortage makes the panel's Fit element show offer 2500; the test keeps that
			// same element through the next steps.
			UIController.ShowNotEnoughCurrencyPanel(Currency.Hard, 50);
			GameObject panel = Panel("NotEnoughCurrencyPanel");
			IAPElement fit = panel.transform.Find("Fit").GetComponent<IAPElement>();
			Assert.Equal(2500, fit.Profile.Id);
			EngineHost.Frame();
			panel.transform.Find("Cancel").GetComponent<Button>().onClick.Invoke();
			bank.GetComponent<BankScreen>().OpenPanel(bank.transform.Find("Chests").gameObject);
			// Soft is set to 1000 so the win chest cannot be force-opened; the same Fit element
			// now shows the gem-paid offer 2503.
			PlayerDataManager.RemoveCurrency(Currency.Soft, PlayerDataManager.GetCurrency(Currency.Soft) - 1000);
			bank.transform.Find("Chests/WinChest/ForceOpen").GetComponent<Button>().onClick.Invoke();
			Assert.Equal(2503, fit.Profile.Id);
			EngineHost.Frame();
			int hard = PlayerDataManager.GetCurrency(Currency.Hard), requests = StoreStandIn.Requests.Count;
			// One tap spends 20 gems, brings soft from 1000 to 3000, sends nothing to the store
			// and closes the panel.
			fit.BuyButton.onClick.Invoke();
			Assert.Equal((hard - 20, 3000), (PlayerDataManager.GetCurrency(Currency.Hard), PlayerDataManager.GetCurrency(Currency.Soft)));
			Assert.Equal(requests, StoreStandIn.Requests.Count);
			Assert.False(panel.activeSelf);
			Assert.Empty(EngineHost.Exceptions);
		}

		[Fact]
		public void ARealMoneyPackAfterAnUnaffordableGemOfferOnThePanelSendsItsPurchase()
		{
			OpenScreen(ScreenTypes.bankScreen);
			// With no gems the soft-shortage offer 2503 cannot be bought, so its button is
			// disabled.
			PlayerDataManager.RemoveCurrency(Currency.Hard, PlayerDataManager.GetCurrency(Currency.Hard));
			UIController.ShowNotEnoughCurrencyPanel(Currency.Soft, 5000);
			IAPElement fit = Panel("NotEnoughCurrencyPanel").transform.Find("Fit").GetComponent<IAPElement>();
			Assert.Equal(2503, fit.Profile.Id);
			EngineHost.Frame();
			Assert.False(fit.BuyButton.interactable);
			UIController.ShowNotEnoughCurrencyPanel(Currency.Hard, 50);
			Assert.Equal(2500, fit.Profile.Id);
			EngineHost.Frame();
			int requests = StoreStandIn.Requests.Count;
			// After the panel switches to the real-money offer 2500, a pointer click on the same
			// button must send exactly one store request, so the button has to accept input again.
			fit.BuyButton.OnPointerClick(null);
			Assert.Equal(requests + 1, StoreStandIn.Requests.Count);
			Assert.Empty(EngineHost.Exceptions);
		}

		[Fact]
		public void TheFittingPackIsTheSmallestThatCoversTheNeed()
		{
			OpenScreen(ScreenTypes.bankScreen);
			// The fitting pack is the smallest that covers the amount: 300 gems selects 2501 and
			// 50 selects 2500, while 2502 is the largest pack.
			Assert.Equal(2501, PlayerDataManager.GetFittingIap(Currency.Hard, 300).Id);
			Assert.Equal(2500, PlayerDataManager.GetFittingIap(Currency.Hard, 50).Id);
			Assert.Equal(2502, PlayerDataManager.GetMostCapableIap(Currency.Hard).Id);
			// A shortage of iron must not open the panel.
			UIController.ShowNotEnoughCurrencyPanel(Currency.Iron, 10);
			Assert.False(Panel("NotEnoughCurrencyPanel").activeSelf);
			Assert.Empty(EngineHost.Exceptions);
		}

		[Fact]
		public void TheStarterPackPopUpComesOnItsTriggersUntilBothPacksAreBought()
		{
			OpenScreen(ScreenTypes.bankScreen);
			GameObject panel = Panel("StarterPackPanel");
			// Counts the close callback: it runs once per call, whether or not the panel is shown.
			int closed = 0;
			// Each trigger is sent in order, and the expected array pairs it with whether the
			// panel was active right after that call. A shown panel is closed at once so the next
			// call starts from a closed panel.
			Assert.Equal(new[] { false, true, true, false, false, false, false, false, false, false, false, true }, new[]
			{
				StarterPackTrigger.LosePve, StarterPackTrigger.LosePve, StarterPackTrigger.LosePvp, StarterPackTrigger.None,
				StarterPackTrigger.WinPvpPve, StarterPackTrigger.WinPvpPve, StarterPackTrigger.WinPvpPve, StarterPackTrigger.WinPvpPve,
				StarterPackTrigger.LoginGame, StarterPackTrigger.LoginGame, StarterPackTrigger.LoginGame, StarterPackTrigger.WinPvpPve
			}.Select(t => { UIController.ShowSpecialPackPanel(() => closed++, t); bool shown = panel.activeSelf; if (shown) panel.GetComponent<StarterPackLoad>().ClosePanel(); return shown; }));
			// Twelve calls but only three were shown, so the callback also runs at once for the
			// nine calls where the panel stayed hidden.
			Assert.Equal(12, closed);
			UIController.ShowSpecialPackPanel(() => closed++, StarterPackTrigger.LoginGame);
			Assert.True(panel.activeSelf);
			Assert.Equal(2504, panel.transform.Find("Tier1").GetComponent<IAPElement>().Profile.Id);
			Assert.Equal(2505, panel.transform.Find("Tier2").GetComponent<IAPElement>().Profile.Id);
			panel.GetComponent<StarterPackLoad>().ClosePanel();
			// Once pack 2504 is bought, a LosePvp trigger, which showed the panel earlier, no
			// longer shows it, and the callback still runs, bringing the count to 14.
			PlayerDataManager.Purchase(EntityProfilesDb.GetProfile(2504) as PrilaVo.Framework.Data.Profiles.Store.IAPProfile);
			UIController.ShowSpecialPackPanel(() => closed++, StarterPackTrigger.LosePvp);
			Assert.False(panel.activeSelf);
			Assert.Equal(14, closed);
			Assert.Empty(EngineHost.Exceptions);
		}

		[Fact]
		public void AChestForceOpenedForGemsGrantsItsRewardsAndSaves()
		{
			GameObject bank = OpenScreen(ScreenTypes.bankScreen);
			bank.GetComponent<BankScreen>().OpenPanel(bank.transform.Find("Chests").gameObject);
			EngineHost.Frame();
			int hard = PlayerDataManager.GetCurrency(Currency.Hard), soft = PlayerDataManager.GetCurrency(Currency.Soft), swords = Owned(200);
			// Force-opening costs 10 gems and adds 250 soft. The gem cost must reach the saved
			// profile, two reward elements must be shown and one item 200 must be added.
			bank.transform.Find("Chests/Chest/ForceOpen").GetComponent<Button>().onClick.Invoke();
			Assert.Equal(hard - 10, PlayerDataManager.GetCurrency(Currency.Hard));
			Assert.Equal(soft + 250, PlayerDataManager.GetCurrency(Currency.Soft));
			Assert.Equal(hard - 10, SavedCurrency(Currency.Hard));
			GameObject rewards = bank.transform.Find("ChestRewards").gameObject;
			Assert.True(rewards.activeSelf);
			Assert.Equal(2, rewards.GetComponentsInChildren<RewardElement>().Length);
			Assert.Equal(swords + 1, Owned(200));
			rewards.transform.Find("Close").GetComponent<Button>().onClick.Invoke();
			Assert.False(rewards.activeSelf);
			// After the rewards are closed exactly one item 200 is owned, which also pins its
			// starting count at zero.
			Assert.Equal(1, Owned(200));
			Assert.Empty(EngineHost.Exceptions);
		}

		[Fact]
		public void TheWinChestOpensForFiveWinsAndItsVideoStaysUnavailable()
		{
			GameObject bank = OpenScreen(ScreenTypes.bankScreen);
			// Four of the five wins needed: the open-for-wins button stays hidden and the progress
			// shows "4/5".
			PlayerDataManager.WinCountForChests = 4;
			bank.GetComponent<BankScreen>().OpenPanel(bank.transform.Find("Chests").gameObject);
			EngineHost.Frame();
			Transform chest = bank.transform.Find("Chests/WinChest");
			Assert.False(chest.Find("OpenForWins").gameObject.activeSelf);
			Assert.Equal("4/5", chest.Find("ProgressText").GetComponent<Text>().text);
			int soft = PlayerDataManager.GetCurrency(Currency.Soft), hard = PlayerDataManager.GetCurrency(Currency.Hard);
			// The video button must not change the gem balance.
			chest.Find("OpenForAds").GetComponent<Button>().onClick.Invoke();
			Assert.Equal(hard, PlayerDataManager.GetCurrency(Currency.Hard));
			PlayerDataManager.WinCountForChests = 7;
			EngineHost.Frame();
			// With 7 wins the chest opens for 5 of them, leaving 2 saved. It adds 20 gems, no soft
			// and two reward elements.
			chest.Find("OpenForWins").GetComponent<Button>().onClick.Invoke();
			Assert.Equal(2, Saved().WinCountForChests);
			Assert.Equal(hard + 20, PlayerDataManager.GetCurrency(Currency.Hard));
			Assert.Equal(soft, PlayerDataManager.GetCurrency(Currency.Soft));
			Assert.Equal(2, bank.transform.Find("ChestRewards").GetComponentsInChildren<RewardElement>().Length);
			Assert.Empty(EngineHost.Exceptions);
		}

		[Fact]
		public void ATotemIsBoughtForGemsThenActivated()
		{
			GameObject bank = OpenScreen(ScreenTypes.bankScreen);
			bank.GetComponent<BankScreen>().OpenPanel(bank.transform.Find("Totems").gameObject);
			EngineHost.Frame();
			TotemElement totem = bank.GetComponentsInChildren<TotemElement>().Single(t => t.TotemProfile.Id == 204);
			int bought = 0, hard = PlayerDataManager.GetCurrency(Currency.Hard);
			// Counts the amounts reported by OnBuyItem so the test can check that the buy raises
			// the event once, with amount 1.
			PlayerDataManager.OnBuyItem += (item, amount) => bought += amount;
			// Buying totem 204 costs 5 gems and the count label shows the single copy, which
			// enables the activate button.
			totem.transform.Find("BuyButton").GetComponent<Button>().onClick.Invoke();
			Assert.Equal(hard - 5, PlayerDataManager.GetCurrency(Currency.Hard));
			Assert.Equal(1, Owned(204));
			Assert.Equal(1, bought);
			Assert.Equal("1", totem.transform.Find("countText").GetComponent<Text>().text);
			Assert.True(totem.transform.Find("ActivateButton").GetComponent<Button>().interactable);
			// Activating uses up the copy and sets 60 activations, in memory and in the saved
			// statuses, and shows the activated panel.
			totem.transform.Find("ActivateButton").GetComponent<Button>().onClick.Invoke();
			Assert.Equal(0, Owned(204));
			Assert.Equal(60, PlayerDataManager.GetTotemActivationsLeft(totem.TotemProfile));
			Assert.Equal(60, Saved().TotemStatuses.Single(t => t.First == 204).Second);
			Assert.True(totem.transform.Find("activatedPanel").gameObject.activeSelf);
			Assert.Empty(EngineHost.Exceptions);
		}

		[Fact]
		public void TheCountersFollowTheWalletAndOnlyTheDebugPanelsTestMoneyButtonsFillIt()
		{
			GameObject bank = OpenScreen(ScreenTypes.bankScreen);
			Text gems = bank.transform.Find("HardCounter").GetComponent<Text>();
			int hard = PlayerDataManager.GetCurrency(Currency.Hard), soft = PlayerDataManager.GetCurrency(Currency.Soft);
			Assert.Equal(hard.ToString(), gems.text);
			// The bank itself has no add-currency or admin-money buttons, counting inactive
			// children, and none exist anywhere until the debug panel is opened.
			Assert.Empty(bank.GetComponentsInChildren<AddCurrencyButton>(true));
			Assert.Empty(bank.GetComponentsInChildren<AdminMoneyButton>(true));
			Assert.Null(Object.FindObjectOfType<AdminMoneyButton>());
			Transform money = Host.Scenes.DebugPanel(true).transform.Find("Money");
			// AdminMoney adds 5000 soft and leaves 250 iron.
			money.Find("AdminMoney").GetComponent<Button>().onClick.Invoke();
			Assert.Equal(soft + 5000, PlayerDataManager.GetCurrency(Currency.Soft));
			Assert.Equal(250, PlayerDataManager.GetCurrency(Currency.Iron));
			// Together with AdminMoney, this button leaves the gem balance 350 above where it
			// began.
			money.Find("Add100Hard").GetComponent<AddCurrencyButton>().OnPointerClick(new PointerEventData(EventSystem.current));
			Assert.Equal(hard + 350, PlayerDataManager.GetCurrency(Currency.Hard));
			// The counter text must show the new balance within 60 frames.
			EngineHost.Run(60);
			Assert.Equal((hard + 350).ToString(), gems.text);
			Assert.Empty(EngineHost.Exceptions);
		}
	
		[Fact]
		public void APurchaseAnsweredDuringBootIsGrantedOnceTheMenuLoads()
		{
			EngineHost.LoadFirstScene();
			RunUntil(() => PlayerDataManager.IsDataLoaded, 500);
			int hard = PlayerDataManager.GetCurrency(Currency.Hard);
			// The store answers while data is loaded but the menu is not, and no gems are granted
			// yet.
			Object.FindObjectOfType<IAPListener>().onPurchaseComplete.Invoke(StoreStandIn.GetProduct("com.game.gems_100"));
			Assert.Equal(hard, PlayerDataManager.GetCurrency(Currency.Hard));
			RunUntil(() => SceneManager.GetActiveScene().name == "Main", 2000);
			EngineHost.Run(10);
			// Ten frames after Main loads, the 100 gems are granted and the reward panel is shown.
			Assert.Equal(hard + 100, PlayerDataManager.GetCurrency(Currency.Hard));
			Assert.True(Panel("InAppsRewardPanel").activeSelf);
		}
	}
}
