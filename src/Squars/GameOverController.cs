/*
 * Game-over screen that counts the final score up from zero, reveals a new-highscore banner, and
 * offers sharing, leaderboards and restart. Start reads the final score from the persistent
 * GameController's m_targetScore and starts finalScoreTicker; Update reacts as the counted score
 * passes the stored highscore and then the final score. The leaderboard score is reported when the
 * ticker lands on the final score.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Text;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;

namespace Squars
{
	public class GameOverController : MonoBehaviour
	{
		// Twitter URL
		private const string TWITTER_ADDRESS = "http://twitter.com/intent/tweet";
		private const string TWEET_LANGUAGE = "en";
		public int scorePerTick = 1;
		public float timePerTick = 1.0f;
		private Animator leaderboardsIcon_anim;
		private Animator highscore_anim;
		private Animator achievementsButton_anim;
		private Animator twitterIcon_anim;
		private Animator continueIcon_anim;
		private GameController Game_Controller;
		private SoundController snd_controller;
		/// <summary>
		/// Final score copied from GameController in Start; stays 0 when no controller is found.
		/// </summary>
		private float finalHighscore;
		/// <summary>
		/// Counted-up value shown on screen; finalScoreTicker moves it toward finalHighscore.
		/// </summary>
		private float currentScore;
		private Text highscoreText;
		public ParticleSystem filledParticles;
		public ParticleSystem hollowParticles;
		private Animator newHighscore_anim;
		private bool newHighscore_shown;
		
		// Use this for initialization
		void Start ()
		{
			newHighscore_anim = GameObject.Find("panel_newHighscore").GetComponent<Animator>();
			continueIcon_anim = GameObject.Find("button_continue").GetComponent<Animator>();
			twitterIcon_anim = GameObject.Find("button_twitter").GetComponent<Animator>();
			leaderboardsIcon_anim = GameObject.Find("button_leaderboards").GetComponent<Animator>();
			highscore_anim = GameObject.Find("panel_finalScore").GetComponent<Animator>();
			
			snd_controller = GameObject.Find("SoundController").GetComponent<SoundController>();
			
			GameObject game_controller = GameObject.Find("GameController");
			if (game_controller != null)
			{
				// Find the game controller, set the final score
				Game_Controller = GameObject.Find("GameController").GetComponent<GameController>();
			}
			
			highscoreText = GameObject.Find("finalScoreText").GetComponent<Text>();
			
			if (Game_Controller != null)
			{
				finalHighscore = Game_Controller.m_targetScore;
			}
			
			highscore_anim.SetTrigger("finalScore_intro");
			leaderboardsIcon_anim.ResetTrigger("show_button");
			StartCoroutine("finalScoreTicker");
		}
		
		void Update()
		{
			// Once the counted score passes the stored highscore, the banner and sound play once
			// and the run's target score is saved as the new highscore.
			if (Game_Controller && currentScore > Game_Controller.highscore && !newHighscore_shown)
			{
				newHighscore_anim.SetTrigger("new_highscore");
				snd_controller.SND_new_highscore();
				PlayerPrefs.SetFloat("squarsHighscore", Game_Controller.m_targetScore);
				PlayerPrefs.Save();
				newHighscore_shown = true;
			}
			
			// The "0:0,0" format would print 0 as "00", so a zero final score uses the alignment
			// form; otherwise e.g. 12345 prints as "12,345".
			if(finalHighscore == 0)
 				highscoreText.text = string.Format("{0,0}", currentScore);
			else		
    			highscoreText.text = string.Format("{0:0,0}", currentScore);
			
			// Once counting reaches the final score, the leaderboards button is shown and
			// particles play.
			if (currentScore >= finalHighscore)
			{
				leaderboardsIcon_anim.SetTrigger("show_button");
				enableParticles();
			}
		}
		
		// Coroutine to update the score over time.
		public IEnumerator finalScoreTicker() {
			while (true) {
				if (currentScore < finalHighscore) {
					// The last step snaps to the final score and reports it, after which the outer
					// condition stays false; e.g. final 5 with scorePerTick 2 counts 0, 2, 4, 5.
					if (currentScore + scorePerTick >= finalHighscore) {
						currentScore = finalHighscore;
						
						// Check if user is authorised, true-> report their score.
						if (Game_Controller.m_authorised) {
							Social.ReportScore((long)currentScore, "LEADERBOARD_HIGHSCORE_ID", (bool success) => {  });
						}	
					} else {
					currentScore += scorePerTick;
					}
				}
				// WaitForSeconds uses scaled time; GameController restores the scale to 1 on game
				// over, so ticks run at timePerTick seconds.
				yield return new WaitForSeconds(timePerTick);
			}
		}
		
		//Particles Stuff!		
		private void enableParticles(){
			filledParticles.Play();
			hollowParticles.Play();
			StartCoroutine(disableParticles());
		}
		
		private IEnumerator disableParticles(){
			   // Particles run for one second of scaled time before both systems stop.
			   yield return new WaitForSeconds (1);
				filledParticles.Stop();
				hollowParticles.Stop();
		}
		// Post to twitter
		
		public void post_to_twitter ( ) {
			// Create the tweet text.
			StringBuilder sb = new StringBuilder ();
			sb.Append("I just scored "+finalHighscore+" on SQUARS");
			
			
			// Create the twitter URL.
			StringBuilder url = new StringBuilder ();
			url.Append (TWITTER_ADDRESS);
			// The message and language are URL-escaped before being added as query parameters to
			// the share address.
			url.Append ("?text=").Append (WWW.EscapeURL (sb.ToString ()));
			url.Append ("&lang=").Append (WWW.EscapeURL (TWEET_LANGUAGE));
			
			// Open the twitter URL in the browser.
			Application.OpenURL (url.ToString ());
			
			// Check if user is authorised, true-> report tweet achievement progress
			if (Game_Controller.m_authorised)
			{
				Social.ReportProgress("ACHIEVEMENT_TWEET_ID", 100.0, (bool success) => { });
			}
		}
		
		public void show_leaderboard()
		{
			if (Game_Controller.m_authorised)
			{
				Social.ShowLeaderboardUI();
			}
		}

		//Load the game scene.
		public void restartGame()
		{
			// Returns to the play scene through the persistent controller, which also handles ads
			// and resets the run.
			Game_Controller.restart_game();
		}
	}
}
