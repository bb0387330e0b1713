/// <summary>
/// Five wheel states; None is zero and NoConnection is value four.
/// </summary>
public enum FortuneWheelState
{
	None,
	TimerRunning,
	FreeSpinAvailable,
	FreeSpinLocked,
	NoConnection
}
