using System;

/// <summary>
/// Raised by the map when a level is tapped; a locked level is reported too, with IsLocked set.
/// </summary>
public class LevelReachedEventArgs : EventArgs
{
	public int Number { get; private set; }
	public bool IsLocked { get; private set; }

	public LevelReachedEventArgs(int number, bool isLocked)
	{
		Number = number;
		IsLocked = isLocked;
	}
}
