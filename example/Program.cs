/*
 * Reads commands from standard input and drives the game with them. Begin registers the scenes and
 * asks for the first one, then each line goes to Run. Run drops a trailing # comment, splits off
 * the command word and advances the engine in 0.02-second frames. Show prints the current scene's
 * state and remembers its sprite objects, so that a later numeric click can pick one.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Starts the game at the splash and runs frames as typed commands say, one a line.
/// </summary>
public static class Program
{
	/// <summary>
	/// Set by the show command; until show has run, a numeric click finds nothing.
	/// </summary>
	static List<GameObject> shown = new List<GameObject>();

	public static void Main()
	{
		Begin();
		string line;
		while ((line = Console.ReadLine()) != null)
			Run(line);
	}

	public static void Begin()
	{
		Scenes.Register();
		Application.LoadLevel(Scenes.names[0]);
	}

	public static void Run(string line)
	{
		line = line.Split('#')[0].Trim();
		string[] words = line.Split(' ', 2);
		string rest = words.Length > 1 ? words[1] : "";
		switch (words[0])
		{
		case "":
			break;
		case "wait":
			// Fifty frames a second, matching the step in Frames, so wait 1.5 runs 75 frames.
			Frames((int)Math.Round(float.Parse(rest, CultureInfo.InvariantCulture) * 50));
			break;
		case "click":
			// A number is a 1-based pick from the last show list, so click 2 takes shown[1] and an
			// out-of-range number gives null; any other text is looked up as an object name.
			GameObject target = int.TryParse(rest, out int n) ? shown.ElementAtOrDefault(n - 1) : GameObject.Find(rest);
			if (target)
				Engine.Click(target);
			else
				Console.WriteLine("nothing to click: " + rest);
			// Engine.Click only queues the click, so a frame has to run for it to be handled.
			Frames(1);
			break;
		case "tap":
			Engine.Tap();
			Frames(1);
			break;
		case "key":
			Engine.Key(rest);
			Frames(1);
			break;
		case "event":
			// Splitting at the last space lets the object name hold spaces; a line with no space
			// gives -1 and so no receiver.
			int split = rest.LastIndexOf(' ');
			GameObject receiver = split > 0 ? GameObject.Find(rest.Substring(0, split)) : null;
			if (receiver)
				receiver.SendMessage(rest.Substring(split + 1));
			else
				Console.WriteLine("no object: " + rest);
			break;
		case "show":
			Show();
			break;
		default:
			Console.WriteLine("unknown command: " + line);
			break;
		}
	}

	static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
			Engine.Frame(0.02f);
	}

	static string At(Vector3 p)
	{
		return string.Format(CultureInfo.InvariantCulture, "({0:0.00}, {1:0.00})", p.x, p.y);
	}

	static void Show()
	{
		List<GameObject> objects = Engine.Objects.ToList();
		Console.WriteLine("scene: " + Scenes.names[Application.loadedLevel]);
		foreach (GameObject go in objects.Where(go => go.GetComponent<Text>()))
			Console.WriteLine("text " + go.name + ": " + go.GetComponent<Text>().text);
		Console.WriteLine("buttons: " + string.Join(", ", objects.Where(go => go.GetComponent<Button>()).Select(go => go.name)));
		foreach (string label in Engine.labels)
			Console.WriteLine("label: " + label);
		shown = objects.Where(go => go.GetComponent<SpriteRenderer>() && go.GetComponent<BoxCollider2D>()).ToList();
		for (int i = 0; i < shown.Count; i++)
			Console.WriteLine((i + 1) + " " + shown[i].name + " " + shown[i].GetComponent<SpriteRenderer>().color + " " + At(shown[i].transform.position));
		foreach (GameObject go in objects.Where(go => go.GetComponent<LineRenderer>()))
			Console.WriteLine("line " + go.name + string.Format(CultureInfo.InvariantCulture, ": height {0:0.00} ", go.transform.position.y) + go.GetComponent<LineRenderer>().startColor);
		if (Camera.main)
			Console.WriteLine("camera: " + At(Camera.main.transform.position));
	}
}
