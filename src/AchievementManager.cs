/*
 * Keeps a running progress count per achievement type in memory. Each update adds to the stored
 * count, and a type never updated reads as 0.
 */
using System.Collections.Generic;
using EldaTor;

public class AchievementManager
{
	private Dictionary<DefConst.AchievementType, int> _progress = new Dictionary<DefConst.AchievementType, int>();

	public void UpdateAchievement(DefConst.AchievementType type, int addCount, int param)
	{
		_progress[type] = GetProgress(type) + addCount;
	}

	public int GetProgress(DefConst.AchievementType type)
	{
		return _progress.ContainsKey(type) ? _progress[type] : 0;
	}
}
