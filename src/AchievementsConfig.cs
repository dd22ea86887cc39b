using System.Collections.Generic;

/// <summary>
/// The eighteen achievements. Each GetAchievement reads the achievement afresh from PlayerPrefs
/// for the current user; change it and call SaveAttribute to keep the change.
/// </summary>
public class AchievementsConfig
{
	public const int ACHIEVEMENT_NUM = 18;

	public static AchievementsAttribute GetAchievement(int id)
	{
		return new AchievementsAttribute(id);
	}

	/// <summary>
	/// The achievements with a tier reached and not claimed yet.
	/// </summary>
	public static List<AchievementsAttribute> GetCompleteAchievemtns()
	{
		List<AchievementsAttribute> list = new List<AchievementsAttribute>();
		for(int i=1;i<=ACHIEVEMENT_NUM;i++)
		{
			AchievementsAttribute a = GetAchievement(i);
			if(a.IsSatisfied())
				list.Add(a);
		}
		return list;
	}

	public static bool hasCompleteTasks()
	{
		return GetCompleteAchievemtns().Count > 0;
	}
}
