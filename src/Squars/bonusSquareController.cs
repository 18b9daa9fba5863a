/*
 * Bonus square that, when tapped, asks GameController for a colour bomb matching its colour_id.
 * Start caches the controller, spawner and sound objects and tints its flash and border children
 * to its own sprite colour. A tap removes the collider, sets the effect and plays the death
 * animation, whose animation event calls DestroySelf; any destruction, including falling off
 * screen, clears the spawner's special-square flag.
 */
using UnityEngine;

namespace Squars
{
	public class bonusSquareController : MonoBehaviour
	{
		public int colour_id;
		private Animator bonusSquare_anim;
		private Color myColour;
		private GameController game_controller;
		private spawner spawner;
		private GameObject myBorder;
		private GameObject myFlash;
		private tutorial_spawner tutorialSpawner;
		private SoundController snd_controller;
		
		void Start ()
		{
			bonusSquare_anim = GetComponent <Animator>();
			game_controller = GameObject.Find("GameController").GetComponent<GameController>();
			
			GameObject spawner_obj = GameObject.Find("spawner");
			if (spawner_obj)
			{
				spawner = spawner_obj.GetComponent<spawner>();
			}
			
			myColour = GetComponent<SpriteRenderer>().color;
			
			// Child 0 is the flash and child 1 the border; both take the sprite colour so one
			// colour setting tints all three.
			myBorder = transform.GetChild(1).gameObject;
			myBorder.GetComponent<SpriteRenderer>().color = myColour;
			
			myFlash = transform.GetChild(0).gameObject;
			myFlash.GetComponent<SpriteRenderer>().color = myColour;
			
			GameObject tutorialSpawner_obj = GameObject.Find("Tutorial_Spawner");
			if (tutorialSpawner_obj)
			{
				tutorialSpawner = tutorialSpawner_obj.GetComponent<tutorial_spawner>();
			}
			
			snd_controller = GameObject.Find("SoundController").GetComponent<SoundController>();
			
		}
		
		
		//Update every frame.
		void Update ()
		{        
			//Destroy square when it goes off screen.
			if (transform.position.y < -10.0f)
			{
				Destroy(gameObject);
			}
		}
	  
	  
		//Called when a user taps the square.
		void OnMouseDown() 
		{
			// Removing the collider first keeps a second tap from firing the bomb again.
			Destroy(GetComponent<BoxCollider2D>());
			// Enum arithmetic: colour_id 0, 1, 2 gives BLUE_BOMB, GREEN_BOMB, PINK_BOMB;
			// GameController maps it back by subtracting 3.
			game_controller.m_effect_active = GameController.Effect.BLUE_BOMB + colour_id;
			game_controller.square_count_this_phase++;
			bonusSquare_anim.SetTrigger("square_bonus_death");
			
			// If in tutorial, notify on click
			if (tutorialSpawner)
			{
				tutorialSpawner.bonus_clicked();
			}
			if (snd_controller)
			{
				snd_controller.SND_colour_bomb_tap();
			}
		}
		
		void OnDestroy()
		{
			if (spawner)
				spawner.special_square_active = false;
		}
		
		/// <summary>
		/// Called from an animation event at the end of the death animation.
		/// </summary>
		void DestroySelf()
		{
			Destroy(gameObject);
		}

		void spawnParticle(GameObject particle)
		{
			// Tints the passed particle object before spawning a copy at the square, so the copy
			// takes the square's colour.
			particle.GetComponent<ParticleSystem>().startColor = myColour;
			Instantiate(particle, transform.position, transform.rotation);
		}
	}
}
