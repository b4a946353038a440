namespace GameDefine
{
	/// <summary>
	/// Tutorial scripts started by a battle event.
	/// </summary>
	public enum TutorialKind
	{
		FirstBossDie
	}
}
