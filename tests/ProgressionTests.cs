using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The progression model through the calls the panels make on it (MainPanel's unlock and upgrade,
/// PetGalleryPanelV2's upgrade, AchievementPanelV2's collect, the shop's draw, the payment callbacks'
/// gift packs), each read back from the saved file for its user and apart from another user.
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

	/// <summary>Another user sees none of this one's progress; then this one's comes back from the file.</summary>
	static void ReopenViaOtherUser(Action otherSees)
	{
		string me = GameData.userId;
		Reopen("other" + me);
		otherSees();
		Reopen(me);
	}

	static string Owned() { return string.Concat(Enumerable.Range(0, 6).Where(i => PlayerConfig.bPlayerOwned[i])); }

	/// <summary>The reward panel as the shop and the task panel fill it, confirmed by its button.</summary>
	static void Confirm(params Gacha_Return[] rewards)
	{
		GameObject go = NGUITools.AddChild(GameObject.Find("UI Root"), (GameObject)Resources.Load("UI/MainsceneV2/Reward Panel V2"));
		RewardPanelV2 panel = go.GetComponent<RewardPanelV2>();
		foreach (Gacha_Return r in rewards)
			panel.AddData(r);
		panel.UpdatePanel(4);
		go.transform.FindChild("Button").gameObject.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
		EngineLoop.Frame();
	}

	[Theory]
	[InlineData(0, G, 0, 3, new[] { 3000, 15000, 30000, 50 })]
	[InlineData(1, R, 6, 4, new[] { 2000, 6000, 15000, 25 })]
	[InlineData(2, G, 90, 4, new[] { 3000, 8000, 18000, 30 })]
	[InlineData(3, L, 30000, 4, new[] { 2000, 6000, 12000, 40 })]
	[InlineData(4, R, 10, 5, new[] { 2000, 6000, 12000, 30 })]
	[InlineData(5, R, 28, 5, new int[0])]
	public void CharacterIsUnlockedAndUpgradedToItsTopLevelStepByStep(int id, int ownType, int ownPrice, int topHP, int[] steps)
	{
		GameData.LolipopNum = 100000;
		GameData.GoldEggNum = 500;
		CharacterAttribute attr = PlayerConfig.GetCharacter(id);
		Assert.Equal(ownType, attr.ownPriceType);
		Assert.Equal(ownPrice, attr.ownPrice);
		Assert.Equal(id == 0, PlayerConfig.bPlayerOwned[id]);
		if (ownType != R && id != 0)
		{
			// MainPanel.OnUnlockBtnClick
			if (ownType == G) GameData.GoldEggNum -= attr.ownPrice; else GameData.LolipopNum -= attr.ownPrice;
			PlayerConfig.bPlayerOwned[id] = true;
			PlayerConfig.UnlockCharacter(id);
			PlayerConfig.SavePlayerConfig();
		}
		else if (ownType == R)
		{
			// MainPanel.OnPaySuccess for the character's product (106, 107, 108)
			PlayerConfig.bPlayerOwned[id] = true;
			attr.isLocked = false;
			attr.curLevel = 1;
			PlayerConfig.SaveCharactersConfig();
		}
		Assert.False(attr.isLocked);
		Assert.Equal(500 - (ownType == G ? ownPrice : 0), GameData.GoldEggNum);

		for (int k = 0; k < steps.Length; k++)
		{
			// MainPanel.OnUpgradeButtonClick
			attr = PlayerConfig.GetCharacter(id);
			CharacterAttribute up = PlayerConfig.GetCharacterAttribute(attr.id, attr.curLevel);
			Assert.Equal(steps[k], up.upgradPrice);
			Assert.Equal(k == steps.Length - 1 ? G : L, up.upgradePriceType);
			if (up.upgradePriceType == L)
				GameData.LolipopNum -= up.upgradPrice;
			else
				GameData.GoldEggNum -= up.upgradPrice;
			PlayerConfig.UpgradeCharacter(up.id, up.curLevel + 1);
			PlayerConfig.SavePlayerConfig();
			Assert.Equal(k + 2, attr.curLevel);
		}
		Assert.Equal(steps.Length + 1, attr.maxLevel);
		Assert.Equal(0, attr.upgradPrice);
		Assert.Equal(topHP, attr.curHP);
		Assert.Equal(attr.maxHP, attr.curHP);
		Assert.Equal(100000 - (ownType == L ? ownPrice : 0) - steps.Take(Math.Max(0, steps.Length - 1)).Sum(), GameData.LolipopNum);
		Assert.Equal(500 - (ownType == G ? ownPrice : 0) - steps.LastOrDefault(), GameData.GoldEggNum);

		ReopenViaOtherUser(() => Assert.Equal("0", Owned()));
		Assert.True(PlayerConfig.bPlayerOwned[id]);
		Assert.Equal(steps.Length + 1, PlayerConfig.GetCharacter(id).curLevel);
	}

	[Fact]
	public void MaxUpgradePaymentUnlocksTheCharacterAtItsTopLevel()
	{
		// ResultAdventureSceneUI.OnPaySuccess("111") on a character not owned
		CharacterAttribute item = PlayerConfig.GetCharacter(4);
		Assert.True(item.isLocked);
		item.isLocked = false;
		item.curLevel = item.maxLevel;
		PlayerConfig.SaveCharactersConfig();

		ReopenViaOtherUser(() => Assert.True(PlayerConfig.GetCharacter(4).isLocked));
		Assert.Equal("04", Owned());
		Assert.Equal(5, PlayerConfig.GetCharacter(4).curLevel);
	}

	[Fact]
	public void PetIsUpgradedStepByStepToItsTopLevel()
	{
		GameData.LolipopNum = 30000;
		GameData.GoldEggNum = 100;
		Assert.Equal(new List<int> { 0 }, PlayerConfig.GetOwnedPetId());
		Assert.True(PlayerConfig.GetPet(3).isLocked);
		Assert.Equal(0, PlayerConfig.GetPet(3).level);
		int[] steps = { 500, 1500, 5000, 20000, 30 };
		PetAttribute pet = PlayerConfig.GetPet(0);
		for (int k = 0; k < steps.Length; k++)
		{
			// PetGalleryPanelV2.OnPetUpgradeBtnClick
			Assert.Equal(k + 1, pet.level);
			Assert.Equal(steps[k], pet.upgradPrice);
			Assert.Equal(k == steps.Length - 1 ? G : L, pet.upgradePriceType);
			if (pet.upgradePriceType == L)
				GameData.LolipopNum -= pet.upgradPrice;
			else
				GameData.GoldEggNum -= pet.upgradPrice;
			pet.level++;
			PlayerConfig.SavePlayerConfig();
		}
		Assert.Equal(6, pet.maxLevel);
		Assert.Equal(pet.maxLevel, pet.level);
		Assert.Equal(0, pet.upgradPrice);
		Assert.Equal(3000, GameData.LolipopNum);
		Assert.Equal(70, GameData.GoldEggNum);
		// the loading tip: the penguin at its top level gives up to 20 gold eggs
		Assert.Equal(20f, pet.getcurBufValue(pet.bufType));

		ReopenViaOtherUser(() => Assert.Equal(1, PlayerConfig.GetPet(0).level));
		Assert.Equal(6, PlayerConfig.GetPet(0).level);
		Assert.Equal(new List<int> { 0 }, PlayerConfig.GetOwnedPetId());
	}

	[Fact]
	public void PowerupCountsAreKeptPerItemAndSavedAtOnce()
	{
		int[] ids = { PowerupItemAttribute.POWERUP_KAIJUCHONGCI, PowerupItemAttribute.POWERUP_SIWANGCHONGCI,
			PowerupItemAttribute.POWERUP_EXTRABLOOD, PowerupItemAttribute.POWERUP_CLEARENEMY, PowerupItemAttribute.POWERUP_XUEPING };
		Assert.All(ids, id => Assert.Equal(0, PlayerConfig.GetPowerupItem(id).count));
		// two bought in the shop, one given for the tutorial, then used in a run (GameGUI)
		for (int n = 0; n < 2; n++)
			PlayerConfig.UpdatePowerupItem(ids[0], PlayerConfig.GetPowerupItem(ids[0]).count + 1);
		PlayerConfig.UpdatePowerupItem(ids[3], 1);
		PlayerConfig.UpdatePowerupItem(ids[4], 1);
		PlayerConfig.UpdatePowerupItem(ids[3], PlayerConfig.GetPowerupItem(ids[3]).count - 1);

		ReopenViaOtherUser(() => Assert.Equal(0, PlayerConfig.GetPowerupItem(ids[0]).count));
		Assert.Equal(new[] { 2, 0, 0, 0, 1 }, ids.Select(id => PlayerConfig.GetPowerupItem(id).count));
	}

	[Fact]
	public void AchievementIsSatisfiedAtItsTargetAndEachTierCollectedOnce()
	{
		int id = AchievementsAttribute.ACH_CONSUME_LOLIPOP;
		int[] paid = new int[3];
		for (int tier = 0; tier < 3; tier++)
		{
			AchievementsAttribute a = AchievementsConfig.GetAchievement(id);
			a.SetDesp();
			Assert.Equal(new[] { 10000, 50000, 200000 }[tier], a.totalCount[tier]);
			Assert.Equal("累计消耗" + a.totalCount[tier] + "个棒棒糖", a.desp);
			a.currentCount += a.totalCount[tier] - 1;
			a.SaveAttribute();
			Assert.False(AchievementsConfig.GetAchievement(id).IsSatisfied());
			Assert.False(AchievementsConfig.hasCompleteTasks());
			a.currentCount++;
			a.SaveAttribute();
			Assert.Equal(new[] { id }, AchievementsConfig.GetCompleteAchievemtns().Select(x => x.id));

			// AchievementPanelV2's collect
			a = AchievementsConfig.GetAchievement(id);
			paid[tier] = a.price[a.level];
			a.level++;
			a.currentCount = 0;
			a.SaveAttribute();
			Assert.False(AchievementsConfig.hasCompleteTasks());
		}
		Assert.Equal(new[] { 5, 10, 20 }, paid);
		AchievementsAttribute done = AchievementsConfig.GetAchievement(id);
		done.currentCount = 1000000;
		done.SetDesp();
		Assert.False(done.IsSatisfied());
		Assert.Equal("累计消耗200000个棒棒糖", done.desp);

		// counted from the state: owning a second character reaches the first tier
		Assert.Equal(1, AchievementsConfig.GetAchievement(AchievementsAttribute.ACH_OWN_CHARACTER).currentCount);
		PlayerConfig.UnlockCharacter(2);
		Assert.True(AchievementsConfig.GetAchievement(AchievementsAttribute.ACH_OWN_CHARACTER).IsSatisfied());

		ReopenViaOtherUser(() => Assert.Equal(0, AchievementsConfig.GetAchievement(id).level));
		Assert.Equal(3, AchievementsConfig.GetAchievement(id).level);
	}

	[Fact]
	public void DailyTasksAreSatisfiedCollectedAndDrawnAgainOnANewDay()
	{
		int[] ids = DailyTaskConfig.GetDailyTaskIDs();
		Assert.Equal(5, ids.Distinct().Count(i => i >= 1 && i <= 9));
		// five tasks a day fill the activeness bar of 80 and reach the last box
		Assert.Equal(80, ids.Sum(i => DailyTaskConfig.GetDailyTask(i).activeness));
		Assert.True(new ActivenessAttribute(4).IsEnableOpen(80));
		Assert.Null(DailyTaskConfig.GetDailyTask(Enumerable.Range(1, 9).First(i => !ids.Contains(i))));

		DailyTaskAttribute t = DailyTaskConfig.GetDailyTask(ids[0]);
		t.currentCount += t.totalCount - 1;
		t.SaveAttribute();
		Assert.False(DailyTaskConfig.HasCompleteTasks());
		t.currentCount++;
		t.SaveAttribute();
		Assert.Equal(new[] { ids[0] }, DailyTaskConfig.GetCompleteTask().Select(x => x.id));
		// AchievementPanelV2's collect, then its reward's activeness, and the first box opened
		t.iCollect = 1;
		t.SaveAttribute();
		Assert.False(DailyTaskConfig.HasCompleteTasks());
		Assert.True(DailyTaskConfig.GetDailyTask(ids[0]).IsCollected());
		GameData.ActivenessNum += t.activeness;
		new ActivenessAttribute(0).OpenBox();

		ReopenViaOtherUser(() => Assert.False(new ActivenessAttribute(0).IsBoxOpened()));
		Assert.Equal(ids, DailyTaskConfig.GetDailyTaskIDs());
		Assert.True(DailyTaskConfig.GetDailyTask(ids[0]).IsCollected());
		Assert.True(new ActivenessAttribute(0).IsBoxOpened());

		// the next calendar day
		PlayerPrefs.SetString(GameData.storeKeyPrefix + "dailytaskday", DateTime.Now.AddDays(-1).ToBinary().ToString());
		ids = DailyTaskConfig.GetDailyTaskIDs();
		Assert.All(ids, i => Assert.Equal((0, false), (DailyTaskConfig.GetDailyTask(i).currentCount, DailyTaskConfig.GetDailyTask(i).IsCollected())));
		Assert.Equal(0, GameData.ActivenessNum);
		Assert.False(new ActivenessAttribute(0).IsBoxOpened());

		// the refresh button draws again from nothing done, and keeps the day's activeness
		DailyTaskAttribute u = DailyTaskConfig.GetDailyTask(ids[0]);
		u.currentCount = u.totalCount;
		u.SaveAttribute();
		GameData.ActivenessNum = 32;
		DailyTaskConfig.ResetDailyTasks();
		Assert.All(DailyTaskConfig.GetDailyTaskIDs(), i => Assert.Equal(0, DailyTaskConfig.GetDailyTask(i).currentCount));
		Assert.Equal(32, GameData.ActivenessNum);
	}

	[Theory]
	[InlineData(0, 0)]
	[InlineData(15, 0)]
	[InlineData(16, 1)]
	[InlineData(47, 2)]
	[InlineData(64, 4)]
	[InlineData(80, 5)]
	public void ActivenessBoxesCanBeOpenedFromTheirThresholds(int activeness, int openable)
	{
		Assert.Equal(Enumerable.Range(0, 5).Select(i => i < openable), Enumerable.Range(0, 5).Select(i => new ActivenessAttribute(i).IsEnableOpen(activeness)));
	}

	[Fact]
	public void ActivenessBoxIsOpenedOnceAndGrantsItsRewards()
	{
		// AchievementPanelV2.OnActiveBoxClick for Box2 and Box5
		int eggs = GameData.GoldEggNum, lolis = GameData.LolipopNum;
		foreach (int i in new[] { 1, 4 })
		{
			ActivenessAttribute box = new ActivenessAttribute(i);
			Assert.False(box.IsBoxOpened());
			box.OpenBox();
			Assert.True(new ActivenessAttribute(i).IsBoxOpened());
			Confirm(box.GetRewards().Select(r => new Gacha_Return { gacha_type = r.rewardType, gacha_value = r.rewardCount }).ToArray());
		}
		Assert.Equal(1, PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_CLEARENEMY).count);
		Assert.Equal(eggs + 10, GameData.GoldEggNum);
		Assert.Equal(lolis + 3000, GameData.LolipopNum);
		Assert.False(new ActivenessAttribute(0).IsBoxOpened());
	}

	[Theory]
	[InlineData(LibaoAttribute.LIBAO_SUPER, 0, 0, "01234", "0", 0, 0)]
	[InlineData(LibaoAttribute.LIBAO_RES, 268, 20000, "0", "0", 0, 0)]
	[InlineData(LibaoAttribute.LIBAO_XINSHOU, 0, 2000, "0", "0", 3, 3)]
	[InlineData(LibaoAttribute.LIBAO_SHOUCHONG, 0, 5000, "0", "03", 0, 0)]
	[InlineData(LibaoAttribute.LIBAO_PETS, 0, 0, "0", "0124", 0, 0)]
	[InlineData(LibaoAttribute.LIBAO_POWERUPS, 0, 0, "0", "0", 5, 5)]
	[InlineData(LibaoAttribute.LIBAO_DAIMENG, 0, 0, "013", "0", 0, 0)]
	[InlineData(LibaoAttribute.LIBAO_ZHUANGB, 0, 0, "024", "0", 0, 0)]
	public void GiftPackReceivedAddsItsContentsAndIsOwned(int id, int eggs, int lolis, string chars, string pets, int clear, int xueping)
	{
		int eggs0 = GameData.GoldEggNum, lolis0 = GameData.LolipopNum;
		Assert.False(LibaoConfig.GetLibao(id).owned);
		// the payment callbacks (MainPanel, ShopPanelV2, PetPanelV2, GameGUI, ResultAdventureSceneUI)
		LibaoConfig.GetLibao(id).OnLibaoRecieved();

		ReopenViaOtherUser(() => Assert.False(LibaoConfig.GetLibao(id).owned));
		Assert.True(LibaoConfig.GetLibao(id).owned);
		Assert.Equal(eggs0 + eggs, GameData.GoldEggNum);
		Assert.Equal(lolis0 + lolis, GameData.LolipopNum);
		Assert.Equal(chars, Owned());
		Assert.Equal(pets, string.Concat(PlayerConfig.GetOwnedPetId()));
		Assert.All(PlayerConfig.GetOwnedPetId(), p => Assert.Equal(1, PlayerConfig.GetPet(p).level));
		Assert.Equal(clear, PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_CLEARENEMY).count);
		Assert.Equal(xueping, PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_XUEPING).count);
	}

	[Fact]
	public void MainMenuOffersTheNewbiePackThenTheSuperUnlockThenTheResourcePack()
	{
		Assert.Equal(LibaoAttribute.LIBAO_XINSHOU, LibaoConfig.GetLibaoIDForMainPanel());
		LibaoConfig.GetLibao(LibaoAttribute.LIBAO_XINSHOU).OnLibaoRecieved();
		Assert.Equal(LibaoAttribute.LIBAO_SUPER, LibaoConfig.GetLibaoIDForMainPanel());
		LibaoConfig.GetLibao(LibaoAttribute.LIBAO_SUPER).OnLibaoRecieved();
		Assert.Equal(LibaoAttribute.LIBAO_RES, LibaoConfig.GetLibaoIDForMainPanel());
	}

	[Fact]
	public void DrawGrantsWhatItReturns()
	{
		int[] kinds = { RewardItemAttribute.DT_REWARD_GOLD, RewardItemAttribute.DT_REWARD_LOLIPOP, RewardItemAttribute.DT_REWARD_POWERUP,
			RewardItemAttribute.DT_REWARD_HUDIEJIE, RewardItemAttribute.DT_REWARD_PET };
		for (int n = 0; n < 40; n++)
		{
			// ShopPanelV2.OnChoujiangBtnClick, then the reward panel's confirm
			List<int> owned = PlayerConfig.GetOwnedPetId();
			Gacha_Return r = GachaConfig.Gacha(1, owned);
			Assert.Contains(r.gacha_type, kinds);
			int eggs = GameData.GoldEggNum, lolis = GameData.LolipopNum, bows = GameData.HudiejieNum;
			int count = r.gacha_type == kinds[2] ? PlayerConfig.GetPowerupItem(r.gacha_value).count : 0;
			if (r.gacha_type == kinds[4])
				Assert.DoesNotContain(r.gacha_value, owned);
			Confirm(r);
			Assert.Equal(eggs + (r.gacha_type == kinds[0] ? r.gacha_value : 0), GameData.GoldEggNum);
			Assert.Equal(lolis + (r.gacha_type == kinds[1] ? r.gacha_value : 0), GameData.LolipopNum);
			Assert.Equal(bows + (r.gacha_type == kinds[3] ? r.gacha_value : 0), GameData.HudiejieNum);
			if (r.gacha_type == kinds[2])
				Assert.Equal(count + 1, PlayerConfig.GetPowerupItem(r.gacha_value).count);
			if (r.gacha_type == kinds[4])
				Assert.Equal(1, PlayerConfig.GetPet(r.gacha_value).level);
		}
	}

	[Fact]
	public void OnceEveryPetIsOwnedADrawRaisesOnlyOneBelowItsTopLevel()
	{
		foreach (PetAttribute p in PlayerConfig.pets)
		{
			p.isLocked = false;
			p.level = p.id == 7 ? 3 : p.maxLevel;
		}
		List<int> owned = PlayerConfig.GetOwnedPetId();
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

	[Fact]
	public void PetInUseUserLevelAndTransformationAreKeptPerUser()
	{
		// the pets pack, then PetPanelV2.OnPetItemClick, RewardPanelV2's level up and GameGUI's "123"
		LibaoConfig.GetLibao(LibaoAttribute.LIBAO_PETS).OnLibaoRecieved();
		PlayerConfig.iCurUsedPet = 2;
		PlayerConfig.SavePetConfig();
		PlayerConfig.iUserLevel = 7;
		PlayerConfig.SavePlayerConfig();
		PlayerConfig.GetCharacter(0).isWulingUnLock = true;
		PlayerConfig.SaveCharactersConfig();

		ReopenViaOtherUser(() => Assert.Equal((0, 1, false), (PlayerConfig.iCurUsedPet, PlayerConfig.iUserLevel, PlayerConfig.GetCharacter(0).isWulingUnLock)));
		Assert.Equal((2, 7, true), (PlayerConfig.iCurUsedPet, PlayerConfig.iUserLevel, PlayerConfig.GetCharacter(0).isWulingUnLock));
	}
}
