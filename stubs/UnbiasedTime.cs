// Stand-in for UnbiasedTime, the clock that timers and rewards read: the system clock plus an offset
// that the host and tests set to move the game's time forward.
using System;

public class UnbiasedTime
{
    public static readonly UnbiasedTime Instance = new UnbiasedTime();

    /// <summary>Added to the system clock; the host and tests move time forward with it.</summary>
    public static TimeSpan Offset = TimeSpan.Zero;

    public DateTime Now() => DateTime.Now + Offset;
}
