using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GooglePlayGames;
using Squars;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the program as its players do and drives it with the example's commands and frames.
/// </summary>
public abstract class Play
{
	protected const string Played = "HasPlayed\tint\t1\n";
	static readonly string prefs = Path.Combine(Path.GetTempPath(), "squars-tests-" + Environment.ProcessId + ".txt");
	readonly StringWriter output = new StringWriter();
	int read;

	/// <summary>A fresh start at the splash with these saved prefs (null keeps the last run's).</summary>
	protected void Start(string savedPrefs = Played, bool signIn = true)
	{
		Engine.Reset();
		PlayerPrefs.path = prefs;
		if (savedPrefs != null)
			File.WriteAllText(prefs, savedPrefs);
		PlayGamesLocalUser.refuseSignIn = !signIn;
		Console.SetOut(output);
		Program.Begin();
	}

	/// <summary>Runs the commands and returns what was printed since the last Run.</summary>
	protected string Run(params string[] commands)
	{
		foreach (string command in commands)
			Program.Run(command);
		string printed = output.ToString().Substring(read);
		read += printed.Length;
		return printed;
	}

	protected static string SavedPrefs()
	{
		return File.ReadAllText(prefs);
	}

	/// <summary>From the splash through the menu, where the setup may change the scene, into a game.</summary>
	protected void StartGame(Action setup = null)
	{
		Run("wait 1");
		setup?.Invoke();
		Run("click button_play", "wait 0.6");
		Assert.Equal(GameController.GameState.PLAYING, Controller.m_state);
	}

	/// <summary>Lets the game-over line fall fast, to the game-over screen.</summary>
	protected static void EndGame()
	{
		Controller.game_over_speed = 1;
		Until(() => Application.loadedLevel == 3);
	}

	/// <summary>Runs frames until the condition holds, failing after the given seconds.</summary>
	protected static void Until(Func<bool> condition, float seconds = 20)
	{
		for (int i = 0; !condition(); i++)
		{
			Assert.True(i < seconds * 50, "timed out");
			Engine.Frame(0.02f);
		}
	}

	/// <summary>Clicks the object, as the example's click does.</summary>
	protected static void Click(Component c)
	{
		Engine.Click(c.gameObject);
		Engine.Frame(0.02f);
	}

	/// <summary>Taps this many untapped squares, one a frame, and returns them.</summary>
	protected static List<squareController> Tap(int count)
	{
		Until(() => Squares.Count >= count);
		List<squareController> tapped = Squares.Take(count).ToList();
		tapped.ForEach(Click);
		return tapped;
	}

	/// <summary>Runs frames until the text shows the value, and returns every value it showed.</summary>
	protected static HashSet<string> TextsUntil(string name, string value)
	{
		HashSet<string> shown = new HashSet<string>();
		Until(() => shown.Add(TextOf(name)) && TextOf(name) == value);
		return shown;
	}

	protected static T Find<T>(string name)
	{
		return GameObject.Find(name).GetComponent<T>();
	}

	protected static string TextOf(string name)
	{
		return Find<Text>(name).text;
	}

	protected static GameController Controller
	{
		get { return Find<GameController>("GameController"); }
	}

	protected static spawner Spawner
	{
		get { return Find<spawner>("spawner"); }
	}

	protected static List<squareController> Squares
	{
		get { return GameObject.FindGameObjectsWithTag("blue").Select(s => s.GetComponent<squareController>()).Where(s => !s.has_been_clicked).ToList(); }
	}

	protected static T Spawned<T>(string name)
	{
		GameObject go = null;
		Until(() => (go = GameObject.Find(name + "(Clone)")) != null);
		return go.GetComponent<T>();
	}

	/// <summary>Every square of the game takes the first colour; specials spawn at these chances.</summary>
	protected static void OneColour(float bonusChance = 0, float effectChance = 0)
	{
		Spawner.square_colours = Spawner.square_colours.Take(1).ToArray();
		Spawner.bonus_chance = bonusChance;
		Spawner.effect_chance = effectChance;
	}

	/// <summary>Only time warps spawn, one at a time.</summary>
	protected static void TimeWarps()
	{
		Spawner.effect_squares = Spawner.effect_squares.Take(1).ToArray();
		Spawner.effect_chance = 100;
	}

	protected static int Count(string text, string part)
	{
		return text.Split('\n').Count(line => line.Contains(part));
	}
}
