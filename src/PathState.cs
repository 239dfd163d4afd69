/// <summary>
/// Five states numbered 0 to 4, from Created through PathQueue, Processing and ReturnQueue to
/// Returned.
/// </summary>
public enum PathState
{
	Created,
	PathQueue,
	Processing,
	ReturnQueue,
	Returned
}
