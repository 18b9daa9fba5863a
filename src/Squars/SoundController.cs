/*
 * Plays the game's sound effects as one-shot clips through a single shared AudioSource; other
 * scripts find it by the object name SoundController and call its SND_ methods.
 */
using UnityEngine;

namespace Squars
{
	public class SoundController : MonoBehaviour
	{
		public AudioSource sound_source;
		public AudioClip death_clip;
		public AudioClip bullet_time;
		public AudioClip game_over;
		public AudioClip bomb_tap;
		public AudioClip colour_bomb_tap;
		public AudioClip new_highscore;
		public AudioClip countdown;
	
		// Use this for initialization
		void Start ()
		{
	    
		}
	  
		// Update is called once per frame
		void Update ()
		{
	    
		}
	  
		public void SND_DestroySquare() {
			sound_source.PlayOneShot(death_clip);
		}
	  
		public void SND_game_over() {
			sound_source.PlayOneShot(game_over);
		}
		
		public void SND_countdown() {
			sound_source.PlayOneShot(countdown);
		}
		
		public void SND_countdown_stop() {
			// Clears looping and stops the shared source as a whole rather than a single clip.
			sound_source.loop = false;
			sound_source.Stop();
		}
	    
		public void SND_bullet_time() {
			sound_source.PlayOneShot(bullet_time);
		} 
	  
		public void SND_bomb_tap() {
			sound_source.PlayOneShot(bomb_tap);
		}
		
		public void SND_colour_bomb_tap() {
			sound_source.PlayOneShot(colour_bomb_tap);
		}
	
		public void SND_new_highscore() {
			sound_source.PlayOneShot(new_highscore);
		}
	}
}
