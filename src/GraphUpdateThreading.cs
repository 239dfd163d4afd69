/// <summary>
/// Three modes returned by IUpdatableGraph.CanUpdateAsync: UnityThread, SeparateThread and
/// SeparateAndUnityInit.
/// </summary>
public enum GraphUpdateThreading
{
	UnityThread,
	SeparateThread,
	SeparateAndUnityInit
}
