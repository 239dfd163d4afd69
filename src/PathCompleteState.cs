/// <summary>
/// Four outcomes: NotCalculated, Error, Complete and Partial. NotCalculated is 0, the default
/// value.
/// </summary>
public enum PathCompleteState
{
	NotCalculated,
	Error,
	Complete,
	Partial
}
