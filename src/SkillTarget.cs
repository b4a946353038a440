/// <summary>
/// Who a skill acts on, parsed by name from the Target cell of the skill tables. Player, Partner
/// and Enemy are the three fighters (an enemy's self-buff targets Enemy), All is the player and
/// the partner together, Hand the player's cards, Dungeon the road ahead and Box the reward box.
/// </summary>
public enum SkillTarget
{
	None,
	Player,
	Partner,
	Enemy,
	All,
	Hand,
	Dungeon,
	Box
}
