/*
 * Builds every game data table in the constructor. Each LoadTable call reads one TextAsset and
 * parses it with Newtonsoft.Json into a JObject. ToPlain then rebuilds that object as plain
 * Dictionary, string[] and string values, so callers need no Json.NET types. The tables load one
 * after another and share only the static serializer settings. Nothing is loaded per table on
 * demand, so the first use pays for all of them.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

/// <summary>
/// Every game data table, each read once from the TextAsset "Tables/<Name>" when the instance is first
/// used, so any scene can start without the title scene.
/// A JSON object becomes a Dictionary&lt;string, object&gt;, an array a string[] and any other value its
/// text, so rows are tables of string cells that the scripts parse themselves.
/// </summary>
public class ZZDataContainer_DNG : ZZGlobalSingletonData<ZZDataContainer_DNG>
{
	// Dates stay text, like every other cell.
	private static readonly JsonSerializerSettings settings = new JsonSerializerSettings { DateParseHandling = DateParseHandling.None };

	/// <summary>
	/// Each property holds the root object of one table, keyed by its top-level JSON property
	/// names, with values as ToPlain made them; nested objects are again Dictionary&lt;string,
	/// object&gt;.
	/// </summary>
	public Dictionary<string, object> Partners { get; private set; }
	public Dictionary<string, object> Jobs { get; private set; }
	public Dictionary<string, object> Items { get; private set; }
	public Dictionary<string, object> Enemies { get; private set; }
	public Dictionary<string, object> Cardpacks { get; private set; }
	public Dictionary<string, object> Activeskills { get; private set; }
	public Dictionary<string, object> Passiveskills { get; private set; }
	public Dictionary<string, object> Partnerskills { get; private set; }
	public Dictionary<string, object> Enemyskills { get; private set; }
	public Dictionary<string, object> Gachapartners { get; private set; }
	public Dictionary<string, object> Partnerexp { get; private set; }
	public Dictionary<string, object> Upgradeexp { get; private set; }
	public Dictionary<string, object> Upgraderate { get; private set; }
	public Dictionary<string, object> Bossmonsters { get; private set; }
	public Dictionary<string, object> Bossmonsterschallenge { get; private set; }
	public Dictionary<string, object> Normalmonsters { get; private set; }
	public Dictionary<string, object> Normalmonsterschallenge { get; private set; }
	public Dictionary<string, object> Raremonsters { get; private set; }
	public Dictionary<string, object> Raremonsterschallenge { get; private set; }
	public Dictionary<string, object> Partnerexpdroptable { get; private set; }
	public Dictionary<string, object> Boosterdroptable { get; private set; }
	public Dictionary<string, object> Enemyboosterdroptable { get; private set; }
	public Dictionary<string, object> Randomevents { get; private set; }
	public Dictionary<string, object> Boxdroptable { get; private set; }
	public Dictionary<string, object> Presentexp { get; private set; }
	public Dictionary<string, object> Gameflags { get; private set; }
	public Dictionary<string, object> Soundlist { get; private set; }

	/// <summary>
	/// The tables do not depend on each other. Any table that fails to load throws out of the
	/// constructor, so no instance is made and the later tables are not read.
	/// </summary>
	public ZZDataContainer_DNG()
	{
		Partners = LoadTable( "Partners" );
		Jobs = LoadTable( "Jobs" );
		Items = LoadTable( "Items" );
		Enemies = LoadTable( "Enemies" );
		Cardpacks = LoadTable( "Cardpacks" );
		Activeskills = LoadTable( "Activeskills" );
		Passiveskills = LoadTable( "Passiveskills" );
		Partnerskills = LoadTable( "Partnerskills" );
		Enemyskills = LoadTable( "Enemyskills" );
		Gachapartners = LoadTable( "Gachapartners" );
		Partnerexp = LoadTable( "Partnerexp" );
		Upgradeexp = LoadTable( "Upgradeexp" );
		Upgraderate = LoadTable( "Upgraderate" );
		Bossmonsters = LoadTable( "Bossmonsters" );
		Bossmonsterschallenge = LoadTable( "Bossmonsterschallenge" );
		Normalmonsters = LoadTable( "Normalmonsters" );
		Normalmonsterschallenge = LoadTable( "Normalmonsterschallenge" );
		Raremonsters = LoadTable( "Raremonsters" );
		Raremonsterschallenge = LoadTable( "Raremonsterschallenge" );
		Partnerexpdroptable = LoadTable( "Partnerexpdroptable" );
		Boosterdroptable = LoadTable( "Boosterdroptable" );
		Enemyboosterdroptable = LoadTable( "Enemyboosterdroptable" );
		Randomevents = LoadTable( "Randomevents" );
		Boxdroptable = LoadTable( "Boxdroptable" );
		Presentexp = LoadTable( "Presentexp" );
		Gameflags = LoadTable( "Gameflags" );
		Soundlist = LoadTable( "Soundlist" );
	}

	/// <summary>
	/// The path is "Tables/" + name, for example "Tables/Jobs", under a Resources folder. A missing
	/// asset, or one that is not a TextAsset, gives null from the as cast, so asset.text throws
	/// NullReferenceException. The root is read as a JObject, so ToPlain returns a Dictionary for
	/// it.
	/// </summary>
	private static Dictionary<string, object> LoadTable( string name )
	{
		TextAsset asset = Resources.Load( "Tables/" + name ) as TextAsset;

		return ToPlain( JsonConvert.DeserializeObject<JObject>( asset.text, settings ) ) as Dictionary<string, object>;
	}

	/// <summary>
	/// Recurses through the tree. Objects become new dictionaries keyed by property name, and
	/// arrays go through ToObject&lt;string[]&gt;. Every other token uses Json.NET's string
	/// conversion, which formats with the invariant culture. For example, {"A": {"HP": 10, "Rate":
	/// 1.0, "On": true, "Tags": ["x"]}} gives "A" mapped to a dictionary holding "10", "1", "True"
	/// and a one-element string[]. A JSON null gives null.
	/// </summary>
	private static object ToPlain( JToken token )
	{
		if( token.Type == JTokenType.Object )
		{
			Dictionary<string, object> table = new Dictionary<string, object>();

			foreach( JProperty property in ( (JObject)token ).Properties() )
			{
				table[ property.Name ] = ToPlain( property.Value );
			}

			return table;
		}

		if( token.Type == JTokenType.Array )
		{
			return token.ToObject<string[]>();
		}

		return (string)token;
	}
}
