using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The gold-egg draw (50 eggs, or 450 for ten, in the shop). A draw picks one row of the table at
/// random by its weight and returns its reward; the reward panel that shows it grants it, as it
/// grants every Gacha_Return.
/// </summary>
public class GachaConfig
{
	/// <summary>
	/// Weight, kind, count (a power-up's count is its id; a pet's is chosen at the draw). The
	/// weights add up to 100.
	/// </summary>
	private static int[,] table = new int[,]{
		{25, RewardItemAttribute.DT_REWARD_LOLIPOP, 500},
		{10, RewardItemAttribute.DT_REWARD_LOLIPOP, 2000},
		{15, RewardItemAttribute.DT_REWARD_GOLD, 5},
		{5, RewardItemAttribute.DT_REWARD_GOLD, 20},
		{12, RewardItemAttribute.DT_REWARD_POWERUP, PowerupItemAttribute.POWERUP_CLEARENEMY},
		{12, RewardItemAttribute.DT_REWARD_POWERUP, PowerupItemAttribute.POWERUP_XUEPING},
		{8, RewardItemAttribute.DT_REWARD_POWERUP, PowerupItemAttribute.POWERUP_KAIJUCHONGCI},
		{8, RewardItemAttribute.DT_REWARD_HUDIEJIE, 1},
		{5, RewardItemAttribute.DT_REWARD_PET, 0}};

	/// <summary>
	/// type is the draw's kind; the shop's gold-egg draw, 1, is the only one. A pet drawn is one
	/// the player does not own yet, or any pet (one level up) once he owns them all.
	/// </summary>
	public static Gacha_Return Gacha(int type, List<int> ownedPets)
	{
		int roll = Random.Range(0, 100);
		int row = 0;
		while(roll >= table[row, 0])
		{
			roll -= table[row, 0];
			row++;
		}
		Gacha_Return r = new Gacha_Return();
		r.gacha_type = table[row, 1];
		r.gacha_value = table[row, 2];
		if(r.gacha_type == RewardItemAttribute.DT_REWARD_PET)
		{
			List<int> pets = new List<int>();
			for(int i=0;i<PlayerConfig.pets.Length;i++)
			{
				if(!ownedPets.Contains(i))
					pets.Add(i);
			}
			r.gacha_value = pets.Count > 0 ? pets[Random.Range(0, pets.Count)] : Random.Range(0, PlayerConfig.pets.Length);
		}
		return r;
	}
}
