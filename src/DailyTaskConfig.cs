using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Today's daily tasks: TASKS_PER_DAY of the nine, drawn at random. On a new calendar day, or when
/// GameData.bResetDailyTask is set, they are drawn again, the activeness goes back to 0 and the
/// activeness boxes close. Kept under "&lt;prefix&gt;dailytaskids" and "&lt;prefix&gt;dailytaskday",
/// the day as DateTime.ToBinary text like GameData's login time.
/// </summary>
public class DailyTaskConfig
{
	public const int TASKS_PER_DAY = 5;

	public static int[] GetDailyTaskIDs()
	{
		string day = PlayerPrefs.GetString(GameData.storeKeyPrefix+"dailytaskday", string.Empty);
		if(GameData.bResetDailyTask || day.Length == 0 || System.DateTime.FromBinary(long.Parse(day)).Date != System.DateTime.Today)
		{
			GameData.bResetDailyTask = false;
			PlayerPrefs.SetString(GameData.storeKeyPrefix+"dailytaskday", System.DateTime.Now.ToBinary().ToString());
			GameData.ActivenessNum = 0;
			ActivenessAttribute.CloseBoxes();
			ResetDailyTasks();
		}
		string[] s = PlayerPrefs.GetString(GameData.storeKeyPrefix+"dailytaskids", string.Empty).Split('|');
		int[] ids = new int[s.Length];
		for(int i=0;i<s.Length;i++)
		{
			ids[i] = System.Convert.ToInt32(s[i]);
		}
		return ids;
	}

	/// <summary>
	/// The task read afresh for the current user, or null when it is not one of today's.
	/// </summary>
	public static DailyTaskAttribute GetDailyTask(int id)
	{
		if(System.Array.IndexOf(GetDailyTaskIDs(), id) < 0)
			return null;
		return new DailyTaskAttribute(id);
	}

	/// <summary>
	/// Draws today's tasks again, each from nothing done.
	/// </summary>
	public static void ResetDailyTasks()
	{
		List<int> all = new List<int>();
		for(int i=1;i<=DailyTaskAttribute.TASK_NUM;i++)
		{
			all.Add(i);
		}
		int[] ids = new int[TASKS_PER_DAY];
		for(int i=0;i<ids.Length;i++)
		{
			int k = Random.Range(0, all.Count);
			ids[i] = all[k];
			all.RemoveAt(k);
			DailyTaskAttribute task = new DailyTaskAttribute(ids[i]);
			task.currentCount = 0;
			task.iCollect = 0;
			task.SaveAttribute();
		}
		PlayerPrefs.SetString(GameData.storeKeyPrefix+"dailytaskids", string.Join("|", ids));
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Today's tasks that are done and not collected yet.
	/// </summary>
	public static List<DailyTaskAttribute> GetCompleteTask()
	{
		List<DailyTaskAttribute> list = new List<DailyTaskAttribute>();
		foreach(int id in GetDailyTaskIDs())
		{
			DailyTaskAttribute task = new DailyTaskAttribute(id);
			if(task.IsSatisfied() && !task.IsCollected())
				list.Add(task);
		}
		return list;
	}

	public static bool HasCompleteTasks()
	{
		return GetCompleteTask().Count > 0;
	}
}
