// Hosts the lobby: loads it, then reads a tap (an object's name, "name:2" for the second of that
// name) or a key ("key Escape") a line, and prints the portrait and the windows in view after each.
using System;
using UnityEngine;

public static class Program {
	public static void Main () {
		LobbyScene.Register();
		Application.LoadLevel("lobby");
		LobbyScene.Settle();
		Console.WriteLine(LobbyScene.Describe());
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null) {
			line = line.Trim();
			if (line == "") continue;
			Console.WriteLine("> " + line);
			try {
				if (line.StartsWith("key ")) LobbyScene.Key(Enum.Parse<KeyCode>(line.Substring(4)));
				else LobbyScene.Tap(line);
			} catch (Exception e) {
				Console.WriteLine(e.Message);
			}
			Console.WriteLine(Engine.quit ? "(the game quit)" : LobbyScene.Describe());
		}
	}
}
