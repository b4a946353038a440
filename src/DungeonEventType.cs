/// <summary>
/// Dungeon event kinds, implicitly numbered 0 to 17 in declared order, ending with ET_Invalid.
/// </summary>
public enum DungeonEventType
{
	ET_Monster,
	ET_MonsterRare,
	ET_MonsterBoss,
	ET_Box,
	ET_BoxRare,
	ET_BoxMimic,
	ET_BoxMimicPlus,
	ET_Camp,
	ET_Love,
	ET_Heal,
	ET_HealFull,
	ET_Gold,
	ET_Exp,
	ET_Crystal,
	ET_Charge,
	ET_Booster,
	ET_Item,
	ET_Invalid
}
