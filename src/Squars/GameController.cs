/*
 * Persistent controller that drives the game's scene flow, scoring, timed effects and the falling
 * game-over line. Update first advances a state machine (splash and sign-in, menu wiring, play,
 * game over), then moves the game-over line down over time while scoring pushes it back up, then
 * runs any effect requested through m_effect_active. Other scripts feed it through add_score,
 * square_count_this_phase and m_effect_active, and HUDController ticks m_currentScore toward
 * m_targetScore. restart_game reloads the play scene and returns the machine to MENUINIT, which
 * rewires the menu buttons and resets the per-run values.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;

namespace Squars
{
	public class GameController : MonoBehaviour
	{
		public enum Effect
		{
			NONE,
			SLOW_MO,
			BOMB,
			BLUE_BOMB,
			GREEN_BOMB,
			PINK_BOMB
		};
		public enum GameState
		{
			SPLASH_INIT,
			SPLASH,
			LOAD_MENU,
			WAIT_FOR_GAME_LEVEL,
			MENUINIT,
			MENU,
			TUTORIAL,
			PLAYINGINIT,
			PLAYING,
			PAUSED,
			GAMEOVERINIT,
			GAMEOVER
		};
		/// <summary>
		/// Current phase of the flow; Update reads it every frame and HUDController switches its
		/// layout on it.
		/// </summary>
		public GameState m_state = GameState.MENU;
		public float highscore;
		/// <summary>
		/// Score earned so far; m_currentScore is the displayed value that HUDController raises
		/// toward this one tick by tick.
		/// </summary>
		public float m_targetScore = 0.0f;
		public float m_currentScore = 0.0f;
		public int m_last_colour_click = -1;
		public int m_colour_run = 0;
		public Effect m_effect_active = Effect.NONE;
		public float m_slow_mo_duration = 1.0f;
		public GameObject slow_mo_line;
		private float m_slow_mo_end;
		private float m_slow_mo_start;
		public GameObject game_over_line;
		public float game_over_speed = 0.1f;
		public float bomb_destroy_rate = 0.1f;
		public float current_game_speed = 1.0f;
		private GameObject HUD_playButton;
		private AudioClip intro;
		private AudioSource audio;
		private Animator HUD_playButton_anim;
		private GameObject line_effect;
		private GameObject game_over_line_effect;
		/// <summary>
		/// Progress of the game-over line from 0 (top, y = 5) to 1 (bottom, y = -5); reaching 1
		/// ends the run.
		/// </summary>
		public float game_over_factor = 0.0f;
		/// <summary>
		/// Pending push-back from scoring, drained into game_over_factor at most 0.01 per frame.
		/// </summary>
		public float game_over_plus_factor = 0.0f;
		/// <summary>
		/// The first GameController to start; later copies destroy themselves in Start.
		/// </summary>
		private static GameController instanceRef;
		private int m_bonus_colour;
		public GameObject last_square;
		public float startTime;
		public float fadeTime = 1;
		public bool fadeIn = true;
		private int m_screenshot_id;
		/// <summary>
		/// Starts at -1 so the first MENUINIT brings it to 0; restart_game uses its parity to space
		/// out ads.
		/// </summary>
		private int m_game_count = -1;
		
		[Header("SFX")]
		public AudioSource gameSFX;
		public AudioClip sfx_gameOver;
		public AudioClip sfx_squareTap;
		public bool m_authorised;
		private bool m_tutorial;
		private bool game_over_warning;
		
		void Start()
		{
			//Ensure that this object is never destroyed and that there is only one instance of the Gamecontroller in the game at any time.
			if (instanceRef == null)
			{
				instanceRef = this;
				DontDestroyOnLoad(gameObject);
				Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", true);
			}
			else
				DestroyImmediate(gameObject);
		
			// GetInt returns 0 when the key is missing, so the tutorial is queued only on the
			// first launch, and the key is saved at once so later launches skip it.
			int hasPlayed = PlayerPrefs.GetInt("HasPlayed");
			if (hasPlayed == 0)
			{
				m_tutorial = true;
				PlayerPrefs.SetInt("HasPlayed", 1);
				PlayerPrefs.Save();
			}
    
			//Ensure that the game controller object persists between scenes.
			DontDestroyOnLoad(this);
		}
		
		public int square_count_this_phase;
		
		private void ProcessAuthentication(bool success)
		{
			if (success) {
				Debug.Log("Authenticated, checking achievements");

				m_authorised = true;

			} else {
				Debug.Log("Failed to authenticate");
				m_authorised = false;
			}
		}
		
		void Update()
		{
			//Handles current game state and state changes.
			switch (m_state)
			{
			case GameState.SPLASH_INIT:
				// Activates the Play Games platform and signs in; ProcessAuthentication records
				// the result in m_authorised, which gates every leaderboard and achievement call
				// in this class.
				PlayGamesPlatform.Activate();
				Social.localUser.Authenticate(ProcessAuthentication);
				m_state = GameState.SPLASH;
				break;
			case GameState.SPLASH:
				// Waits until the scene with build index 1 is loaded, then wires the menu.
				if (Application.loadedLevel == 1)
					m_state = GameState.MENUINIT;
				break;
			case GameState.LOAD_MENU:
				if (m_tutorial)
				{
					loadTutorialLevel();
					m_tutorial = false;
					m_state = GameState.TUTORIAL;
				}
				else
				{
					Application.LoadLevel("Game");
					m_state = GameState.WAIT_FOR_GAME_LEVEL;
				}
				break;
			case GameState.WAIT_FOR_GAME_LEVEL:
				if (Application.loadedLevel == 1)
					m_state = GameState.MENUINIT;
				break;
			case GameState.MENUINIT:
				//Sets gameState.
			
				gameSFX = GetComponent<AudioSource>();

				// The buttons belong to the newly loaded scene, so listeners are added on every
				// MENUINIT rather than once.
				GameObject playButton = GameObject.Find("button_play");
				GameObject tutorialButton = GameObject.Find("button_tutorial");
				GameObject pauseButton = GameObject.Find("button_pause");
				GameObject leaderboardsIcon = GameObject.Find("button_leaderboards");
				GameObject achievementsIcon = GameObject.Find("button_achievements");
			
				Animator tutorialButton_anim = tutorialButton.GetComponent<Animator>();
			
				if (playButton)
				{
					playButton.GetComponent<Button>().onClick.AddListener(() => go_to_game());
					audio = playButton.GetComponent<AudioSource>();
				}
			
				if (tutorialButton)
					tutorialButton.GetComponent<Button>().onClick.AddListener(() => go_to_tutorial());
			
				if (achievementsIcon)
					achievementsIcon.GetComponent<Button>().onClick.AddListener(() => show_cheevos());
			
				if (leaderboardsIcon)
					leaderboardsIcon.GetComponent<Button>().onClick.AddListener(() => show_leaderboard());
			
				// Resets the per-run values so a restarted game starts from zero; the stored
				// highscore is reread so the HUD can compare against it.
				highscore = PlayerPrefs.GetFloat("squarsHighscore");
				m_targetScore = 0.0f;
				m_currentScore = 0.0f;
				m_last_colour_click = -1;
				m_colour_run = 0;
				game_over_factor = 0;	
				game_over_plus_factor = 0;
				m_effect_active = Effect.NONE;
				m_slow_mo_start = 0;
				m_state = GameState.MENU;
				m_game_count++;
				break;
			case GameState.MENU:
				break;
			case GameState.PLAYINGINIT:
				m_state = GameState.PLAYING;
				// Reuses the game-over line if one already exists instead of creating a second.
				if (game_over_line_effect == null)
					game_over_line_effect = Instantiate(game_over_line, new Vector2(0, -5.0f), Quaternion.identity);
				else
					game_over_line_effect.transform.position = new Vector2(0, -5.0f);
				break;
			
			case GameState.TUTORIAL:
			case GameState.PLAYING:
				if (Time.timeScale != current_game_speed)
				{
					Time.timeScale = current_game_speed;
					// Scales the physics step with the game speed so physics keeps the same number
					// of steps per game second; e.g. speed 0.5 gives a step of 0.01.
					Time.fixedDeltaTime = 0.02F * Time.timeScale;
				}
				break;
			case GameState.PAUSED:
				if (Time.timeScale != current_game_speed)
				{
					Time.timeScale = current_game_speed;
					Time.fixedDeltaTime = 0.02F * Time.timeScale;
				}
				break;
			case GameState.GAMEOVERINIT:
				// Ending a run removes both line effects and restores normal speed, so the
				// game-over scene and the next run do not start slowed.
				Destroy(line_effect);
				Destroy(game_over_line_effect);
				current_game_speed = 1.0f;
				Time.timeScale = current_game_speed;
				Time.fixedDeltaTime = 0.02F * Time.timeScale;
				m_effect_active = Effect.NONE;
				m_state = GameState.GAMEOVER;
				break;
			case GameState.GAMEOVER:
				break;
			default:
				break;
			}

			//Do game over stuff.
	    	if (game_over_line_effect != null)
			{
			    // Trace: with game_over_speed 0.1 the factor grows by 0.1 per second at normal
			    // speed, so an idle player reaches 1 after about ten seconds; a score of 10 adds
			    // 0.01 to game_over_plus_factor, which pulls the factor back by 0.01 in one frame.
			    game_over_factor += game_over_speed * Time.smoothDeltaTime;
				float plus = Mathf.Clamp(game_over_plus_factor, 0.0f, 0.01f);
				game_over_factor -= plus;
		    	// Factor 0 places the line at y = 5 and factor 1 at y = -5; e.g. 0.25 gives y =
		    	// 2.5.
		    	float actual_level = Mathf.Lerp(5.0f, -5.0f, game_over_factor);
		    	game_over_line_effect.transform.position = new Vector2(0.0f, actual_level);

				// Past 0.8 the countdown sound starts once, guarded by game_over_warning, and the
				// line pulses in alpha.
				if (game_over_factor > 0.8f)
				{
					if (!game_over_warning)
					{
						SoundController snd_controller = GameObject.Find("SoundController").GetComponent<SoundController>();
						if (snd_controller)
							snd_controller.SND_countdown();
						
						game_over_warning = true;
					}
					
					Color new_color = Color.red;

					if (fadeIn)
					{
					    // SmoothStep clamps t, so with fadeTime 1 the alpha rises from 0 to 1 over
					    // one second and the next branch lowers it over the following second.
					    float t = (Time.time - startTime)/fadeTime;
						float percent = Mathf.SmoothStep(0.0f, 1.0f, t);
						new_color = new Color(1.0f, 0.0f, 0.0f, percent);
						
						if(percent >= 1.0f)
						{
							fadeIn = false;
							startTime = Time.time;
						}  
					}

					// Only an if, not if/else, this resolves a bug when the game is very slow right at a low opacity. 
					if(!fadeIn)
					{
					    float t = (Time.time - startTime)/fadeTime;
						float percent = Mathf.SmoothStep(1.0f, 0.0f, t);
						new_color = new Color(1.0f, 0.0f, 0.0f, percent);
						
						if(percent <= 0.0f)
						{
							fadeIn = true;
							startTime = Time.time;
						} 
					}
			
		 			game_over_line_effect.GetComponent<LineRenderer>().SetColors(new_color, new_color);
				}
				else
				{
					// Dropping back to 0.8 or below restores a solid red line and stops the
					// countdown if it was playing.
					Color new_color = Color.red;
					game_over_line_effect.GetComponent<LineRenderer>().SetColors(new_color, new_color);
					
					if (game_over_warning)
					{
						SoundController snd_controller = GameObject.Find("SoundController").GetComponent<SoundController>();
						if (snd_controller)
							snd_controller.SND_countdown_stop();
						
						game_over_warning = false;
					}
				}
		 
				// Only the amount applied this frame is removed, so a large push-back is spread
				// over several frames.
				game_over_plus_factor -= plus;
				// Reaching the bottom loads the game-over scene; GAMEOVERINIT then destroys the
				// line so this block stops running.
				if (game_over_factor >= 1.0f)
				{
					Application.LoadLevel("GameOver");
					m_state = GameState.GAMEOVERINIT;
				}

				// Clamping keeps the factor from going below 0 when scoring outpaces the fall.
				game_over_plus_factor = Mathf.Clamp(game_over_plus_factor, 0.0f, 1.0f);
				game_over_factor = Mathf.Clamp(game_over_factor, 0.0f, 1.0f);
			}
	     
	    
		    //Handle effect state changes.
		    switch (m_effect_active)
		    {
			    case Effect.SLOW_MO:
					// A start time of 0 means the slow motion has not begun; the first frame
					// records start and end and spawns the timer line.
					if (m_slow_mo_start == 0)
					{
						m_slow_mo_start = Time.time;
						m_slow_mo_end = m_slow_mo_start + m_slow_mo_duration;
			    		line_effect = Instantiate(slow_mo_line, new Vector2(0, -5.0f), Quaternion.identity);
					}
					
					// When the duration has passed, speed returns to 1 and the start is zeroed so
					// the next slow motion starts fresh.
					if (m_slow_mo_end < Time.time)
					{
						current_game_speed = 1.0f;
						m_effect_active = Effect.NONE;
						m_slow_mo_start = 0;
						Destroy(line_effect);
					}
			    	
					if (line_effect != null)
					{
			    		// The remaining fraction goes from 1 to 0, so the timer line rises from y
			    		// = -5 to y = 5; e.g. duration 1 with 0.5 seconds left gives y = 0.
			    		float percent_complete = (m_slow_mo_end - Time.time) / m_slow_mo_duration;
			    		float actual_level = Mathf.Lerp(5.0f, -5.0f, percent_complete);
			    		line_effect.transform.position = new Vector2(0, actual_level);
					}
			    	    
					    break;
		    	case Effect.BOMB:
					// The effect is cleared right after scheduling so Bomb is scheduled once, then
					// runs every bomb_destroy_rate seconds.
					InvokeRepeating("Bomb", 0, bomb_destroy_rate);
					m_effect_active = Effect.NONE;
					break;
				case Effect.BLUE_BOMB:
				case Effect.GREEN_BOMB:
				case Effect.PINK_BOMB:
					InvokeRepeating("bonus_bomb", 0, 0.1f);
					// Maps the effect to a square colour id: BLUE_BOMB (3) gives 0, GREEN_BOMB 1,
					// PINK_BOMB 2, matching bonusSquareController, which sets BLUE_BOMB plus its
					// colour_id.
					m_bonus_colour = (int)m_effect_active - 3;
					m_effect_active = Effect.NONE;
					break;
			    default:
			    		break;
		    }
		    
			//Handle screenshot.
			if (Input.GetKeyDown("space"))
			{
				// Each space press writes a new numbered file, since m_screenshot_id only grows.
				Application.CaptureScreenshot ("C:\\Screenshots\\Screenshot_" + m_screenshot_id + ".png");
				m_screenshot_id++;
			}
		}
		
		
		
		/// <summary>
		/// Raises the target score, and the push-back on the game-over line by 0.001 per point.
		/// When signed in, only the highest threshold passed is reported on each call; e.g. a
		/// target of 30000 reports the 25000 achievement.
		/// </summary>
		public void add_score(float score)
		{
			m_targetScore += score;
	    	game_over_plus_factor += score * 0.001f;
		

			if (m_authorised)
			{
				// Checks for Score Based Achievements, if authorised
			    if (m_targetScore > 100000) {
					Social.ReportProgress("ACHIEVEMENT_SCORE_100000_ID", 100.0, (bool success) => { });	
				} else if (m_targetScore > 50000) {
					Social.ReportProgress("ACHIEVEMENT_SCORE_50000_ID", 100.0, (bool success) => { });
				} else if (m_targetScore > 25000) {
					Social.ReportProgress("ACHIEVEMENT_SCORE_25000_ID", 100.0, (bool success) => { });
				} else if (m_targetScore > 10000) {
					Social.ReportProgress("ACHIEVEMENT_SCORE_10000_ID", 100.0, (bool success) => { });
				} else if (m_targetScore > 5000) {
					Social.ReportProgress("ACHIEVEMENT_SCORE_5000_ID", 100.0, (bool success) => { });
				}
			}
		}
		
		public void startGame()
		{
			// PLAYINGINIT creates or resets the game-over line on the next Update before play
			// begins.
			m_state = GameState.PLAYINGINIT;
		}
		
		public void update_time_scale()
		{

	      
	    }
		 
		 /// <summary>
		 /// Called repeatedly through InvokeRepeating; each call removes one unclicked square
		 /// tagged blue without scoring it and breaks the colour run, and the first call that finds
		 /// none cancels the repeat.
		 /// </summary>
		 private void Bomb()
		 {
			 GameObject[] all_squares = GameObject.FindGameObjectsWithTag("blue");
			 foreach (GameObject sqr in all_squares)
			 {
				 squareController the_square = sqr.GetComponent<squareController>();
				 if (!the_square.has_been_clicked)
				 {
					 the_square.add_score = false;
					 m_colour_run = 0;
					 the_square.clicked();
					 the_square.square_anim.ResetTrigger("square_death");
					 the_square.square_anim.SetTrigger("square_death_bomb");
					 return;
				 }
			 }
			 CancelInvoke("Bomb");
		 }
		 
		 /// <summary>
		 /// Like Bomb, but only squares of m_bonus_colour are taken and add_score is left as it is,
		 /// so they can score; repeats every 0.1 seconds until none remain.
		 /// </summary>
		 private void bonus_bomb()
		 {
			 GameObject[] all_squares = GameObject.FindGameObjectsWithTag("blue");
			 foreach (GameObject sqr in all_squares)
			 {
				 squareController the_square = sqr.GetComponent<squareController>();
				 if (m_bonus_colour == the_square.colour_id && !the_square.has_been_clicked)
				 {
					 the_square.clicked();
					 return;
				 }
			 }
			 CancelInvoke("bonus_bomb");
		 }
		
		//Load the tutorial scene.
		public void loadTutorialLevel()
		{
			Application.LoadLevel ("Tutorial");
		}
	 
		/// <summary>
		/// Trace of ads: the first menu leaves m_game_count at 0, so the first restart shows an ad,
		/// the second (count 1) does not, and the third (count 2) does.
		/// </summary>
		public void restart_game()
		{
			Application.LoadLevel("Game");

			// Every time N games played, wait until show ad, N such that it only shows after art game
			// and is only shown 1/N times. 
			if (m_game_count % 2 == 0)
				StartCoroutine(ShowAdWhenReady());
			
			m_state = GameState.MENUINIT;
		}
		
		// Show an advert, only if ready.
		IEnumerator ShowAdWhenReady() {
			// Polls once per frame until an ad is ready; the controller persists across scenes, so
			// the wait survives the scene load.
			while (!Advertisement.IsReady())
				yield return null;
			Advertisement.Show();
		}
	 
		public void show_cheevos()
		{
			// Opens the achievements screen only from the menu or game over, and only when signed
			// in.
			if (m_state == GameState.MENU || m_state == GameState.GAMEOVER)
			{
				// Show achievements, if authorised.
				if (m_authorised)
				{
					Social.ShowAchievementsUI();
				}
			}
		}

			
		public void go_to_game()
		{
			HUD_playButton = GameObject.Find("button_play");
			HUD_playButton_anim = HUD_playButton.GetComponent<Animator>();
			// Only starts the play button's animation; this method changes no game state itself.
			HUD_playButton_anim.SetTrigger("go_to_game");
		}
		
		public void go_to_tutorial()
		{
			// Vanish main buttons, then show tutorial, load when animation complete.
			HUD_playButton = GameObject.Find("button_play");
			HUD_playButton_anim = HUD_playButton.GetComponent<Animator>();
			HUD_playButton_anim.SetTrigger("go_to_tutorial");
		}

		
		public void show_leaderboard()
		{
			if (m_state == GameState.MENU || m_state == GameState.GAMEOVER)
			{
				// Load leaderboard screen if user is authorised
				if (m_authorised)
				{
					Social.ShowLeaderboardUI();
				}
			}
		}

	}
}
