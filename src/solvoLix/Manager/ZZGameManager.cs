using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using UnityEngine;

namespace solvoLix.Manager
{
	/// <summary>
	/// Saves and loads the whole game in PlayerPrefs.
	/// </summary>
	public class ZZGameManager : ZZGlobalSingletonData<ZZGameManager>
	{
		/// <summary>
		/// The PlayerPrefs key holding the saved game.
		/// </summary>
		public const string SaveKey = "ZZGameData";

		// Every instance field of every object reached, public or private (properties are not
		// written); shared objects stay shared; a field declared with a base type keeps the
		// object's own type.
		private static readonly JsonSerializerSettings settings = new JsonSerializerSettings
		{
			ContractResolver = new FieldResolver(),
			PreserveReferencesHandling = PreserveReferencesHandling.Objects,
			TypeNameHandling = TypeNameHandling.Auto
		};

		/// <summary>
		/// Writes the game as JSON into PlayerPrefs and saves PlayerPrefs.
		/// </summary>
		public void SaveGameData(ZZDP_Game _game)
		{
			PlayerPrefs.SetString(SaveKey, JsonConvert.SerializeObject(_game, settings));
			PlayerPrefs.Save();
		}

		/// <summary>
		/// The saved game, or _current when nothing is saved.
		/// </summary>
		public object LoadGameData(object _current)
		{
			if (!PlayerPrefs.HasKey(SaveKey))
			{
				return _current;
			}
			return JsonConvert.DeserializeObject<ZZDP_Game>(PlayerPrefs.GetString(SaveKey), settings);
		}

		/// <summary>
		/// Writes fields instead of properties and rebuilds objects without running their
		/// constructors, which would load tables and reset state. Fields holding engine or plug-in
		/// objects (classes from the Stubs assembly) are left out; engine value types such as
		/// Vector3 are plain data and kept.
		/// </summary>
		private class FieldResolver : DefaultContractResolver
		{
			protected override List<MemberInfo> GetSerializableMembers(Type _type)
			{
				List<MemberInfo> members = new List<MemberInfo>();
				for (Type type = _type; type != null && type != typeof(object); type = type.BaseType)
				{
					foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (field.FieldType.IsValueType || field.FieldType.Assembly != typeof(Component).Assembly)
						{
							members.Add(field);
						}
					}
				}
				return members;
			}

			protected override JsonProperty CreateProperty(MemberInfo _member, MemberSerialization _memberSerialization)
			{
				JsonProperty property = base.CreateProperty(_member, _memberSerialization);
				property.Readable = true;
				property.Writable = true;
				return property;
			}

			protected override JsonObjectContract CreateObjectContract(Type _type)
			{
				JsonObjectContract contract = base.CreateObjectContract(_type);
				contract.DefaultCreator = () => RuntimeHelpers.GetUninitializedObject(_type);
				contract.DefaultCreatorNonPublic = false;
				return contract;
			}
		}
	}
}
