namespace GameDefine
{
	/// <summary>
	/// The kind of monster a battle is fought against.
	/// </summary>
	public enum MonsterType
	{
		MT_Normal,
		MT_Rare,
		MT_Boss,
		MT_Mimic,
		MT_MimicPlus
	}
}
