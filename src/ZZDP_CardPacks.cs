/*
 * Builds lists of card objects from comma-separated "A_B_C=count" strings stored in the card pack
 * table, and picks a booster pack by a weighted random roll. GetCardsByJobName sets the pack type
 * first and then looks up the job's pack, so every card that ParsingByString creates carries that
 * type.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ZZDP_CardPacks
{
	/// <summary>
	/// Stamped onto every card that ParsingByString creates. It holds the enum's default until
	/// GetCardsByJobName assigns Normal.
	/// </summary>
	ZZDP_Card.CardPackType cardPackType;
    public ZZDP_CardPacks ()
    {
		
    }
    public List<ZZDP_Card> ParsingByString (string _param)
    {
		List<ZZDP_Card> cards = new List<ZZDP_Card>();
		
		ZZDP_Card card = null;
		
		// Each comma-separated entry reads "first_second_third=count". For example, "3_X_2=2" adds
		// two cards, each built from 3, X parsed as a CardBattleType, and 2.
		string[] cardNames = _param.Split(',');
		
		foreach(string cardName in cardNames)
		{
			string[] cardNameComponents = cardName.Split('=');

			// A count of 0 adds no cards for that entry.
			for(int i=0; i< int.Parse(cardNameComponents[1]); i++)
			{

                string[] components = cardNameComponents[0].Split('_');

                ZZDP_Card.CardBattleType type = (ZZDP_Card.CardBattleType)Enum.Parse(typeof(ZZDP_Card.CardBattleType), components[1]);
               
                card = new ZZDP_Card(type, cardPackType, int.Parse(components[0]), int.Parse(components[2]));
				
				cards.Add(card);
				
			}
		}
		
		return cards;
    }
    List<ZZDP_Card> GetCardsByName(string _name)
    {
        Dictionary<string, object> data = ZZDataContainer_DNG.Instance.Cardpacks[_name] as Dictionary<string, object>;

        string cardPackStr = (string)data["Cards"];
        return ParsingByString(cardPackStr);
    }
    public List<ZZDP_Card> GetCardsByJobName (string _jobname)
    {

        // Each job's card pack lives in the Cardpacks table under "M_" plus the job name, and that
        // entry's "Cards" string is what gets parsed.
        string cardPackName = "M_" + _jobname; 
        
		cardPackType = ZZDP_Card.CardPackType.Normal;
        return GetCardsByName(cardPackName);
    }
	public ZZDP_CardPack ProcessBoosterDropWithString(string _drop)
	{
		if(string.Equals(_drop, "None"))
			return null;

		// The weights are cumulative against a roll from 0 to 999. For example, "A=300,B=200"
		// gives A for rolls 0–299, B for 300–499 and null for 500 and above.
		int randomNumber = UnityEngine.Random.Range(0, 1000);
		
		int totalNumber = 0;
		
		string[] dropNumbers = _drop.Split(',');
		
		foreach(string dropStr in dropNumbers)
		{
			string[] components = dropStr.Split('=');
			totalNumber += int.Parse(components[1]);
			
			if(randomNumber < totalNumber)
			{
				ZZDP_Player player = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;
				
				ZZDP_CardPack booster = player.AddBooster(components[0]);
				
				return booster;
			}
		}
		
		return null;
	}
}
