using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The start: opens the saved PlayerPrefs (beside the program, or the file PLAYER_PREFS names),
/// loads the main menu and runs the commands read from standard input or from the file named as
/// the first argument.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		string prefs = Environment.GetEnvironmentVariable("PLAYER_PREFS");
		PlayerPrefs.Open(string.IsNullOrEmpty(prefs) ? Path.Combine(AppContext.BaseDirectory, "player.prefs") : prefs);
		Scenes.RegisterAll();
		Application.LoadLevel((int)GameScenes.MAINMENU);
		Engine.Step();

		TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
		bool echo = args.Length > 0 || Console.IsInputRedirected;
		string line;
		while ((line = input.ReadLine()) != null) {
			if (echo) {
				Console.WriteLine("> " + line);
			}
			if (!Commands.Execute(line, Console.Out)) {
				break;
			}
			if (Engine.quitRequested) {
				Console.WriteLine("the game quit");
				break;
			}
		}
	}
}
