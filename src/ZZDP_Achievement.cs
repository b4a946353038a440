using UnityEngine;

/// <summary>
/// One achievement: a name, the store ID it reports under and the condition that unlocks it. It is
/// checked only when CheckConditions runs, and stays achieved once its condition has held.
/// </summary>
public class ZZDP_Achievement
{
	private string name;
	private string id;
	private ZZDP_Condition condition;
	private bool isAchieved;

	public ZZDP_Achievement(string _name, string _id, ZZDP_Condition _condition)
	{
		name = _name;
		id = _id;
		condition = _condition;
		isAchieved = false;
	}

	public string Name
	{
		get { return name; }
		set { name = value; }
	}

	public string ID
	{
		get { return id; }
		set { id = value; }
	}

	public ZZDP_Condition Condition
	{
		get { return condition; }
		set { condition = value; }
	}

	public bool IsAchieved
	{
		get { return isAchieved; }
		set { isAchieved = value; }
	}

	/// <summary>
	/// Compares the game's achievement counters with the condition. The first time it holds the
	/// achievement is marked achieved and its store ID is logged; the store is a sign-in service,
	/// so the report goes no further than the log line.
	/// </summary>
	public void CheckConditions()
	{
		if(IsAchieved) return;

		ZZDP_Achievements achievements = ZZGlobalSingletonData<ZZDP_Game>.Instance.achievements;
		if(Condition.IsMet(achievements.CustomValues) == false) return;

		IsAchieved = true;
		Debug.Log("Achievement " + Name + " unlocked: report " + ID);
	}
}
