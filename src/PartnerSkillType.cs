/// <summary>
/// What the partner did in its turn; ZZFSM_BattlePartnerTurn picks the effect to show from it.
/// Miss and NoAction show no skill.
/// </summary>
public enum PartnerSkillType
{
	kPartnerSkillType_InflictDamage,
	kPartnerSkillType_Heal,
	kPartnerSkillType_EnhanceCard,
	kPartnerSkillType_Stun,
	kPartnerSkillType_AdjustPartnerAttack,
	kPartnerSkillType_SkillRateUp,
	kPartnerSkillType_Drain,
	kPartnerSkillType_Miss,
	kPartnerSkillType_NoAction
}
