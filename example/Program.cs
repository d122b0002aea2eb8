using System;
using UnityEngine;

/// <summary>
/// Starts at the menu scene and runs the input lines of standard input until they end or the game quits.
/// </summary>
public static class Program
{
	public static void Main()
	{
		// Saved prefs are kept in the working directory, as a device keeps them between starts.
		Host.prefsFile = "PlayerPrefs.txt";
		Player.Start();
		Console.Write(Player.Show());
		string line;
		while (!Host.quit && (line = Console.ReadLine()) != null) {
			Console.Write(Player.Run(line));
		}
		if (Host.quit) {
			Console.WriteLine("quit");
		}
	}
}
