/*
 * In-game HUD that switches the menu buttons and score panel on the persistent GameController's
 * state and animates the score. Update re-reads the controller each frame, shows the menu buttons
 * in MENU and the score in PLAYING, and triggers the new-highscore banner once per run. The
 * scoreTicker coroutine is what moves the controller's m_currentScore up to m_targetScore, so the
 * displayed score lags behind scoring.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace Squars
{
	public class HUDController : MonoBehaviour
	{
		public int scorePerTick = 1;
		public float timePerTick = 1.0f;
		private GameObject HUD_playButton;
		private GameObject scoretextObject;
		private GameObject comboTextObject;
		private GameObject scoretextPanel;
		private GameObject tutorialButton;
		private GameObject achievementsButton;
		private GameObject leaderboardsButton;
		private SoundController snd_controller;
		private GameObject game_controller_obj;
		private GameController game_controller_script;
		private Animator HUD_playButton_anim;
		private Animator HUD_score_anim;
		private Animator highscore_anim;
		private Text scoreText;
		private Text comboText;
		private GameController game_controller;
		/// <summary>
		/// Limits the new-highscore banner to one showing per run; cleared whenever the state is
		/// not PLAYING.
		/// </summary>
		private bool highscore_flag;
	
		// Use this for initialization
		void Start ()
		{
			game_controller_obj = GameObject.Find ("GameController");
			game_controller_script = game_controller_obj.GetComponent<GameController>();
		
			scoretextPanel = GameObject.Find("panel_score");
			HUD_score_anim = scoretextPanel.GetComponent<Animator>();
			scoretextObject = GameObject.Find("ScoreText");
			scoreText = scoretextObject.GetComponent<Text>();
		
		
			HUD_playButton = GameObject.Find ("button_play");
			HUD_playButton_anim = HUD_playButton.GetComponent<Animator>();
		
			highscore_anim = GameObject.Find("panel_highscore").GetComponent<Animator>();
		
			tutorialButton = GameObject.Find("button_tutorial");
			leaderboardsButton = GameObject.Find("button_leaderboards");
			achievementsButton = GameObject.Find("button_achievements");
		
			StartCoroutine("scoreTicker");
		
			highscore_flag = false;
		}
	
		void Update ()
		{
			if (game_controller_obj != null)
			{	
				game_controller = game_controller_obj.GetComponent<GameController>();
				if (game_controller != null)
				{
					switch (game_controller.m_state)
					{
				
					// These calls and the intro trigger repeat every frame while the menu is
					// shown.
					case GameController.GameState.MENU:
						HUD_playButton.SetActive(true);
						tutorialButton.SetActive(true);
						leaderboardsButton.SetActive(true);
						achievementsButton.SetActive(true);
					
						scoretextPanel.SetActive(false);
						scoretextObject.SetActive(false);
						HUD_playButton_anim.SetTrigger("play_intro");
						highscore_flag = false;
						break;
					case GameController.GameState.PLAYING:
						leaderboardsButton.SetActive(false);
						achievementsButton.SetActive(false);
						tutorialButton.SetActive(false);
						
						HUD_playButton.SetActive(false);
						scoretextObject.SetActive(true);
						scoretextPanel.SetActive(true);
			
						// A stored highscore of 0 means no earlier score was saved, so the banner
						// is skipped on a first game.
						if (game_controller.highscore != 0 && game_controller.m_currentScore > game_controller.highscore && !highscore_flag)
						{
							highscore_anim.SetTrigger("new_highscore");
							snd_controller = GameObject.Find("SoundController").GetComponent<SoundController>();
							
							if (snd_controller)
								snd_controller.SND_new_highscore();
							
							highscore_flag = true;
						}
								
						// The "0:0,0" format would print 0 as "00", so zero uses the alignment
						// form instead.
						if(game_controller.m_currentScore == 0)
							scoreText.text = string.Format("{0,0}", game_controller.m_currentScore);
						else
							scoreText.text = string.Format("{0:0,0}", game_controller.m_currentScore);
						

						HUD_score_anim.SetTrigger("score_intro");
						
						break;
					default:
						highscore_flag = false;
						break;

					}
				}
			}
			else if (!game_controller)
				return;
			else if(game_controller.m_currentScore == 0)
					scoreText.text = string.Format("{0,0}", game_controller.m_currentScore);
			else
				scoreText.text = string.Format("{0:0,0}", game_controller.m_currentScore);
		}
		// Coroutine to update the score over time.
		public IEnumerator scoreTicker() {
			while (true) {
				// Does nothing until Update has first found the controller; e.g. a target of 5
				// with scorePerTick 2 shows 2, 4, then 5.
				if (game_controller && game_controller.m_currentScore < game_controller.m_targetScore){
					// The displayed score rises by scorePerTick each tick until it reaches the
					// target score. The last step stops at the target.
					game_controller.m_currentScore = Mathf.Min(game_controller.m_currentScore + scorePerTick, game_controller.m_targetScore);
					// score_add stays true while the score is still catching up, so the panel
					// animates during the count.
					HUD_score_anim.SetBool("score_add", true);
				} else {
					HUD_score_anim.SetBool("score_add", false);
				}
				yield return new WaitForSeconds(timePerTick);
			}
		}
	}
}
