/// <summary>
/// A handler type with no arguments and no result.
/// </summary>
public delegate void NotifyEvent();
