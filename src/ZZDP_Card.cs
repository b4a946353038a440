/*
 * Describes one card by battle type, pack type, distance and base value. Reading CardValue scales
 * the stored base by the player's upgrade level for that card type, read from the Upgraderate
 * table; GetCardHashtable exports the card with the scaled value.
 */
using UnityEngine;
using System.Collections;

public class ZZDP_Card
{
    public enum CardBattleType
    {
        Attack  = 0,
        Charge  = 1,
        Heal    = 2,
        Counter = 3
    }

    public enum CardPackType
    {
        Normal          = 0,
        Booster         = 1,
        BoosterCash     = 2
    }

    public enum CardBoxType
    {
        Miss            = 0,
        Crystal         = 1,
        NormalCount     = 2,
        Booster         = 3,
        Gold            = 4,
        Item            = 5
    }

    private CardBattleType          battleCardType;
    private CardPackType            packType;
    private int                     cardDistance;
    private int                     cardValue;

    public ZZDP_Card(CardBattleType _cardtype, CardPackType _packtype, int _distance, int _value)
    {
        battleCardType      = _cardtype;
        packType            = _packtype;
        cardDistance        = _distance;
        cardValue           = _value;
    }

    public CardBattleType BattleCardType
    {
        get { return battleCardType; }
        set { battleCardType = value; }
    }

    public CardPackType PackType
    {
        get { return packType; }
        set { packType = value; }
    }

    public int CardDistance
    {
        get { return cardDistance; }
        set { cardDistance = value; }
    }

    /// <summary>
    /// The table entry is a percentage: an entry "150" gives a multiplier of 1.5, so a base of 200
    /// reads as 300, truncated. The setter stores the raw base, so the value read back after a set
    /// is usually different.
    /// </summary>
    public int CardValue
    {
        get
        {
            float multiplier    = 1.0f;
            string upgradeStr   = string.Empty;

            ZZDP_Player player  = ZZGlobalSingletonData<ZZDP_Game>.Instance.player;

            switch (BattleCardType)
            {
                case CardBattleType.Attack:
                    upgradeStr  = ZZDataContainer_DNG.Instance.Upgraderate["Item " + player.LevelAttack] as string;
                    multiplier  = float.Parse(upgradeStr) / 100.0f;
                    break;
                case CardBattleType.Heal:
                    upgradeStr  = ZZDataContainer_DNG.Instance.Upgraderate["Item " + player.LevelHeal] as string;
                    multiplier  = float.Parse(upgradeStr) / 100.0f;
                    break;
                case CardBattleType.Charge:
                    upgradeStr  = ZZDataContainer_DNG.Instance.Upgraderate["Item " + player.LevelCharge] as string;
                    multiplier  = float.Parse(upgradeStr) / 100.0f;
                    break;
                case CardBattleType.Counter:
                    upgradeStr  = ZZDataContainer_DNG.Instance.Upgraderate["Item " + player.LevelCounter] as string;
                    multiplier  = float.Parse(upgradeStr) / 100.0f;
                    break;
                default:
                    break;
            }

            int returnValue = (int)(cardValue * multiplier);
            return returnValue;
        }

        set { cardValue = value; }
    }

    /// <summary>
    /// "Value" holds the scaled CardValue, not the stored base.
    /// </summary>
    public Hashtable GetCardHashtable()
    {
        Hashtable result    = new Hashtable();
        result.Add("Card_Type", BattleCardType);
        result.Add("Pack_Type", PackType);
        result.Add("Distance", CardDistance);
        result.Add("Value", CardValue);

        return result;
    }
}
