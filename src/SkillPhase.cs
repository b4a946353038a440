using System;

/// <summary>
/// Where a skill can be used, parsed by name from the Phase cell of the skill tables. The members
/// are flags, so a cell may name several, e.g. "Battle, Dungeon". None marks a skill that is never
/// used by a tap (passive skills).
/// </summary>
[Flags]
public enum SkillPhase
{
	None = 0,
	Battle = 1,
	Dungeon = 2,
	Box = 4
}
