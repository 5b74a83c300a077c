// The PvP menus' part of scene 1: the leaderboard with the player's rating and Fight, the friends lists with the Facebook
// link, the fight loader with both fighters, the weekly reward screen and the PvP state checker.
using gg.ui;
using PeldaTia.Features.UI;
using RALTEVIK.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using ScreenTypes = PeldaTia.Features.UI.UIController.ScreenTypes;

namespace Host
{
	public static partial class Scenes
	{
		static partial void PvPScreens(GameObject root, UIController controller)
		{
			// Builds the leaderboard, socials, loader and weekly reward screens in turn, then the
			// state checker on root.
			GameObject leaders = AddScreen<UIScreen>(root, ScreenTypes.leaderBoard).gameObject;
			MenuButton(root, controller, ScreenTypes.leaderBoard);
			MenuButton(root, controller, ScreenTypes.socials);
			GameObject rating = Ui("MyRating", leaders);
			PvPFightForRaitingController fightForRating = rating.AddComponent<PvPFightForRaitingController>();
			Set(fightForRating, "_raitingText", Ui("Text", rating).AddComponent<Text>());
			Button fight = Ui("Fight", rating).AddComponent<Button>();
			// Fight on the rating panel calls the rating controller's own Fight.
			fight.onClick.AddPersistentListener((UnityAction)fightForRating.Fight);
			GameObject ratingButton = Ui("RatingButton", leaders);
			Set(ratingButton.AddComponent<MainMenuRaitingBtn>(), "_raitingValue", Ui("Value", ratingButton).AddComponent<Text>());
			GameObject board = Ui("Leaders", leaders);
			// The board's slot prefab is an inactive template inside the board's own Content.
			Set(board.AddComponent<PvPLeaderBoardController>(), "_slotPrefub", LeaderSlot(Ui("Content", board)));

			GameObject socials = AddScreen<UIScreen>(root, ScreenTypes.socials).gameObject;
			// Each list gets its own row template, one filtered to all friends and one to Facebook
			// friends.
			FriendsList(socials, "AllFriends", FriendsListController.FilterTypes.all);
			FriendsList(socials, "FacebookFriends", FriendsListController.FilterTypes.facebook);
			Ui("LinkFacebook", socials).AddComponent<LinkFacebookBtn>();

			GameObject loader = AddScreen<UIScreen>(root, ScreenTypes.pvpLoader).gameObject;
			PvPLoaderController pvpLoader = loader.AddComponent<PvPLoaderController>();
			Set(pvpLoader, "_playerSlot", FighterSlot(loader, "Player"));
			Set(pvpLoader, "_enemieSlot", FighterSlot(loader, "Enemy"));
			Button loaderFight = Ui("Fight", loader).AddComponent<Button>();
			loaderFight.onClick.AddPersistentListener((UnityAction)pvpLoader.Fight);
			// _fightBtn takes the button's GameObject, while the two rerolls are passed as Button
			// components.
			Set(pvpLoader, "_fightBtn", loaderFight.gameObject);
			Set(pvpLoader, "rerollForGoldButton", Ui("RerollForGold", loader).AddComponent<Button>());
			Set(pvpLoader, "rerollForAdsButton", Ui("RerollForAds", loader).AddComponent<Button>());

			UIScreen weekly = AddScreen<UIScreen>(root, ScreenTypes.pvpWeklyReward);
			LoadRewards rewards = Ui("Rewards", weekly.gameObject).AddComponent<LoadRewards>();
			Set(rewards, "_prefubRewardElement", RewardElementPrefab());
			// The rewards load each time the weekly screen starts.
			weekly.OnScreenStarts.AddPersistentListener((UnityAction)rewards.Load);

			PvPStateChecker checker = Ui("[PvPStateChecker]", root).AddComponent<PvPStateChecker>();
			// ScreenTypes values are combined bitwise, so each field holds a set of screens. The
			// group change watches four screens; the weekly reward only province and map.
			Set(checker, "targetScreensGroupChanged", ScreenTypes.province | ScreenTypes.map | ScreenTypes.leaderBoard | ScreenTypes.socials);
			Set(checker, "targetScreensWeeklyReward", ScreenTypes.province | ScreenTypes.map);
			Set(checker, "notifyProfileId", 2003);
		}

		// A leaderboard row template (inactive, beside its copies): name, place, rating, rank, place marker and the duel button.
		static PvPLeadBoardSlot LeaderSlot(GameObject content)
		{
			GameObject row = Ui("SlotTemplate", content);
			// The template is inactive from the start, so only its copies show.
			row.SetActive(false);
			PvPLeadBoardSlot slot = row.AddComponent<PvPLeadBoardSlot>();
			Set(slot, "_nameText", Ui("Name", row).AddComponent<Text>());
			Set(slot, "_positionText", Ui("Position", row).AddComponent<Text>());
			Set(slot, "_raitingText", Ui("Rating", row).AddComponent<Text>());
			Set(slot, "cohortText", Ui("Rank", row).AddComponent<Text>());
			Set(slot, "_btnAddFriends", Ui("AddFriend", row));
			Button duel = Ui("Duel", row).AddComponent<Button>();
			// Duel calls ChargeToDuel on the row's own slot, while the add-friend control is
			// passed as a bare GameObject.
			duel.onClick.AddPersistentListener((UnityAction)slot.ChargeToDuel);
			Set(slot, "_btnChargeDuel", duel.gameObject);
			// The place marker sits on the row itself, with one sprite each for first, second,
			// third and any other place.
			RaitingElement place = row.AddComponent<RaitingElement>();
			Set(place, "ratingBackground", Ui("RatingCounter", row).AddComponent<Image>());
			Set(place, "firstPlaceMarker", new Sprite { name = "place_1" });
			Set(place, "secPlaceMarker", new Sprite { name = "place_2" });
			Set(place, "thirdPlaceMarker", new Sprite { name = "place_3" });
			Set(place, "otherPlaceMarker", new Sprite { name = "place_other" });
			return slot;
		}

		static void FriendsList(GameObject screen, string name, FriendsListController.FilterTypes filter)
		{
			GameObject list = Ui(name, screen);
			FriendsListController friends = list.AddComponent<FriendsListController>();
			Set(friends, "_filter", filter);
			Set(friends, "_slotPrefub", LeaderSlot(Ui("Content", list)));
			GameObject connect = Ui("ConnectPanel", list);
			// The connect panel starts hidden; its Connect button calls the list's TryConnect.
			connect.SetActive(false);
			Button tryConnect = Ui("Connect", connect).AddComponent<Button>();
			tryConnect.onClick.AddPersistentListener((UnityAction)friends.TryConnect);
			Set(friends, "_connectPanel", connect);
		}

		// A fighter's card on the loader: name, rating and the preview image.
		static PvPCharacterSlot FighterSlot(GameObject parent, string name)
		{
			GameObject card = Ui(name, parent);
			PvPCharacterSlot slot = card.AddComponent<PvPCharacterSlot>();
			Set(slot, "_nameText", Ui("Name", card).AddComponent<Text>());
			Set(slot, "_raitingText", Ui("Rating", card).AddComponent<Text>());
			Set(slot, "_renderImage", Ui("Preview", card).AddComponent<RawImage>());
			// The preview place is a separate root object, not under the card. Its camera renders
			// into its own 256 × 256 texture with a 16-bit depth buffer, and the place then
			// becomes the slot's prefab.
			GameObject place = new GameObject(name + "PreviewPlace");
			Camera camera = new GameObject("Camera", typeof(Camera)).GetComponent<Camera>();
			camera.transform.SetParent(place.transform, false);
			camera.targetTexture = new RenderTexture(256, 256, 16);
			Set(slot, "_prefubVisualisatorPlace", EngineHost.MakePrefab(place));
			return slot;
		}
	}
}
