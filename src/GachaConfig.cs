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
	/// the player does not own yet or, once he owns them all, one below its top level (the reward
	/// panel raises it a level); with every pet at the top, the first row is given instead.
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
			foreach(PetAttribute pet in PlayerConfig.pets)
			{
				if(ownedPets.Count == PlayerConfig.pets.Length ? pet.level < pet.maxLevel : !ownedPets.Contains(pet.id))
					pets.Add(pet.id);
			}
			if(pets.Count > 0)
				r.gacha_value = pets[Random.Range(0, pets.Count)];
			else
			{
				r.gacha_type = table[0, 1];
				r.gacha_value = table[0, 2];
			}
		}
		return r;
	}
}
