/// <summary>
/// NormalAttack is 0, the default; DualCard lets the player play a second card in the same turn.
/// </summary>
public enum PlayerSkillType
{
	kPlayerSkillType_NormalAttack,
	kPlayerSkillType_DualCard
}
