namespace GameDefine
{
	/// <summary>
	/// The treasure box a box event opens.
	/// </summary>
	public enum BoxType
	{
		BxT_Normal,
		BxT_Rare
	}
}
