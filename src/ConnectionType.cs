/// <summary>
/// Two cases, Connection and ModifyNode, numbered 0 and 1.
/// </summary>
public enum ConnectionType
{
	Connection,
	ModifyNode
}
