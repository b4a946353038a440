/*
 * Loads a card pack from the Cardpacks table by name. The name prefix before the first underscore
 * sets the pack type ("M" normal, "B" booster). Booster packs also read a "Currency_Amount" price,
 * where "Crystal" makes the pack BoosterCash, and build their booster card from the Cards string;
 * RefreshBooster rebuilds that card from the table again.
 */
using UnityEngine;
using System.Collections.Generic;
using GameDefine;

public class ZZDP_CardPack
{
    private string              name;
    private int                 iDNumber;
    private string              cardString;
    private bool                isBooster;
	private ZZDP_Card.CardPackType    	type;
    private ZZDP_Card           cardBooster;
    private string              currencyType;
    private int                 price;
    private int                 count;
    private bool                isEnabled;

    public ZZDP_CardPack(string _name)
    {   // load from cardpack table
        Dictionary<string, object> data     = ZZDataContainer_DNG.Instance.Cardpacks[_name] as Dictionary <string, object>;
        IDNumber                            = int.Parse((string)data["ID"]);
        CardString                          =  data["Cards"] as string;
        Name                                = _name;

        // Names with other prefixes keep the enum default, Normal, and so skip the booster steps.
        string[] cardType = _name.Split(new char[]{'_'});
        if (cardType[0]=="M")
        {
            Type                            = ZZDP_Card.CardPackType.Normal;
        }
        else if (cardType[0]=="B")
        {
            Type                            = ZZDP_Card.CardPackType.Booster;
        }

        if (Type == ZZDP_Card.CardPackType.Booster)
        {
            string priceStr                 = data["Price"] as string;
            string[] priceArray             = priceStr.Split(new char[]{'_'});
            
            // A price of "Crystal_50" makes the pack BoosterCash with price 50; any other currency
            // keeps Booster with the parsed amount.
            if (priceArray[0] == "Crystal")
            {
                Type                        = ZZDP_Card.CardPackType.BoosterCash;
            }
            Price                           = int.Parse(priceArray[1]);

            CardBooster                     = ParseCardFromString(CardString);
        }
    }

    public string Name 
    {
        get { return name; }
        set { name = value; }
    }

    public int IDNumber 
    {
        get { return iDNumber; }
        set { iDNumber = value; }
    }

    public string CardString
    {
        get { return cardString; }
        set { cardString = value; }
    }

    public bool IsBooster
    {
        get { return isBooster; }
        set { isBooster = value; }
    }

    public ZZDP_Card.CardPackType Type
    {
        get { return type; }
        set { type = value; }
    }

    public ZZDP_Card CardBooster 
    {
        get { return cardBooster; }
        set { cardBooster = value; }
    }

    public string CurrencyType
    {
        get { return currencyType; }
        set { currencyType = value; }
    }

    public int Price
    {
        get { return price; }
        set { price = value; }
    }

    public int Count
    {
        get { return count; }
        set { count = value; }
    }

    public bool IsEnabled
    {
        get { return isEnabled; }
        set { isEnabled = value; }
    }

    /// <summary>
    /// Reads the Cards string again by Name and rebuilds the booster card; price and pack type are
    /// not touched.
    /// </summary>
    public void RefreshBooster()
    {
        Dictionary<string, object> data     = ZZDataContainer_DNG.Instance.Cardpacks[Name] as Dictionary <string, object>;
        CardString                          = data["Cards"] as string;

        CardBooster                         = ParseCardFromString(CardString);
    }

    /// <summary>
    /// Uses only the part before '=', in the form "distance_Type_value": "100_Attack_500" gives an
    /// Attack card at distance 100 with base 500. The type name must match an enum member exactly.
    /// The card takes the pack's current Type, so in the constructor it runs after the Crystal
    /// check.
    /// </summary>
    private ZZDP_Card ParseCardFromString(string _cardStr)
    {
        ZZDP_Card result = null;
        string[] boosterCardSplit   = _cardStr.Split('=');

        string[] cardTypeSplit      = boosterCardSplit[0].Split('_');
        ZZDP_Card.CardBattleType cardType    = (ZZDP_Card.CardBattleType)System.Enum.Parse(typeof(ZZDP_Card.CardBattleType), cardTypeSplit[1]);
        int distance                = int.Parse(cardTypeSplit[0]);
        int value                   = int.Parse(cardTypeSplit[2]);

        result                      = new ZZDP_Card(cardType, Type, distance, value);

        return result;
    }

}
