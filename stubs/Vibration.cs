// Stand-in for the phone's vibrator: prints the buzz and its length.
using System;

public static class Vibration
{
	public static void Vibrate(long milliseconds)
	{
		Console.WriteLine("[vibrate " + milliseconds + " ms]");
	}
}
