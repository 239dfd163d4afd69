/// <summary>
/// Callback that receives an AstarPath instance and returns nothing.
/// </summary>
public delegate void OnScanDelegate(AstarPath script);
