/// <summary>
/// Where a saved game continues; GM_Camp (also a game not set yet) is the default.
/// </summary>
public enum GameMode
{
	GM_Camp,
	GM_Battle,
	GM_Box,
	GM_Dungeon,
	GM_DungeonResult
}
