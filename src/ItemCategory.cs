/// <summary>
/// The six item categories a drop can pick by index 0-5; the name builds the item key
/// "Item_<Category>_<Grade>". General, the shop's gold item, is not a drop category.
/// </summary>
public enum ItemCategory
{
	Good,
	Weapon,
	Flower,
	Jewel,
	Food,
	Wear
}
