/// <summary>
/// Two categories, Farm and Decorations, numbered 0 and 1.
/// </summary>
public enum ShopCategory
{
	Farm,
	Decorations
}
