// Stands in for the device's home-screen widget: it prints the lines it is given.
using System;

public static class HomeWidget
{
	public static void Show(params string[] lines)
	{
		Console.WriteLine("widget: " + string.Join(" | ", lines));
	}
}
