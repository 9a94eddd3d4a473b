// Hosts the game: loads the lobby, then reads an action a line and prints the portrait (in a site:
// the machine and objectives) and the windows in view after each. An action is a tap (an object's
// name, "name:2" for the second of that name), "key Escape" (or "key UpArrow 20", held 20 frames),
// "press gas 0 0.5 20" (a control pressed at an offset from its centre for 20 frames),
// "axis Vertical 1 20" (an input axis held for 20 frames) or "wait 20" (20 frames pass).
using System;
using System.Globalization;
using UnityEngine;

public static class Program {
	static float F (string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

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
				string[] w = line.Split(' ');
				if (w[0] == "key") LobbyScene.Key(Enum.Parse<KeyCode>(w[1]), w.Length > 2 ? int.Parse(w[2]) : 1);
				else if (w[0] == "press") LobbyScene.Press(w[1], F(w[2]), F(w[3]), int.Parse(w[4]));
				else if (w[0] == "axis") LobbyScene.Axis(w[1], F(w[2]), int.Parse(w[3]));
				else if (w[0] == "wait") LobbyScene.Frames(int.Parse(w[1]));
				else LobbyScene.Tap(line);
			} catch (Exception e) {
				Console.WriteLine(e.Message);
			}
			Console.WriteLine(Engine.quit ? "(the game quit)" : LobbyScene.Describe());
		}
	}
}
