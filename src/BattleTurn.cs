/// <summary>
/// Battle turn kinds numbered 0 to 5, with BT_None last.
/// </summary>
public enum BattleTurn
{
	BT_Player,
	BT_Partner,
	BT_Enemy,
	BT_Skill,
	BT_DualCard,
	BT_None
}
