/// <summary>
/// Loop: the timer ticks again every interval after each tick.
/// </summary>
public enum TimerType
{
	Loop,
}
