/// <summary>
/// Box card result kinds numbered 0 to 6, ending with CTBx_Invalid.
/// </summary>
public enum CardTypeBox
{
	CTBx_Miss,
	CTBx_Crystal,
	CTBx_NormalCount,
	CTBx_Gold,
	CTBx_Item,
	CTBx_Booster,
	CTBx_Invalid
}
