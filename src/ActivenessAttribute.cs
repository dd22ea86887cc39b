using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One of the five activeness boxes on the daily-task page (index 0 to 4). It can be opened once
/// the day's activeness reaches its threshold, and only once; DailyTaskConfig closes the boxes
/// again on a new day. The flag is kept under "&lt;prefix&gt;activenessbox&lt;index&gt;".
/// </summary>
public class ActivenessAttribute
{
	/// <summary>
	/// Per box: the activeness it needs (one daily task's 16 a box, up to the bar's 80) and its
	/// rewards as kind, count pairs (RewardItemAttribute kinds; a power-up's count is its id).
	/// </summary>
	private static int[] thresholds = new int[]{16, 32, 48, 64, 80};
	private static int[][] rewards = new int[][]{
		new int[]{RewardItemAttribute.DT_REWARD_LOLIPOP, 1000},
		new int[]{RewardItemAttribute.DT_REWARD_POWERUP, PowerupItemAttribute.POWERUP_CLEARENEMY},
		new int[]{RewardItemAttribute.DT_REWARD_GOLD, 5},
		new int[]{RewardItemAttribute.DT_REWARD_POWERUP, PowerupItemAttribute.POWERUP_XUEPING},
		new int[]{RewardItemAttribute.DT_REWARD_GOLD, 10, RewardItemAttribute.DT_REWARD_LOLIPOP, 3000}};

	private int index;

	public ActivenessAttribute(int index)
	{
		this.index = index;
	}

	public bool IsEnableOpen(int activeness)
	{
		return activeness >= thresholds[index];
	}

	public bool IsBoxOpened()
	{
		return PlayerPrefs.GetInt(GameData.storeKeyPrefix+"activenessbox"+index, 0) != 0;
	}

	public void OpenBox()
	{
		PlayerPrefs.SetInt(GameData.storeKeyPrefix+"activenessbox"+index, 1);
		PlayerPrefs.Save();
	}

	public List<RewardItemAttribute> GetRewards()
	{
		List<RewardItemAttribute> list = new List<RewardItemAttribute>();
		for(int i=0;i<rewards[index].Length;i+=2)
		{
			list.Add(new RewardItemAttribute(rewards[index][i], rewards[index][i+1]));
		}
		return list;
	}

	public static void CloseBoxes()
	{
		for(int i=0;i<thresholds.Length;i++)
		{
			PlayerPrefs.SetInt(GameData.storeKeyPrefix+"activenessbox"+i, 0);
		}
	}
}
