/// <summary>
/// The automatic modes take the negative values -1 and -2. Every other value equals its count, from
/// None = 0 to Eight = 8.
/// </summary>
public enum ThreadCount
{
	AutomaticLowLoad = -1,
	AutomaticHighLoad = -2,
	None = 0,
	One = 1,
	Two = 2,
	Three = 3,
	Four = 4,
	Five = 5,
	Six = 6,
	Seven = 7,
	Eight = 8
}
