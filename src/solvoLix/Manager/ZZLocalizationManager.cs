using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace solvoLix.Manager
{
	/// <summary>
	/// Text in the current language from Resources/Tables/Localization ({ language: { key: text } }).
	/// </summary>
	public class ZZLocalizationManager : ZZGlobalSingletonData<ZZLocalizationManager>
	{
		/// <summary>
		/// A GameDefine.LanguageName member name.
		/// </summary>
		public string currentLanguage = "English";

		private Dictionary<string, Dictionary<string, string>> texts;

		/// <summary>
		/// The current language's text for the key (English's when the language has no table of its
		/// own), or the key itself when there is none.
		/// </summary>
		public string Get(string _key)
		{
			if (texts == null)
			{
				TextAsset table = (TextAsset)Resources.Load("Tables/Localization");
				texts = JsonConvert.DeserializeObject<Dictionary<string, Dictionary<string, string>>>(table.text);
			}

			Dictionary<string, string> language;
			if (!texts.TryGetValue(currentLanguage, out language))
			{
				language = texts["English"];
			}
			string text;
			if (language.TryGetValue(_key, out text))
			{
				return text;
			}
			return _key;
		}
	}
}
