/// <summary>
/// Five logging levels, from None to OnlyErrors, numbered 0 to 4. None is the default value.
/// </summary>
public enum PathLog
{
	None,
	Normal,
	Heavy,
	InGame,
	OnlyErrors
}
