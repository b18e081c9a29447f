// Starts the game and runs it on typed commands, one a line, printing a status line after each.
using System;

public static class Program
{
	public static void Main()
	{
		Game.Start();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (!Game.Run(line))
			{
				Console.WriteLine("? <steps> [Horizontal=<v>] [Jump=<v>] [Fire1=<v>] [Fire2=<v>] | mouse <x> <y> | put <x> <y>");
				continue;
			}
			Console.WriteLine(Game.Status());
		}
	}
}
