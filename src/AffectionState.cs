/// <summary>
/// Three affection levels, implicitly numbered 0 to 2 in declared order.
/// </summary>
public enum AffectionState
{
	AS_Normal,
	AS_Like,
	AS_Love
}
