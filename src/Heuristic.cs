/// <summary>
/// Four options, Manhattan, DiagonalManhattan, Euclidean and None, numbered 0 to 3.
/// </summary>
public enum Heuristic
{
	Manhattan,
	DiagonalManhattan,
	Euclidean,
	None
}
