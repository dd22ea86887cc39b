using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules of the progression model that the panels rest on (the panels themselves are driven in
/// MainSceneTests and PanelTests), and all of the progress saved for its user, apart from another user.
/// </summary>
public class ProgressionTests : GameTest
{
	const int L = ConsumeType.LOLIPOP, G = ConsumeType.GOLDEGG, R = ConsumeType.RMB;

	/// <summary>Reads the saved file again, as a restart does, and switches to that user.</summary>
	static void Reopen(string user)
	{
		PlayerPrefs.FilePath = PlayerPrefs.FilePath;
		GameData.userId = user;
		GameData.LoadPlayerInfo();
	}

	static string Owned() { return string.Concat(Enumerable.Range(0, 6).Where(i => PlayerConfig.bPlayerOwned[i])); }

	// Each character's unlock price and kind, the price of each upgrade step as
	// MainPanel.OnUpgradeButtonClick reads and takes it (the last in gold eggs), and its top level.
	[Theory]
	[InlineData(0, G, 0, 3, new[] { 3000, 15000, 30000, 50 })]
	[InlineData(1, R, 6, 4, new[] { 2000, 6000, 15000, 25 })]
	[InlineData(2, G, 90, 4, new[] { 2000, 6000, 12000, 40 })]
	[InlineData(3, L, 30000, 4, new[] { 3000, 8000, 18000, 30 })]
	[InlineData(4, R, 10, 5, new[] { 2000, 6000, 12000, 30 })]
	[InlineData(5, R, 28, 5, new int[0])]
	public void CharacterPricesAndStepsToItsTopLevel(int id, int ownType, int ownPrice, int topHP, int[] steps)
	{
		CharacterAttribute attr = PlayerConfig.GetCharacter(id);
		Assert.Equal(ownType, attr.ownPriceType);
		Assert.Equal(ownPrice, attr.ownPrice);
		for (int k = 0; k < steps.Length; k++)
		{
			CharacterAttribute up = PlayerConfig.GetCharacterAttribute(attr.id, attr.curLevel);
			Assert.Equal(steps[k], up.upgradPrice);
			Assert.Equal(k == steps.Length - 1 ? G : L, up.upgradePriceType);
			PlayerConfig.UpgradeCharacter(up.id, up.curLevel + 1);
			Assert.Equal(k + 2, attr.curLevel);
		}
		Assert.Equal(steps.Length + 1, attr.maxLevel);
		Assert.Equal(0, attr.upgradPrice);
		Assert.Equal(topHP, attr.curHP);
		Assert.Equal(attr.maxHP, attr.curHP);
	}

	// Each tier's target, text and price (AchievementPanelV2's collect raises the tier); satisfied
	// from its target on and never once the three are claimed; some counted from the state.
	[Fact]
	public void AchievementTiersAreSatisfiedAtTheirTargets()
	{
		AchievementsAttribute a = AchievementsConfig.GetAchievement(AchievementsAttribute.ACH_CONSUME_LOLIPOP);
		for (int tier = 0; tier < 3; tier++)
		{
			a.level = tier;
			a.SetDesp();
			Assert.Equal(new[] { 10000, 50000, 200000 }[tier], a.totalCount[tier]);
			Assert.Equal("累计消耗" + a.totalCount[tier] + "个棒棒糖", a.desp);
			Assert.Equal(new[] { 5, 10, 20 }[tier], a.price[tier]);
			a.currentCount = a.totalCount[tier] - 1;
			a.SaveAttribute();
			Assert.False(AchievementsConfig.hasCompleteTasks());
			a.currentCount++;
			a.SaveAttribute();
			Assert.Equal(new[] { a.id }, AchievementsConfig.GetCompleteAchievemtns().Select(x => x.id));
		}
		a.level = 3;
		a.currentCount = 1000000;
		a.SetDesp();
		Assert.False(a.IsSatisfied());
		Assert.Equal("累计消耗200000个棒棒糖", a.desp);

		// owning a second character reaches the first tier
		Assert.Equal(1, AchievementsConfig.GetAchievement(AchievementsAttribute.ACH_OWN_CHARACTER).currentCount);
		PlayerConfig.UnlockCharacter(2);
		Assert.True(AchievementsConfig.GetAchievement(AchievementsAttribute.ACH_OWN_CHARACTER).IsSatisfied());
	}

	// Five of the nine tasks a day, filling the activeness bar's 80; another task is not today's.
	// On the next calendar day they are drawn again from nothing done, the activeness goes back
	// to 0 and the boxes close.
	[Fact]
	public void DailyTasksAreDrawnAgainOnANewDay()
	{
		int[] ids = DailyTaskConfig.GetDailyTaskIDs();
		Assert.Equal(5, ids.Distinct().Count(i => i >= 1 && i <= 9));
		Assert.Equal(80, ids.Sum(i => DailyTaskConfig.GetDailyTask(i).activeness));
		Assert.Null(DailyTaskConfig.GetDailyTask(Enumerable.Range(1, 9).First(i => !ids.Contains(i))));
		DailyTaskAttribute t = DailyTaskConfig.GetDailyTask(ids[0]);
		t.currentCount = t.totalCount;
		t.iCollect = 1;
		t.SaveAttribute();
		GameData.ActivenessNum = 16;
		new ActivenessAttribute(0).OpenBox();

		PlayerPrefs.SetString(GameData.storeKeyPrefix + "dailytaskday", DateTime.Now.AddDays(-1).ToBinary().ToString());
		ids = DailyTaskConfig.GetDailyTaskIDs();
		Assert.All(ids, i => Assert.Equal((0, false), (DailyTaskConfig.GetDailyTask(i).currentCount, DailyTaskConfig.GetDailyTask(i).IsCollected())));
		Assert.Equal(0, GameData.ActivenessNum);
		Assert.False(new ActivenessAttribute(0).IsBoxOpened());
	}

	// A pet drawn is one not owned yet; once every pet is owned, one below its top level; with
	// all at the top, none.
	[Fact]
	public void ADrawGivesAPetNotOwnedOrOneBelowItsTopLevel()
	{
		List<int> owned = Enumerable.Range(0, 13).Where(i => i != 5).ToList();
		for (int n = 0; n < 300; n++)
		{
			Gacha_Return r = GachaConfig.Gacha(1, owned);
			Assert.True(r.gacha_type != RewardItemAttribute.DT_REWARD_PET || r.gacha_value == 5);
		}
		foreach (PetAttribute p in PlayerConfig.pets)
		{
			p.isLocked = false;
			p.level = p.id == 7 ? 3 : p.maxLevel;
		}
		owned = PlayerConfig.GetOwnedPetId();
		Assert.Equal(13, owned.Count);
		for (int n = 0; n < 300; n++)
		{
			Gacha_Return r = GachaConfig.Gacha(1, owned);
			Assert.True(r.gacha_type != RewardItemAttribute.DT_REWARD_PET || r.gacha_value == 7);
		}
		PlayerConfig.GetPet(7).level = 6;
		for (int n = 0; n < 300; n++)
			Assert.NotEqual(RewardItemAttribute.DT_REWARD_PET, GachaConfig.Gacha(1, owned).gacha_type);
	}

	/// <summary>Owned characters, their levels, transformation, pet levels, pet in use, user level,
	/// power-ups, an achievement's tier, a task collected, a box opened, a gift pack owned.</summary>
	static string Progress(int task)
	{
		return string.Join(" ", Owned(), string.Concat(PlayerConfig.players.Select(c => c.curLevel)), PlayerConfig.GetCharacter(0).isWulingUnLock,
			string.Concat(PlayerConfig.pets.Select(p => p.level)), PlayerConfig.iCurUsedPet, PlayerConfig.iUserLevel,
			string.Concat(Enumerable.Range(10, 5).Select(i => PlayerConfig.GetPowerupItem(i).count)),
			AchievementsConfig.GetAchievement(AchievementsAttribute.ACH_CONSUME_LOLIPOP).level, new DailyTaskAttribute(task).IsCollected(),
			new ActivenessAttribute(0).IsBoxOpened(), LibaoConfig.GetLibao(LibaoAttribute.LIBAO_PETS).owned);
	}

	// All of it through the calls the panels, the run and the payment callbacks make, read back
	// from the file for its user; another user sees none of it.
	[Fact]
	public void ProgressIsSavedForItsUserApartFromAnother()
	{
		LibaoConfig.GetLibao(LibaoAttribute.LIBAO_PETS).OnLibaoRecieved();
		PlayerConfig.UnlockCharacter(2);
		PlayerConfig.UpgradeCharacter(2, 3);
		PlayerConfig.GetCharacter(0).isWulingUnLock = true;
		PlayerConfig.GetPet(0).level = 6;
		PlayerConfig.iCurUsedPet = 2;
		PlayerConfig.iUserLevel = 7;
		PlayerConfig.SavePlayerConfig();
		AchievementsAttribute a = AchievementsConfig.GetAchievement(AchievementsAttribute.ACH_CONSUME_LOLIPOP);
		a.level = 3;
		a.SaveAttribute();
		int[] ids = DailyTaskConfig.GetDailyTaskIDs();
		DailyTaskAttribute t = DailyTaskConfig.GetDailyTask(ids[0]);
		t.iCollect = 1;
		t.SaveAttribute();
		new ActivenessAttribute(0).OpenBox();
		// power-up counts are saved at once
		PlayerConfig.UpdatePowerupItem(PowerupItemAttribute.POWERUP_KAIJUCHONGCI, 2);
		PlayerConfig.UpdatePowerupItem(PowerupItemAttribute.POWERUP_XUEPING, 1);

		string me = GameData.userId;
		Reopen("other" + me);
		Assert.Equal("0 111111 False 1000000000000 0 1 00000 0 False False False", Progress(ids[0]));
		Reopen(me);
		Assert.Equal("02 113111 True 6110100000000 2 7 20001 3 True True True", Progress(ids[0]));
		Assert.Equal(ids, DailyTaskConfig.GetDailyTaskIDs());
	}
}
