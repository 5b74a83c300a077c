/*
 * Checks the game's data layer directly: profile lookup, the stats collection's links and
 * modifiers, leveling, reward rolls, spawn weighting, quest rules, inventory, the app-version gate
 * and the saved model's JSON form. Tests that need a player first call Boot, which loads the first
 * scene and runs frames until PlayerDataManager holds player data. The other tests build objects
 * straight from profiles. Random rolls repeat from run to run because each test's restart seeds
 * Unity's random with 0. Several tests also change profile values in place before checking how the
 * rules react.
 */
using System.Collections.Generic;
using System.Linq;
using PeldaTia;
using PeldaTia.Features.Spawning.Data;
using PeldaTia.Framework.Data.Models.Players;
using PeldaTia.Framework.Data.Profiles;
using PeldaTia.Framework.Data.Profiles.Items;
using PeldaTia.Framework.Data.Profiles.Quests;
using PeldaTia.Framework.Data.Profiles.Units;
using PeldaTia.Framework.Data.Profiles.WorldMap;
using PeldaTia.Framework.Data.Properties;
using PeldaTia.Project.Features.Rewards.Data;
using PeldaTia.Project.Features.Stats;
using PeldaTia.Project.Features.Stats.Data;
using PrilaVo.Framework.Data.Adapters;
using PrilaVo.Framework.Data.Profiles.Financial;
using PrilaVo.Framework.Data.Profiles.Game;
using PrilaVo.Framework.Data.Profiles.News;
using PrilaVo.Framework.Systems;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class DataTests : GameTest
	{
		/// <summary>
		/// Fetches a profile by id and casts it. A profile of another type throws
		/// InvalidCastException instead of returning null.
		/// </summary>
		static T Profile<T>(int id) where T : EntityProfileBase => (T)EntityProfilesDb.GetProfile(id);

		// Starts the program until the boot has made the player from the avatar profile.
		static AvatarProfileBase Boot()
		{
			EngineHost.LoadFirstScene();
			// Waits up to 600 frames, about 12 seconds, for the boot to create the player data.
			RunUntil(() => PlayerDataManager.PlayerData != null, 600);
			return PlayerDataManager.GetPlayerAvatar();
		}

		[Fact]
		public void DatabaseFindsProfilesByIdNameAndTypeWithTheirTextAndArt()
		{
			// Profiles are found by id, by name (LevelUpReward is 60) and by type. The type lookup
			// is asserted in id order, 50 to 54.
			Assert.IsType<AvatarProfileBase>(EntityProfilesDb.GetProfile(1));
			Assert.Equal(60, EntityProfilesDb.GetProfile("LevelUpReward").Id);
			Assert.Equal(new[] { 50, 51, 52, 53, 54 }, EntityProfilesDb.GetProfiles<CurrencyProfile>().Select(x => x.Id));
			WeaponProfileBase weapon = Profile<WeaponProfileBase>(200);
			Assert.Equal("Gladius", weapon.GetLocalizedName());
			Assert.Equal("weapon_gladius", weapon.GetSprite(SpriteUsageTypes.StoreUI).name);
			Assert.NotNull(weapon.GetPrefab());
			Assert.Equal(BonusCategories.PlayerExp, Profile<RewardProfileBase>(61).Reward.Elements[1].Category);
		}

		[Fact]
		public void UnitStatsLinkDependantsAndApplyModifiersInTheirFourOrders()
		{
			AvatarProfileBase avatar = Profile<AvatarProfileBase>(1);
			StatsCollectionUnit stats = new StatsCollectionUnit(avatar);
			StatBase damage = stats.GetStatOfType(StatTypes.Damage);
			// Damage starts at its own 10 plus a quarter of strength 10, which gives 12.5.
			Assert.Equal(10 + 10 * 0.25f, damage.StatValue);
			stats.AddStatModifier(StatTypes.Strength, new StatModifierTotalAdd(StatTypes.Strength, 1));
			stats.AddStatModifier(StatTypes.Strength, new StatModifierBaseAdd(StatTypes.Strength, 5));
			stats.AddStatModifier(StatTypes.Strength, new StatModifierTotalPercent(StatTypes.Strength, 0.1f));
			stats.AddStatModifier(StatTypes.Strength, new StatModifierBasePercent(StatTypes.Strength, 0.5f));
			// The modifiers are added total-first, yet 23 fits both base ones applied before both
			// total ones: 10 × 1.5 = 15, plus 5 is 20, times 1.1 is 22, plus 1 is 23.
			Assert.Equal(23f, stats.GetStatOfType(StatTypes.Strength).StatValue, 3);
			// Damage is linked to strength, so it follows without being fetched again: 10 + 23 ×
			// 0.25 = 15.75.
			Assert.Equal(10 + 23 * 0.25f, damage.StatValue, 3);
			// Setting the profile's stat 26 to 20 raises damage's own part from 10 to 20 in the
			// existing collection, so the collection reads the profile live.
			avatar.SetStatValue(26, 20);
			Assert.Equal(20 + 23 * 0.25f, damage.StatValue, 3);
		}

		[Fact]
		public void ConsumableKeepsItsFillWhenAModifierRaisesItsMaximumAndStatsStayUnderTheirLimit()
		{
			StatsCollectionUnit stats = new StatsCollectionUnit(Profile<AvatarProfileBase>(1));
			StatConsumable health = stats.GetStatOfType<StatConsumable>(StatTypes.Health);
			// Health starts full at 100 + 10 × 10 = 200.
			Assert.Equal(100 + 10 * 10, health.CurrentValue);
			health.CurrentValue = 100;
			stats.AddStatModifier(StatTypes.Vitality, new StatModifierBaseAdd(StatTypes.Vitality, 10));
			Assert.Equal(300, health.StatValue);
			// A vitality of 20 lifts the maximum to 300, and the current value keeps its half
			// fill: 100 of 200 becomes 150 of 300.
			Assert.Equal(150, health.CurrentValue);
			stats.AddStatModifier(StatTypes.CritChance, new StatModifierTotalAdd(StatTypes.CritChance, 5));
			// Crit chance stays at its limit of 1 even though the total add is 5.
			Assert.Equal(1, stats.GetStatOfType(StatTypes.CritChance).StatValue);
		}

		[Fact]
		public void PlayerLevelsUpOnExperienceAndGetsTheLevelUpReward()
		{
			AvatarProfileBase player = Boot();
			List<int> levels = new List<int>();
			// The handler reads the saved level index, so the recorded 2 shows that the data is
			// already updated when OnLevelChanged fires. The single entry shows one event for the
			// one level gained.
			player.OnLevelChanged += (from, to) => levels.Add(PlayerDataManager.PlayerData.Level.Index);
			player.AddXp(250);
			Assert.Equal(new[] { 2 }, levels);
			Assert.Equal((2, 49, 4 + 200 + 100), (player.Unit.Leveling.Index, player.Unit.Leveling.First, player.Unit.Leveling.Second));
			// The level-up reward adds 500 soft to the new player's 12000 and brings hard currency
			// to 55.
			Assert.Equal((12500, 55), (PlayerDataManager.GetCurrency(Currency.Soft), PlayerDataManager.GetCurrency(Currency.Hard)));
			Assert.Equal(49 + 100 + 201, player.LevelController.GetAllXp());
			Assert.Empty(EngineHost.Exceptions);
		}

		[Fact]
		public void ItemTierLevelsUpByFusionAndScalesItsStatModifiers()
		{
			ItemInfoProperty sword = new ItemInfoProperty(200);
			// Fusing a second copy with 11 points moves the tier to 2 with nothing left over.
			// LevelUp then adds one more tier.
			sword.ApplyFusion(new ItemInfoProperty(200), 11);
			Assert.Equal((2, 0), (sword.Second.Index, sword.Second.First));
			sword.LevelUp();
			Assert.Equal(3, sword.Second.Index);
			StatModifier damage = sword.GetStatsModifiers().Single();
			Assert.IsType<StatModifierBaseAdd>(damage);
			// At tier 3 the item's single modifier is a base add of 6.
			Assert.Equal(6f, damage.Value);
			// The expected 12.1 fits 10 × 1.1 × 1.1 for level 3.
			Assert.Equal(12.1f, sword.GetStatCurrentValue(10, 3, false), 3);
		}

		[Fact]
		public void RewardRollIsGrantedAsCurrencyItemsAndExperience()
		{
			AvatarProfileBase player = Boot();
			List<Reward> rewards = Profile<RewardProfileBase>(65).GetReward(1);
			rewards.AddRange(Profile<RewardProfileBase>(61).GetReward(1));
			// Adds 5 points of stat 20 on top of the two rolled rewards.
			rewards.Add(new StatReward(20, 5));
			// The collection is made before the rewards are granted and still shows strength 10 +
			// 5 = 15, so it reads the player's data live.
			StatsCollectionUnit stats = new StatsCollectionUnit(player);
			player.AddRewards(rewards);
			Assert.Equal(15, stats.GetStatOfType(StatTypes.Strength).StatValue);
			// Soft rises by 250 and 100 from the two rolls, the Gladius stack goes from 1 to 2,
			// and xp shows 50.
			Assert.Equal(12000 + 250 + 100, PlayerDataManager.GetCurrency(Currency.Soft));
			Assert.Equal(2, player.GetInventorySlot(Profile<ItemProfileBase>(200)).Second);
			Assert.Equal(50, player.GetXpCurrent());
		}

		[Fact]
		public void FailedRewardRollGivesAnEmptyListToMobsArenasAndTheLevelUp()
		{
			Boot();
			foreach (int id in new[] { 60, 61, 62, 63 })
			{
				// A chance of 0 makes these reward rolls fail, so each caller below must handle an
				// empty list.
				Profile<RewardProfileBase>(id).Reward.Chance = 0;
			}
			ArenaProfileBase arena = Profile<ArenaProfileBase>(110);
			Assert.Empty(Profile<MobProfileBase>(130).GetRewards(1));
			Assert.Empty(arena.GetRewards(true, 1));
			// A level-up whose reward roll fails must raise no exception and add no soft.
			PlayerDataManager.GetPlayerAvatar().AddXp(250);
			Assert.Empty(EngineHost.Exceptions);
			Assert.Equal(12000, PlayerDataManager.GetCurrency(Currency.Soft));
			// With the third argument set, the arena still lists its 4 rewards despite the zero
			// chances.
			Assert.Equal(4, arena.GetRewards(true, 1, true).Count);
		}

		[Fact]
		public void WavesPickMobsByWeightWithinTheLevelRanges()
		{
			// Wave 121 gives 3 mobs at level 1, each one 130 or 131.
			List<MobProfileBase> mobs = Profile<WaveProfileBase>(121).GetMobs(1);
			Assert.Equal(3, mobs.Count);
			Assert.All(mobs, m => Assert.Contains(m.Id, new[] { 130, 131 }));
			// Arena 111 can spawn both mobs, checked as a sorted distinct list.
			Assert.Equal(new[] { 130, 131 }, Profile<ArenaProfileBase>(111).GetPossibleMobs(1).Select(x => x.Id).Distinct().OrderBy(x => x));
			// Raising mob 131's minimum level to 5 puts it out of range at level 1, so only 130 is
			// picked.
			Profile<MobProfileBase>(131).EntityWithLevel.Levels.First = 5;
			Assert.All(Profile<WaveProfileBase>(121).GetMobs(1), m => Assert.Equal(130, m.Id));
		}

		[Fact]
		public void QuestDropIsForcedAfterItsAttempts()
		{
			Boot();
			QuestProfileBase quest = Profile<QuestProfileBase>(3002);
			// With the drop chance at 0, only the attempt count yields a drop. Every third call
			// gives one item, and then the count starts again.
			quest.Model.QuestDrop[0].Chance = 0;
			ArenaProfileBase arena = Profile<ArenaProfileBase>(110);
			int[] drops = Enumerable.Range(0, 6).Select(i => quest.GenerateDrop(1, arena, new List<MobProfileBase>()).Count).ToArray();
			Assert.Equal(new[] { 0, 0, 1, 0, 0, 1 }, drops);
			quest.Model.QuestDrop[0].Chance = 1;
			// At chance 1 the drop is the single item 205.
			Assert.Equal(205, quest.GenerateDrop(1, arena, new List<MobProfileBase>()).Single().EntityId);
		}

		[Fact]
		public void QuestActivatesOnItsDayLevelAndPrecursors()
		{
			Boot();
			QuestProfileBase story = Profile<QuestProfileBase>(300);
			QuestProfileBase daily = Profile<QuestProfileBase>(309);
			Assert.True(story.CanActivate());
			daily.Model.DayOfWeek = PlayFabLogin.ServerDateTime.DayOfWeek;
			// Setting the daily quest to today is not enough: it is blocked until the story quest
			// 300 is completed.
			Assert.False(daily.CanActivate());
			PlayerDataManager.ActivateQuest(story);
			PlayerDataManager.CompleteQuest(story);
			Assert.True(daily.CanActivate());
			// A different weekday blocks the daily quest again, even with the story quest done.
			daily.Model.DayOfWeek = PlayFabLogin.ServerDateTime.AddDays(1).DayOfWeek;
			Assert.False(daily.CanActivate());
			// A minimum level of 2 blocks the story quest for the level-1 player.
			story.EntityWithLevel.Levels.First = 2;
			Assert.False(story.CanActivate());
		}

		[Fact]
		public void InventoryStacksAndAnEmptiedSlotLeavesItsEquipment()
		{
			UnitProfileBase unit = Boot();
			InventoryComponent inventory = unit.Unit.Inventory;
			inventory.AddItem(new ItemInfoProperty(200), 2);
			inventory.AddItem(new ItemInfoProperty(204), 1);
			// The new player's Gladius stack grows from 1 to 3, and totem 204 lands at slot index
			// 4.
			Assert.Equal((3, 4), (inventory.GetItemSlot(Profile<ItemProfileBase>(200)).Second, inventory.GetItemSlot(Profile<ItemProfileBase>(204)).Index));
			Assert.Equal(200, unit.GetEquipmentProfile(EquipmentSlots.MainArm).Id);
			// Removing all 3 drops the slot. The main arm it filled then reads -1, while the
			// shield keeps its inventory id 2.
			inventory.RemoveItem(new ItemInfoProperty(200), 3);
			Assert.Null(inventory.GetItemSlot(Profile<ItemProfileBase>(200)));
			Assert.Equal(-1, unit.GetEquipmentInventoryId(EquipmentSlots.MainArm));
			Assert.Equal(2, unit.GetEquipmentInventoryId(EquipmentSlots.Shield));
		}

		[Theory]
		[InlineData("1", VersionCheckResult.Complete)]
		[InlineData("1.0.1", VersionCheckResult.NewVersion)]
		[InlineData("1.x", VersionCheckResult.Failed)]
		public void AppVersionGateComparesTheTitleDataVersion(string stored, VersionCheckResult expected)
		{
			// Only the static result is read, so a fresh adapter is enough. "1" counts as equal to
			// the app's version, "1.0.1" as newer, and "1.x" gives Failed.
			new PlayerDataCloudSaverAdapter().OnAppDataLoaded(new Dictionary<string, string> { { "AppVersion", stored } });
			Assert.Equal(expected, PlayerDataCloudSaverAdapter.VersionCheckResult);
		}

		[Fact]
		public void GameSettingsGiveAttackMultipliersAndNewsItsTimeWindow()
		{
			GameSettingsProfile settings = GameSettingsProfile.Default();
			Assert.Equal(3, settings.Id);
			// Heavy attacks are set to twice the power at half the speed.
			Assert.Equal((2f, 0.5f), (settings.GetAttackPowerMultiplier(AttackType.Heavy), settings.GetAttackSpeedMultiplier(AttackType.Heavy)));
			Assert.True(Profile<NewsProfile>(305).CheckTime(System.DateTime.Now));
			// News 305's time window includes now but not a day in 2100.
			Assert.False(Profile<NewsProfile>(305).CheckTime(new System.DateTime(2100, 1, 2)));
		}

		[Fact]
		public void SavedPlayerModelRoundTripsThroughJson()
		{
			Boot().AddXp(10);
			PlayerDataManager.AddCurrency(Currency.Iron, 7);
			// A JsonUtility round-trip must keep the wallet, the xp within the level, the
			// inventory's order and the equipment slots.
			PlayerDataModel copy = JsonUtility.FromJson<PlayerDataModel>(JsonUtility.ToJson(PlayerDataManager.PlayerData));
			Assert.Equal(7, copy.Wallet.GetCurrencyAmount(Currency.Iron));
			Assert.Equal(10, copy.Level.First);
			Assert.Equal(202, copy.CurrentInventory.Inventory.Last().First.First);
			// The body slot stores an inventory id, 3 here, not an item id.
			Assert.Equal(3, copy.CurrentEquipment.GetSlotItem(EquipmentSlots.Body));
		}

		[Fact]
		public void NewProvinceProfileIsResetAsAProvince()
		{
			ProvinceProfileBase province = EntityProfilesDb.CreateNewProfile<ProvinceProfileBase>();
			// A new province's identifier carries the Provinces category, and its city list starts
			// empty.
			Assert.Equal(EntityCategories.Provinces, province.Entity.Identifier.Second);
			Assert.Empty(province.Model.Cities);
			Assert.True(Profile<ProvinceProfileBase>(100).IsUnlocked(1));
		}
	}
}
