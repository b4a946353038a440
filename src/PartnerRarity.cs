/// <summary>
/// Parsed by name from the partner table's Rarity column; each member sets a partner's max level.
/// </summary>
public enum PartnerRarity
{
	Common,
	CommonPlus,
	Rare,
	RarePlus,
	SuperRare
}
