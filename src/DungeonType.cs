/// <summary>
/// Two dungeon modes: DT_Normal is 0 and DT_Challenge is 1.
/// </summary>
public enum DungeonType
{
	DT_Normal,
	DT_Challenge
}
