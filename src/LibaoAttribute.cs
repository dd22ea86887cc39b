using UnityEngine;

/// <summary>
/// One gift pack. The ids follow the payment codes the panels send for them, 115 to 122. A pack
/// received grants its contents and is marked owned, saved under "&lt;prefix&gt;libao&lt;id&gt;".
/// </summary>
public class LibaoAttribute
{
	public const int LIBAO_SUPER = 0;
	public const int LIBAO_RES = 1;
	public const int LIBAO_XINSHOU = 2;
	public const int LIBAO_SHOUCHONG = 3;
	public const int LIBAO_PETS = 4;
	public const int LIBAO_POWERUPS = 5;
	public const int LIBAO_DAIMENG = 6;
	public const int LIBAO_ZHUANGB = 7;

	/// <summary>
	/// Per pack, its contents as amount, kind pairs like GameData.dailyAwardBonus: the kind is a
	/// RewardItemAttribute.DT_REWARD_* or a power-up id; for a character or a pet the amount is
	/// its id. Super unlock: the four characters sold (zzx is owned); resource: the 268 eggs that
	/// its 18 yuan buy in the shop, and lolipops; newbie (0.1 yuan): a few of each power-up in a
	/// run; first purchase: the pet Lili (as the loading tip says); pets: Captain Shark, Miemie
	/// and pet 5; power-ups: clear-enemy and blood bottles; Daimeng: xdd and feifei; Zhuangb: bobi
	/// and crq (as MainPanel's payment callbacks grant them).
	/// </summary>
	private static int[][] contents = new int[][]{
		new int[]{1, RewardItemAttribute.DT_REWARD_CHARACTER, 2, RewardItemAttribute.DT_REWARD_CHARACTER, 3, RewardItemAttribute.DT_REWARD_CHARACTER, 4, RewardItemAttribute.DT_REWARD_CHARACTER},
		new int[]{268, RewardItemAttribute.DT_REWARD_GOLD, 20000, RewardItemAttribute.DT_REWARD_LOLIPOP},
		new int[]{3, PowerupItemAttribute.POWERUP_CLEARENEMY, 3, PowerupItemAttribute.POWERUP_XUEPING, 2000, RewardItemAttribute.DT_REWARD_LOLIPOP},
		new int[]{3, RewardItemAttribute.DT_REWARD_PET, 5000, RewardItemAttribute.DT_REWARD_LOLIPOP},
		new int[]{1, RewardItemAttribute.DT_REWARD_PET, 2, RewardItemAttribute.DT_REWARD_PET, 4, RewardItemAttribute.DT_REWARD_PET},
		new int[]{5, PowerupItemAttribute.POWERUP_CLEARENEMY, 5, PowerupItemAttribute.POWERUP_XUEPING},
		new int[]{3, RewardItemAttribute.DT_REWARD_CHARACTER, 1, RewardItemAttribute.DT_REWARD_CHARACTER},
		new int[]{2, RewardItemAttribute.DT_REWARD_CHARACTER, 4, RewardItemAttribute.DT_REWARD_CHARACTER}};

	public int id;
	public bool owned;

	public LibaoAttribute(int id)
	{
		this.id = id;
		owned = PlayerPrefs.GetInt(GameData.storeKeyPrefix+"libao"+id, 0) != 0;
	}

	public void OnLibaoRecieved()
	{
		for(int i=0;i<contents[id].Length;i+=2)
		{
			Grant(contents[id][i], contents[id][i+1]);
		}
		owned = true;
		PlayerPrefs.SetInt(GameData.storeKeyPrefix+"libao"+id, 1);
		PlayerConfig.SavePlayerConfig();
	}

	/// <summary>
	/// A pet granted is unlocked, or one level up when owned already, as RewardPanelV2 grants one.
	/// </summary>
	private static void Grant(int amount, int kind)
	{
		if(kind == RewardItemAttribute.DT_REWARD_GOLD)
		{
			GameData.GoldEggNum += amount;
		}
		else if(kind == RewardItemAttribute.DT_REWARD_LOLIPOP)
		{
			GameData.LolipopNum += amount;
		}
		else if(kind == RewardItemAttribute.DT_REWARD_CHARACTER)
		{
			PlayerConfig.UnlockCharacter(amount);
		}
		else if(kind == RewardItemAttribute.DT_REWARD_PET)
		{
			PetAttribute pet = PlayerConfig.GetPet(amount);
			pet.isLocked = false;
			pet.level = System.Math.Min(pet.level+1, pet.maxLevel);
		}
		else
		{
			PlayerConfig.UpdatePowerupItem(kind, PlayerConfig.GetPowerupItem(kind).count+amount);
		}
	}
}
