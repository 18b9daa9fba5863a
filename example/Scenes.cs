/*
 * Builds by hand every scene and prefab the game scripts rely on, giving objects the names the
 * scripts look up and setting the values and references an inspector would. Register makes the
 * shared prefabs first, then registers four builders whose order sets each scene's index; the
 * engine runs a builder each time its scene loads. Animator clips stand in for animation events:
 * each clip lists the methods sent to the object's behaviours when the clip ends, with one
 * argument such as the particle prefab.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Squars;

/// <summary>
/// The engine's part: the four scenes with the objects the scripts look up by name, their
/// components, inspector values and prefab links, and the clips that fire animation events.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Kept in the same order as the AddScene calls, so an index here is the scene's level index,
	/// which is how Program reads Application.loadedLevel.
	/// </summary>
	public static readonly string[] names = { "Splash", "Game", "Tutorial", "GameOver" };

	/// <summary>
	/// Set once by Register and read by the scene builders, which run only when a scene loads, so
	/// Register has to come first.
	/// </summary>
	static GameObject particle, square, bonus, timeWarp, bomb, gameOverLine, slowMoLine;

	/// <summary>Builds the prefabs and registers the scenes, in the order the scripts take them.</summary>
	public static void Register()
	{
		// Made before the squares and effects, because their death clips store this reference as
		// the argument for spawnParticle.
		particle = Engine.Prefab("particle");
		particle.AddComponent<ParticleSystem>();
		particle.AddComponent<destroy_delay>().delayTime = 1.0f;

		GameObject comboText = Engine.Prefab("combo text");
		comboText.AddComponent<RectTransform>();
		comboText.AddComponent<Text>();
		Animator comboAnim = comboText.AddComponent<Animator>();
		comboAnim.entryClip = "combo";
		// The combo clip is also the entry clip, so it starts with the object and sends destroyMe
		// when it ends.
		comboAnim.AddClip("combo", null, "destroyMe");
		// Square copies keep pointing at this component on the combo text prefab, since it lies
		// outside the square's own hierarchy.
		destroy_comboText combo = comboText.AddComponent<destroy_comboText>();

		square = Square("square", "hollow");
		square.tag = "blue";
		// The bomb death clip calls bomb_colour_change before the same spawnParticle and
		// DestroySelf pair; events go out in the listed order.
		square.GetComponent<Animator>().AddClip("square_death", particle, "spawnParticle", "DestroySelf");
		square.GetComponent<Animator>().AddClip("square_death_bomb", particle, "bomb_colour_change", "spawnParticle", "DestroySelf");
		square.AddComponent<squareController>().combo_text = combo;

		bonus = Square("bonus", "flash");
		bonus.GetComponent<Animator>().AddClip("square_bonus_death", particle, "spawnParticle", "DestroySelf");
		bonus.AddComponent<bonusSquareController>();

		timeWarp = Effect("time warp", GameController.Effect.SLOW_MO);
		bomb = Effect("bomb", GameController.Effect.BOMB);
		gameOverLine = Engine.Prefab("game over line");
		gameOverLine.AddComponent<LineRenderer>();
		slowMoLine = Engine.Prefab("slow mo line");
		slowMoLine.AddComponent<LineRenderer>();

		Engine.AddScene(names[0], Splash);
		Engine.AddScene(names[1], Game);
		Engine.AddScene(names[2], Tutorial);
		Engine.AddScene(names[3], GameOver);
	}

	/// <summary>
	/// The layout every falling piece shares: the collider lets a click reach OnMouseDown, and a
	/// sprite together with a collider is what Program's show command lists.
	/// </summary>
	static GameObject Body(string name)
	{
		GameObject go = Engine.Prefab(name);
		go.AddComponent<SpriteRenderer>();
		go.AddComponent<Animator>();
		go.AddComponent<Rigidbody2D>();
		go.AddComponent<BoxCollider2D>();
		return go;
	}

	static GameObject Square(string name, string firstChild)
	{
		GameObject go = Body(name);
		// Added in this order, so the first child is child 0 and border is child 1.
		Child(go, firstChild).AddComponent<SpriteRenderer>();
		Child(go, "border").AddComponent<SpriteRenderer>();
		return go;
	}

	static GameObject Effect(string name, GameController.Effect effect)
	{
		GameObject go = Body(name);
		go.GetComponent<Animator>().AddClip("effect_death", particle, "spawnParticle", "DestroySelf");
		go.AddComponent<effectSquareController>().effect_id = effect;
		return go;
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform);
		return go;
	}

	static Button Button(GameObject canvas, string name)
	{
		GameObject go = Child(canvas, name);
		go.AddComponent<Animator>();
		return go.AddComponent<Button>();
	}

	static ParticleSystem Particles(GameObject parent, string name)
	{
		return Child(parent, name).AddComponent<ParticleSystem>();
	}

	static Text Label(GameObject canvas, string name)
	{
		GameObject go = Child(canvas, name);
		go.AddComponent<RectTransform>();
		return go.AddComponent<Text>();
	}

	static GameObject Canvas()
	{
		GameObject canvas = new GameObject("Canvas");
		canvas.AddComponent<RectTransform>();
		return canvas;
	}

	// Each clip field holds a clip named after it.
	static void Sounds()
	{
		GameObject go = new GameObject("SoundController");
		SoundController sounds = go.AddComponent<SoundController>();
		sounds.sound_source = go.AddComponent<AudioSource>();
		// GetFields() with no flags returns public fields only, so a non-public clip field is left
		// unset.
		foreach (FieldInfo f in typeof(SoundController).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
			f.SetValue(sounds, new AudioClip { name = f.Name });
	}

	static void Splash()
	{
		// Only the splash scene creates a GameController; the later builders make none.
		GameController controller = new GameObject("GameController").AddComponent<GameController>();
		controller.m_state = GameController.GameState.SPLASH_INIT;
		controller.game_over_line = gameOverLine;
		controller.slow_mo_line = slowMoLine;

		GameObject splash = new GameObject("splash");
		Animator anim = splash.AddComponent<Animator>();
		anim.entryClip = "splash";
		// The splash clip starts with the object and, once it ends, sends splashToMenu to the
		// object's behaviours, here moveToMenu.
		anim.AddClip("splash", null, "splashToMenu");
		splash.AddComponent<moveToMenu>();
	}

	static void Game()
	{
		GameObject cam = new GameObject("Main Camera");
		cam.transform.position = new Vector3(0, 0, -10);
		cam.AddComponent<Camera>();
		cameraShake shake = cam.AddComponent<cameraShake>();
		shake.idle_shake = true;
		shake.amplitudeX = 0.05f;
		shake.amplitudeY = 0.05f;

		Sounds();

		spawner spawn = new GameObject("spawner").AddComponent<spawner>();
		spawn.squares = new[] { square };
		// Three colours here; the tutorial spawner gets only the first two.
		spawn.square_colours = new[] { new Color(0.2f, 0.5f, 1.0f), new Color(0.3f, 0.8f, 0.3f), new Color(1.0f, 0.4f, 0.7f) };
		spawn.bonus_squares = new[] { bonus };
		spawn.effect_squares = new[] { timeWarp, bomb };
		// Five lanes one unit apart, from x -2 to 2 at y -6; the tutorial uses the middle three.
		spawn.positions = new[] { new Vector2(-2, -6), new Vector2(-1, -6), new Vector2(0, -6), new Vector2(1, -6), new Vector2(2, -6) };

		GameObject canvas = Canvas();
		GameObject play = Button(canvas, "button_play").gameObject;
		Animator playAnim = play.GetComponent<Animator>();
		// Events of these clips go only to the behaviours on this button. go_to_game and
		// go_to_tutorial send the same three icon outro calls and differ only in their last event,
		// just as play_outro_play and play_outro_tutorial differ only in sending goToGame or
		// goToTutorial.
		playAnim.AddClip("go_to_game", null, "startTutorialAnimOutro", "startLeaderboardsAnimOutro", "startAchievementsAnimOutro", "startPlayButtonOutro_play");
		playAnim.AddClip("play_outro_play", null, "goToGame");
		playAnim.AddClip("go_to_tutorial", null, "startTutorialAnimOutro", "startLeaderboardsAnimOutro", "startAchievementsAnimOutro", "startPlayButtonOutro_tutorial");
		playAnim.AddClip("play_outro_tutorial", null, "goToTutorial");
		playAnim.AddClip("play_intro", null, "startTutorialAnim", "startLeaderboardsAnim", "startAchievementsAnim");
		play.AddComponent<AudioSource>();
		play.AddComponent<chooseRandomColour>();
		play.AddComponent<showIconTriggers>();
		play.AddComponent<Image>();
		play.AddComponent<getRandomColour>();
		Button(canvas, "button_tutorial");
		Button(canvas, "button_leaderboards");
		Button(canvas, "button_achievements");

		GameObject scorePanel = Child(canvas, "panel_score");
		// When score_intro ends, it sends moveToIdle to this panel's behaviours.
		scorePanel.AddComponent<Animator>().AddClip("score_intro", null, "moveToIdle");
		scorePanel.AddComponent<score_move_to_idle>();
		Label(canvas, "ScoreText");

		GameObject highscorePanel = Child(canvas, "panel_highscore");
		// When new_highscore ends, this panel gets SpawnParticles and then DestroySelf, unlike the
		// GameOver panel's clip, which sends only SpawnParticles.
		highscorePanel.AddComponent<Animator>().AddClip("new_highscore", null, "SpawnParticles", "DestroySelf");
		highscoreController highscore = highscorePanel.AddComponent<highscoreController>();
		// Both particle systems are children of the panel, so destroying the panel destroys them
		// with it.
		highscore.filledParticles = Particles(highscorePanel, "filledParticles");
		highscore.hollowParticles = Particles(highscorePanel, "hollowParticles");

		Child(canvas, "fps").AddComponent<fpsscript>();

		HUDController hud = new GameObject("HUD").AddComponent<HUDController>();
		hud.scorePerTick = 10;
		hud.timePerTick = 0.02f;
	}

	static void Tutorial()
	{
		tutorial_spawner spawn = new GameObject("Tutorial_Spawner").AddComponent<tutorial_spawner>();
		spawn.squares = new[] { square };
		spawn.square_colours = new[] { new Color(0.2f, 0.5f, 1.0f), new Color(0.3f, 0.8f, 0.3f) };
		spawn.bonus_squares = new[] { bonus };
		spawn.effect_squares = new[] { timeWarp, bomb };
		spawn.positions = new[] { new Vector2(-1, -6), new Vector2(0, -6), new Vector2(1, -6) };
		// In the tutorial the spawner holds the game over line itself; in the splash scene it goes
		// to GameController instead.
		spawn.game_over_line = gameOverLine;

		// This Animator has no clips, so any trigger set on it never plays anything.
		new GameObject("panel_phase").AddComponent<Animator>();
		new GameObject("text_phase").AddComponent<Text>();
		Sounds();
		Canvas();
	}

	static void GameOver()
	{
		GameObject gameOver = new GameObject("GameOver");
		GameOverController controller = gameOver.AddComponent<GameOverController>();
		controller.scorePerTick = 10;
		controller.timePerTick = 0.02f;
		controller.filledParticles = Particles(gameOver, "filledParticles");
		controller.hollowParticles = Particles(gameOver, "hollowParticles");

		GameObject canvas = Canvas();
		GameObject newHighscore = Child(canvas, "panel_newHighscore");
		newHighscore.AddComponent<Animator>().AddClip("new_highscore", null, "SpawnParticles");
		newHighscore_animEvent highscore = newHighscore.AddComponent<newHighscore_animEvent>();
		highscore.filledParticles = Particles(newHighscore, "filledParticles");
		highscore.hollowParticles = Particles(newHighscore, "hollowParticles");

		GameObject finalScore = Child(canvas, "panel_finalScore");
		finalScore.AddComponent<Animator>().AddClip("finalScore_intro", null, "startTwitterAnim", "startContinueAnim");
		finalScore.AddComponent<showIconTriggers>();
		Label(canvas, "finalScoreText");

		// These buttons are wired to GameOverController in code, unlike the Game scene's buttons,
		// which get no listeners here.
		Button(canvas, "button_continue").onClick.AddListener(controller.restartGame);
		Button(canvas, "button_twitter").onClick.AddListener(controller.post_to_twitter);
		Button(canvas, "button_leaderboards").onClick.AddListener(controller.show_leaderboard);

		Sounds();
		new GameObject("background").AddComponent<RestartScript>();
	}
}
