namespace GameDefine
{
	/// <summary>
	/// The languages the game offers; each name is also the localization language key. The first is
	/// a new game's language.
	/// </summary>
	public enum LanguageName
	{
		ChineseSimplified,
		English,
		Korean,
		Japanese,
		Chinese,
		French,
		German,
		Portuguese,
		Russian,
		Spanish
	}
}
