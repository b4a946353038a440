namespace Game
{
	/// <summary>
	/// The job table's row names in ID order; ToString of a member is the row key.
	/// </summary>
	public enum Jobs
	{
		DungeonExplorer,
		HolyGuardian,
		SwordDancer,
		TreasureHunter
	}
}
