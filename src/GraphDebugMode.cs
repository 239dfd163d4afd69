/// <summary>
/// Seven modes, Areas, G, H, F, Penalty, Connections and Tags, numbered 0 to 6.
/// </summary>
public enum GraphDebugMode
{
	Areas,
	G,
	H,
	F,
	Penalty,
	Connections,
	Tags
}
