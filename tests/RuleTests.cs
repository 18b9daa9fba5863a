/*
 * Checks the rules behind the player flows one at a time: combos, achievement thresholds, refused
 * sign-in, line push-back, special-square spawning, shuffling, bombs, tutorial retries and
 * high-score saving. Most tests change public spawner or controller fields during StartGame's
 * setup, after the menu has loaded but before play starts, so that one rule decides the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames;
using Squars;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests : Play
{
	/// <summary>Squares start high above the screen, so many stay in play at once.</summary>
	static void HighSquares()
	{
		OneColour();
		// Moving every spawn position to y 200, far above the screen, makes squares take a long
		// time to fall, so many stay untapped at once.
		Spawner.positions = Spawner.positions.Select(p => new Vector2(p.x, 200)).ToArray();
	}

	static List<string> Achievements
	{
		// IDs appear in the order they were reported, repeats included, which is why one test
		// compares with Distinct.
		get { return PlayGamesPlatform.Instance.achievements; }
	}

	[Fact]
	public void ComboScoresByRunAndTheRunBreaksWhenTheLastSquareIsGone()
	{
		Start();
		StartGame(HighSquares);
		Until(() => Squares.Count >= 6);
		List<squareController> squares = Squares;
		List<float> scores = new List<float>();
		List<string> combos = new List<string>();
		void TapOne(squareController square)
		{
			float before = Controller.m_targetScore;
			int shown = Engine.Objects.Count(go => go.name == "combo text(Clone)");
			Click(square);
			scores.Add(Controller.m_targetScore - before);
			// Any combo text that is new since this tap's click is taken as the tap's combo, or
			// null when none appeared.
			combos.Add(Engine.Objects.Where(go => go.name == "combo text(Clone)").Skip(shown).Select(go => go.GetComponent<Text>().text).SingleOrDefault());
		}
		squares.Take(3).ToList().ForEach(TapOne);
		// The last three squares get colour 1, unlike the first three, so tapping index 3 starts a
		// new run that scores 10.
		squares[3].colour_id = squares[4].colour_id = squares[5].colour_id = 1;
		TapOne(squares[3]);
		Run("wait 0.5");
		TapOne(squares[4]);
		TapOne(squares[5]);
		// The per-tap points and combo texts below include the effect of the 0.5-second wait
		// between index 3 and index 4.
		Assert.Equal(new float[] { 10, 50, 200, 10, 50, 50 }, scores);
		Assert.Equal(new[] { null, "2x", "3x", null, null, "2x" }, combos);
	}

	[Fact]
	public void LuckyNeedsARunOfFourPastEightTenthsAndFlowARunOfSix()
	{
		Start();
		StartGame(HighSquares);
		Tap(5);
		// Five early taps, below a run of six and before the line passes 0.8, report nothing.
		Assert.Empty(Achievements);
		Until(() => Controller.game_over_factor > 0.85f && Squares.Count >= 6);
		Tap(6);
		// Six taps past 0.85 give a run of four first, reported as Lucky, and then a run of six,
		// reported as Flow.
		Assert.Equal(new[] { "YOUR_ACHIEVEMENT_ID_LUCKY", "YOUR_ACHIEVEMENT_ID_FLOW" }, Achievements.Distinct());
	}

	[Fact]
	public void ScoreAchievementReportsOnlyTheHighestThresholdPassed()
	{
		Start();
		StartGame();
		Controller.add_score(5000);
		Controller.add_score(1000);
		Controller.add_score(20000);
		// The totals go 5000, then 6000, then 26000. The middle step reports nothing, and the last
		// step reports only 25000 even if it passes lower thresholds.
		Assert.Equal(new[] { "ACHIEVEMENT_SCORE_5000_ID", "ACHIEVEMENT_SCORE_25000_ID" }, Achievements);
	}

	[Fact]
	public void RefusedSignInLeavesEverythingUnreportedAndTheScreensClosed()
	{
		Start(signIn: false);
		string played = "";
		StartGame(() =>
		{
			OneColour();
			// Opening these screens is tried from the menu before sign-in could have succeeded,
			// and the output is kept for the check below.
			played = Run("click button_leaderboards", "click button_achievements");
		});
		Assert.False(Controller.m_authorised);
		Tap(1);
		Controller.add_score(6000);
		EndGame();
		played += Run("wait 1", "click button_twitter", "click button_leaderboards");
		Assert.DoesNotContain("play games leaderboard", played);
		Assert.DoesNotContain("play games achievements", played);
		Assert.Empty(Achievements);
		Assert.Empty(PlayGamesPlatform.Instance.scores);
	}

	[Fact]
	public void LinePushBackIsAtMostAHundredthAFrameClampedAndStopsTheCountdown()
	{
		Start();
		StartGame();
		Controller.add_score(2000);
		Run("wait 0.06");
		// A large score push stops the factor at 0 instead of taking it below 0.
		Assert.Equal(0, Controller.game_over_factor);
		Assert.Equal(0.98, Controller.game_over_plus_factor, 4);
		Run("wait 2");
		Until(() => Controller.game_over_factor > 0.8f);
		string warned = Run("wait 0.5");
		Assert.Equal(1, Count(warned, "sound: countdown"));
		float factor = Controller.game_over_factor;
		Controller.add_score(100);
		Run("wait 0.02");
		// In one frame the line fell 0.002 and was pushed back 0.01, the most allowed per frame.
		Assert.Equal(factor + 0.002 - 0.01, Controller.game_over_factor, 4);
		string pushed = Run("wait 0.2");
		Assert.Equal(1, Count(pushed, "sound: stop"));
		// Pushing the line back below 0.8 plays the stop sound once and cancels the countdown.
		Assert.True(Controller.game_over_factor < 0.8f);
	}

	[Fact]
	public void SpawnerKeepsOneSpecialSquareAtATimeAndAnEffectBeatsABonus()
	{
		Start();
		StartGame(() => OneColour(bonusChance: 100, effectChance: 100));
		HashSet<GameObject> specials = new HashSet<GameObject>();
		int frames = 0;
		Until(() =>
		{
			// Over 300 frames (6 seconds) at most one special is alive at a time, and each one is
			// an effect square even though bonuses also have a 100 chance.
			List<GameObject> now = Engine.Objects.Where(go => go.GetComponent<effectSquareController>() || go.GetComponent<bonusSquareController>()).ToList();
			Assert.True(now.Count <= 1);
			Assert.All(now, go => Assert.True(go.GetComponent<effectSquareController>()));
			specials.UnionWith(now);
			return ++frames == 300;
		});
		// At least two different specials must appear, so a new one spawns after the last one is
		// gone. Ordinary squares must still spawn as well.
		Assert.True(specials.Count >= 2);
		Assert.NotEmpty(Squares);
	}

	[Fact]
	public void ShuffleMovesEveryElement()
	{
		// Twenty tries, because a shuffle that sometimes leaves an element in place could pass a
		// single try.
		for (int i = 0; i < 20; i++)
		{
			int[] ids = { 0, 1, 2, 3, 4 };
			spawner.ShuffleArray(ids);
			Assert.All(Enumerable.Range(0, 5), j => Assert.NotEqual(j, ids[j]));
		}
	}

	[Fact]
	public void LoyalIsReportedFromTheTenthWave()
	{
		Start();
		StartGame(() =>
		{
			OneColour();
			// With speed 0 the line never falls, so the game keeps going until the tenth wave.
			Controller.game_over_speed = 0;
		});
		// The limit is raised to 100 seconds from the default 20, because the tenth wave comes
		// after about 70 seconds.
		Until(() => Achievements.Contains("YOUR_ACHIEVEMENT_ID_LOYAL"), 100);
		Assert.InRange(Time.time, 70, 80);
	}

	[Fact]
	public void BombClearsWithoutScoreBreaksTheRunAndIsBuzzkillOnlyFirstInAWave()
	{
		Start();
		StartGame(() =>
		{
			OneColour(effectChance: 100);
			// Dropping the first effect square leaves the bomb, so every effect square that spawns
			// here is a bomb.
			Spawner.effect_squares = Spawner.effect_squares.Skip(1).ToArray();
		});
		effectSquareController bomb = Spawned<effectSquareController>("bomb");
		Until(() => Squares.Count >= 2);
		List<squareController> squares = Squares;
		Click(bomb);
		Run("wait 0.4");
		Assert.All(squares, s => Assert.True(s.has_been_clicked));
		Assert.Equal(0, Controller.m_targetScore);
		Tap(1);
		Assert.Equal(50, Controller.m_targetScore);
		Click(Spawned<effectSquareController>("bomb"));
		// Two bombs have been clicked by this point, and exactly one Buzzkill is expected.
		Assert.Equal(new[] { "YOUR_ACHIEVEMENT_ID_BUZZKILL" }, Achievements);
	}

	[Fact]
	public void TutorialRetriesALessonWhenItFails()
	{
		Start("");
		Run("wait 1");
		tutorial_spawner tutorial = Find<tutorial_spawner>("Tutorial_Spawner");
		GameObject first = Squares.Single().gameObject;
		// Waiting until the single square is replaced by another one shows that the first lesson
		// repeats.
		Until(() => Squares.Count == 1 && Squares[0].gameObject != first);
		Assert.Equal(tutorial_spawner.TutorialState.PHASE_1, tutorial.m_state);

		void Fails(tutorial_spawner.TutorialState init, Action mistake, tutorial_spawner.TutorialState retry)
		{
			// Sets the tutorial to a lesson's start and waits for the next enum value, which
			// relies on each INIT value being followed by its lesson. A mistake should send the
			// tutorial back to the previous lesson's POST state, after which it restarts the
			// lesson.
			tutorial.m_state = init;
			Until(() => tutorial.m_state == init + 1);
			mistake();
			Until(() => tutorial.m_state == retry);
			Until(() => tutorial.m_state == init + 1);
		}
		Fails(tutorial_spawner.TutorialState.PHASE_3_INIT, () => Tap(1), tutorial_spawner.TutorialState.PHASE_2_POST);
		Fails(tutorial_spawner.TutorialState.PHASE_4_INIT, () => Tap(1), tutorial_spawner.TutorialState.PHASE_3_POST);
		Fails(tutorial_spawner.TutorialState.PHASE_5_INIT, () => Click(Spawned<effectSquareController>("bomb")), tutorial_spawner.TutorialState.PHASE_4_POST);

		// Two taps where the bomb lesson asks for three: once the squares are gone, a new wave.
		List<squareController> wave = Tap(2).Concat(Squares).ToList();
		Until(() => Squares.Count > 0 && !wave.Intersect(Squares).Any());
	}

	[Fact]
	public void HighScoreIsAnnouncedAndSavedOnceOnlyWhenBeaten()
	{
		Start();
		StartGame(() => OneColour());
		Tap(3);
		Assert.DoesNotContain("sound: new_highscore", Run("wait 1"));
		EndGame();
		// With no high score saved, nothing is announced during play. The game-over screen then
		// announces the new score once.
		Assert.Equal(1, Count(Run("wait 2"), "sound: new_highscore"));

		Run("click button_continue");
		StartGame(() => OneColour());
		Tap(1);
		EndGame();
		// A second game scoring 10 beats nothing, so there is no announcement and the saved 260
		// stays.
		Assert.DoesNotContain("sound: new_highscore", Run("wait 2"));
		Assert.Contains("squarsHighscore\tfloat\t260", SavedPrefs());
	}
}
