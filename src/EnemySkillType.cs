/// <summary>
/// Enemy skill kinds, implicitly numbered 0 to 16 in declared order, so
/// kEnemySkillType_NormalAttack is 0 and kEnemySkillType_Miss is 16; reordering changes these
/// numbers.
/// </summary>
public enum EnemySkillType
{
	kEnemySkillType_NormalAttack,
	kEnemySkillType_CriticalAttack,
	kEnemySkillType_DoubleAttack,
	kEnemySkillType_Damage,
	kEnemySkillType_Death,
	kEnemySkillType_Drain,
	kEnemySkillType_Stun,
	kEnemySkillType_StunAll,
	kEnemySkillType_PartnerDisable,
	kEnemySkillType_Dialog,
	kEnemySkillType_Flee,
	kEnemySkillType_Discard,
	kEnemySkillType_Heal,
	kEnemySkillType_AttackUp,
	kEnemySkillType_DefenceUp,
	kEnemySkillType_Buff,
	kEnemySkillType_Miss
}
