/*
 * Runs the player-facing flows end to end. Each test begins with Start, from the splash and with
 * chosen saved prefs. It then drives the program through Run's text commands and through frames of
 * 0.02 seconds from Until, Tap and Click. It checks printed lines, scene objects, controller
 * fields and the calls recorded by PlayGamesPlatform.Instance. Run returns everything printed
 * since the previous Run, so lines printed during Tap, Click or Until frames show up in the next
 * Run's string.
 */
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames;
using Squars;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One test a job of JOBS.md, each from the start a player makes.</summary>
public class JobTests : Play
{
	[Fact]
	public void StartSignsInThenPlaysTheTutorialOnAFirstStartElseTheMenu()
	{
		// An empty prefs file holds no HasPlayed entry, and the test expects this first start to
		// go to the tutorial.
		Start("");
		string first = Run("wait 1", "show");
		Assert.Contains("play games: signed in", first);
		Assert.Contains("scene: Tutorial", first);
		Assert.Contains("text text_phase: tap the square", first);

		// Null leaves the prefs file as the previous start left it, and the test expects that
		// start to skip the tutorial.
		Start(null);
		string second = Run("wait 1", "show");
		Assert.Contains("scene: Game", second);
		Assert.Equal(GameController.GameState.MENU, Controller.m_state);
	}

	[Fact]
	public void MenuBindsButtonsLoadsTheHighScoreAndTintsThePlayButton()
	{
		// Each prefs line is key, type and value separated by tabs, which is how PlayerPrefs
		// parses the file, so the saved high score of 500 loads as a float.
		Start(Played + "squarsHighscore\tfloat\t500\n");
		string menu = Run("wait 1", "show");
		Assert.Contains("buttons: button_play, button_tutorial, button_leaderboards, button_achievements", menu);
		Assert.Equal(500, Controller.highscore);
		Assert.Equal(0, Controller.m_targetScore);
		// The colour index the button picks is logged through Debug.Log as "log: N", and the same
		// index chooses its tint from the spawner's palette.
		int colour = Find<chooseRandomColour>("button_play").my_chosen_colour;
		Assert.Contains("log: " + colour, menu);
		Assert.Equal(Spawner.square_colours[colour], Find<Image>("button_play").color);
		Assert.Contains("play games achievements:", Run("click button_achievements"));
	}

	[Fact]
	public void PlayButtonPlaysItsOutroThenStartsTheGame()
	{
		Start();
		Run("wait 1", "click button_play");
		// One frame after the click the state is still MENU while the outro plays, and 0.6 seconds
		// later the game has started.
		Assert.Equal(GameController.GameState.MENU, Controller.m_state);
		string game = Run("wait 0.6", "show");
		Assert.Equal(GameController.GameState.PLAYING, Controller.m_state);
		Assert.Contains("text ScoreText: 0", game);
		Assert.Contains("buttons: \n", game);
	}

	[Fact]
	public void SpawnerLaunchesWavesOfElevenTwoASecondThenPauses()
	{
		Start();
		// Spawns are stamped with Time.time when a blue-tagged object is first seen, so each time
		// is exact to one 0.02-second frame.
		StartGame(() => OneColour());
		List<(GameObject square, float time)> spawns = new List<(GameObject, float)>();
		Until(() =>
		{
			spawns.AddRange(GameObject.FindGameObjectsWithTag("blue").Where(s => !spawns.Any(x => x.square == s)).Select(s => (s, Time.time)));
			// Twelve spawns give eleven gaps: ten inside the first wave of eleven, then the pause
			// before the next wave starts.
			return spawns.Count == 12;
		}, 10);
		float[] gaps = spawns.Skip(1).Select((s, i) => s.time - spawns[i].time).ToArray();
		// A tolerance of 0.01 either side of 0.5 allows half a frame's error in each recorded
		// time.
		Assert.All(gaps.Take(10), gap => Assert.InRange(gap, 0.49f, 0.51f));
		Assert.InRange(gaps[10], 2.0f, 2.6f);
		Assert.Equal(5, spawns.Take(5).Select(s => s.square.transform.position.x).Distinct().Count());
	}

	[Fact]
	public void TappingScoresByColourRunShowsTheComboAndKillsTheSquare()
	{
		Start();
		StartGame(() => OneColour());
		// OneColour makes every square the same colour, so three taps in a row build a run of
		// three, whose scores of 10, 50 and 200 add up to 260.
		List<squareController> tapped = Tap(3);
		Assert.Contains(Engine.Objects, go => go.GetComponent<Text>()?.text == "3x");
		string taps = Run("wait 0.3");
		Assert.Equal(3, Count(taps, "sound: death_clip"));
		Assert.Equal(260, Controller.m_targetScore);
		// A destroyed component converts to false, so this checks that each tapped square is gone.
		Assert.All(tapped, s => Assert.False(s));
		Assert.Equal(3, Engine.Objects.Count(go => go.name == "particle(Clone)"));
	}

	[Fact]
	public void ScoreTicksUpToTheTargetAndANewHighScoreIsAnnouncedOnce()
	{
		// The saved high score of 100 is below the 260 this game reaches, so beating it during
		// play should be announced.
		Start(Played + "squarsHighscore\tfloat\t100\n");
		StartGame(() => OneColour());
		Tap(3);
		// TextsUntil keeps every value ScoreText showed on the way up, which proves the score
		// counts up rather than jumping.
		HashSet<string> shown = TextsUntil("ScoreText", "260");
		string game = Run("wait 1");
		Assert.Contains("110", shown);
		// game also holds lines printed during the TextsUntil frames, so the single announcement
		// is counted over the whole climb.
		Assert.Equal(1, Count(game, "sound: new_highscore"));
	}

	[Fact]
	public void GameOverLineFallsInAboutTenSecondsWarnsPastEightTenthsThenEndsTheGame()
	{
		Start();
		StartGame();
		float start = Time.time;
		Run("wait 5");
		// After about half of its fall time, the line should sit near the middle of the screen at
		// y 0.
		Assert.InRange(GameObject.Find("game over line(Clone)").transform.position.y, -0.2f, 0.2f);
		float alpha = 1;
		string warning = Run("wait 3.5");
		// alpha keeps the lowest line alpha seen, because the warning flash may fade and brighten
		// again between frames.
		Until(() => (alpha = System.Math.Min(alpha, Find<LineRenderer>("game over line(Clone)").startColor.a)) < 0.5f);
		Assert.Equal(1, Count(warning + Run(), "sound: countdown"));
		// Level 3 is the game-over screen, the same condition EndGame waits on.
		Until(() => Application.loadedLevel == 3, 2);
		Assert.InRange(Time.time - start, 9.5f, 10.5f);
	}

	[Fact]
	public void BonusSquareClearsAndScoresTheSquaresOfItsColour()
	{
		Start();
		StartGame(() => OneColour(bonusChance: 100));
		bonusSquareController bonus = Spawned<bonusSquareController>("bonus");
		// The bonus chance is set back to zero once one bonus has spawned, so no second bonus
		// changes what gets cleared.
		Spawner.bonus_chance = 0;
		Until(() => Squares.Count >= 3);
		List<squareController> squares = Squares;
		// With only colour 0 left in the palette, colour id 1 sets this square apart from the
		// rest, and the bonus should leave it.
		squares[0].colour_id = 1;
		Click(bonus);
		Run("wait 0.5");
		Assert.False(squares[0].has_been_clicked);
		Assert.All(squares.Skip(1), s => Assert.True(s.has_been_clicked));
		Assert.True(Controller.m_targetScore >= 60);
	}

	[Fact]
	public void TimeWarpSlowsTimeForOneSecondOfGameTimeWhileItsLineMoves()
	{
		Start();
		StartGame(TimeWarps);
		Click(Spawned<effectSquareController>("time warp"));
		float start = Time.time;
		Run("wait 0.1");
		Assert.Equal(0.1f, Time.timeScale);
		Transform line = GameObject.Find("slow mo line(Clone)").transform;
		float height = line.position.y;
		Run("wait 1");
		Assert.NotEqual(height, line.position.y);
		// Time.time moves by 0.02 times timeScale each frame, so one second of game time at 0.1
		// takes about 500 frames, well inside Until's default 1000.
		Until(() => Time.timeScale == 1);
		Assert.InRange(Time.time - start, 0.95f, 1.1f);
		Assert.False(line);

		// A game that ends in slow motion leaves the next game's time warp working.
		Click(Spawned<effectSquareController>("time warp"));
		float speed = Controller.game_over_speed;
		Controller.game_over_speed = 100;
		Until(() => Application.loadedLevel == 3);
		Controller.game_over_speed = speed;
		// No Start runs between the two games, so nothing in the test harness resets
		// Time.timeScale after the first game ends.
		Run("wait 0.5", "click button_continue");
		StartGame(TimeWarps);
		Click(Spawned<effectSquareController>("time warp"));
		Run("wait 0.1");
		Assert.Equal(0.1f, Time.timeScale);
		Assert.True(GameObject.Find("slow mo line(Clone)"));
	}

	[Fact]
	public void GameOverScreenCountsUpSavesAndAnnouncesTheHighScoreAndReportsItOnce()
	{
		Start();
		StartGame(() => OneColour());
		Tap(3);
		EndGame();
		// Lines printed while EndGame's frames ran are captured here, before the final score
		// starts counting.
		string screen = Run();
		HashSet<string> shown = TextsUntil("finalScoreText", "260");
		screen += Run("wait 2");
		Assert.Contains("110", shown);
		// The prefs file on disk must hold the new high score, which means PlayerPrefs.Save ran.
		Assert.Contains("squarsHighscore\tfloat\t260", SavedPrefs());
		Assert.Equal(1, Count(screen, "sound: new_highscore"));
		Assert.True(Find<newHighscore_animEvent>("panel_newHighscore").filledParticles.isPlaying);
		// Exactly one score report, so the count-up does not submit the score more than once.
		Assert.Equal(new[] { ("LEADERBOARD_HIGHSCORE_ID", 260L) }, PlayGamesPlatform.Instance.scores);
	}

	[Fact]
	public void TwitterButtonOpensTheTweetWithTheScore()
	{
		Start();
		StartGame();
		EndGame();
		string tweet = Run("wait 0.5", "click button_twitter");
		// The 0 is this game's score, with spaces in the tweet text encoded as "+".
		Assert.Contains("open: http://twitter.com/intent/tweet?text=I+just+scored+0+on+SQUARS&lang=en", tweet);
		Assert.Contains("ACHIEVEMENT_TWEET_ID", PlayGamesPlatform.Instance.achievements);
	}

	[Fact]
	public void LeaderboardAndAchievementsOpenFromTheMenuAndTheGameOverScreen()
	{
		Start();
		string menu = Run("wait 1", "click button_leaderboards", "click button_achievements");
		Assert.Contains("play games leaderboard: ", menu);
		Assert.Contains("play games achievements: ", menu);
		Run("click button_play", "wait 0.6");
		Tap(1);
		EndGame();
		// A single tap in a fresh run scores 10, and that value is what the game-over leaderboard
		// shows.
		Assert.Contains("play games leaderboard: LEADERBOARD_HIGHSCORE_ID 10", Run("wait 0.5", "click button_leaderboards"));
	}

	[Fact]
	public void RestartBringsBackAWorkingMenuWithAnAdOnEveryOtherRestart()
	{
		Start();
		StartGame();
		EndGame();
		// The first restart shows an ad and the second does not. The final StartGame asserts
		// PLAYING, which proves the menu still works after a restart.
		Assert.Contains("ad: shown", Run("wait 0.5", "click button_continue"));
		StartGame();
		EndGame();
		string tapped = Run("wait 0.5", "tap");
		Assert.DoesNotContain("ad:", tapped);
		StartGame();
	}

	[Fact]
	public void TutorialTeachesSixLessonsThenReturnsToTheMenu()
	{
		Start();
		Run("wait 1", "click button_tutorial", "wait 1");
		tutorial_spawner tutorial = Find<tutorial_spawner>("Tutorial_Spawner");
		List<string> lessons = new List<string>();
		// Waits until the tutorial reaches the given lesson, then records the text shown for it.
		void Lesson(tutorial_spawner.TutorialState state)
		{
			Until(() => tutorial.m_state == state);
			lessons.Add(TextOf("text_phase"));
		}
		Lesson(tutorial_spawner.TutorialState.PHASE_1);
		Tap(1);
		Lesson(tutorial_spawner.TutorialState.PHASE_2);
		Tap(3);
		Lesson(tutorial_spawner.TutorialState.PHASE_3);
		Click(Spawned<bonusSquareController>("bonus"));
		Lesson(tutorial_spawner.TutorialState.PHASE_4);
		Click(Spawned<effectSquareController>("time warp"));
		Tap(3);
		Lesson(tutorial_spawner.TutorialState.PHASE_5);
		Tap(3);
		Lesson(tutorial_spawner.TutorialState.PHASE_6);
		Tap(3);
		// Level 1 with the controller in MENU means the tutorial ended by loading the menu scene.
		Until(() => Application.loadedLevel == 1 && Controller.m_state == GameController.GameState.MENU);
		Assert.Equal(new[] { "tap the square", "get the 3x combo", "use the colour bomb", "use the time warp", "avoid the bomb", "keep the line up" }, lessons);
	}

	[Fact]
	public void CameraSwaysAndShakesThenSnapsBackButNotInSlowMotion()
	{
		Start();
		StartGame(TimeWarps);
		Transform cam = Camera.main.transform;
		Vector3 before = cam.position;
		Run("wait 0.1");
		Assert.NotEqual(before, cam.position);

		// Idle sway is turned off so that any further movement comes only from the shake event.
		Find<cameraShake>("Main Camera").idle_shake = false;
		before = cam.position;
		Run("event Main Camera shakeCamera", "wait 0.04");
		Assert.NotEqual(before, cam.position);
		Run("wait 0.2");
		// (0, 0, -10) is the position the camera returns to once the shake ends.
		Assert.Equal(new Vector3(0, 0, -10), cam.position);

		Click(Spawned<effectSquareController>("time warp"));
		Run("wait 0.04", "event Main Camera shakeCamera", "wait 0.04");
		// A shake fired during slow motion leaves the camera where it was.
		Assert.Equal(new Vector3(0, 0, -10), cam.position);
	}

	[Fact]
	public void FrameTimeOverlayShowsMillisecondsAndFps()
	{
		Start();
		// Frames here always take 0.02 seconds, which reads as 20.0 ms and 50 fps.
		Assert.Contains("label: 20.0 ms (50 fps)", Run("wait 2", "show"));
	}

	[Fact]
	public void SpaceKeyTakesNumberedScreenshots()
	{
		Start();
		string shots = Run("wait 1", "key space", "key space");
		// Screenshot numbers start at 0 and rise by one with each press.
		Assert.Contains("screenshot: C:\\Screenshots\\Screenshot_0.png", shots);
		Assert.Contains("screenshot: C:\\Screenshots\\Screenshot_1.png", shots);
	}

	[Fact]
	public void AnimationEventHelpersRemoveTheirObjectsAndSoundsPlayTheirClips()
	{
		Start();
		StartGame(() => OneColour());
		Tap(2);
		Run("wait 0.3");
		// After two taps, the 2x combo text has already removed itself within 0.3 seconds, while
		// the particles are still there.
		Assert.DoesNotContain(Engine.Objects, go => go.name == "combo text(Clone)");
		Assert.Contains(Engine.Objects, go => go.name == "particle(Clone)");
		Run("wait 1.2");
		Assert.DoesNotContain(Engine.Objects, go => go.name == "particle(Clone)");

		highscoreController highscore = Find<highscoreController>("panel_highscore");
		Run("event panel_highscore SpawnParticles", "event panel_highscore DestroySelf", "wait 0.02");
		Assert.True(highscore.hollowParticles.isPlaying);
		// DestroySelf takes effect by the next frame, so the panel's component converts to false.
		Assert.False(highscore);

		string[] methods = { "SND_DestroySquare", "SND_game_over", "SND_countdown", "SND_countdown_stop", "SND_bullet_time", "SND_bomb_tap", "SND_colour_bomb_tap", "SND_new_highscore" };
		string sounds = Run(methods.Select(m => "event SoundController " + m).ToArray());
		// Each sound event prints one line, so the joined lines must follow the order of methods.
		Assert.Equal("sound: death_clip,sound: game_over,sound: countdown,sound: stop,sound: bullet_time,sound: bomb_tap,sound: colour_bomb_tap,sound: new_highscore", string.Join(",", sounds.Trim().Split('\n').Select(l => l.Trim())));
	}
}
