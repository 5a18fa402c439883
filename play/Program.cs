using System;

/// <summary>
/// Starts the game and reads commands, one a line, from the keyboard or a file given as input.
/// The first argument names the PlayerPrefs file (PlayerPrefs.txt in the current folder if none).
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		Host host = new Host(args.Length > 0 ? args[0] : "PlayerPrefs.txt");
		Console.Write(host.Draw());
		string line;
		while((line = Console.ReadLine()) != null && line.Trim() != "quit")
		{
			if(line.Trim() != "")
			{
				// The header goes out first, so what the stand-ins print during the command follows it.
				Console.Write("> " + line + "\n");
				Console.Write(host.Run(line));
			}
		}
		host.Quit();
	}
}
