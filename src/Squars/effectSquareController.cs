/*
 * Handles a tapped special square. The tap removes the collider, applies slow motion or bomb to
 * the game controller, plays a sound and triggers the death animation. It also notifies the
 * tutorial spawner when one is present. On destruction it clears the spawner's special-square
 * flag, which lets the spawner create another special square.
 */
using UnityEngine;

namespace Squars
{
    public class effectSquareController : MonoBehaviour
    {
        public GameController.Effect effect_id;

        Animator effectSquare_anim;

        Color myColour;

        GameController game_controller;
        spawner spawner;
        tutorial_spawner tutorialSpawner;

        SoundController snd_controller;


        // Use this for initialization
        void Start()
        {
            game_controller = GameObject.Find("GameController").GetComponent<GameController>();

            effectSquare_anim = GetComponent<Animator>();

            myColour = GetComponent<SpriteRenderer>().color;

            GameObject obj = GameObject.Find("spawner");

            // The spawner and the tutorial spawner may be absent from a scene, so these references
            // can stay null and every later use checks them first.
            if (obj)
                spawner = obj.GetComponent<spawner>();

            GameObject tutorialSpawnerObj = GameObject.Find("Tutorial_Spawner");

            if (tutorialSpawnerObj)
            {
                tutorialSpawner = tutorialSpawnerObj.GetComponent<tutorial_spawner>();
            }

          

            snd_controller = GameObject.Find("SoundController").GetComponent<SoundController>();
        }

        void Update()
        {
            if (transform.position.y < -10)
                Destroy(gameObject);
        }

        void OnMouseDown()
        {
            // Removing the collider first stops any further OnMouseDown on this square.
            Destroy(GetComponent<BoxCollider2D>());

            switch (effect_id)
            {
                case GameController.Effect.SLOW_MO:
                    // Slows the shared game speed to a tenth; the SLOW_MO flag also makes
                    // cameraShake skip its bursts.
                    game_controller.current_game_speed = 0.1f;
                    game_controller.m_effect_active = GameController.Effect.SLOW_MO;

                    game_controller.square_count_this_phase++;


                    if (snd_controller)
                        snd_controller.SND_bullet_time();
                    
                    break;

                case GameController.Effect.BOMB:
                    // The counter is zero only when nothing has been tapped since the spawner's
                    // last pause reset, so a bomb tapped first in a phase reports this
                    // achievement.
                    if(game_controller.square_count_this_phase == 0)
                    {
                        Social.ReportProgress("YOUR_ACHIEVEMENT_ID_BUZZKILL", 100, success => { });
                    }

                    game_controller.square_count_this_phase++;
                    game_controller.m_effect_active = GameController.Effect.BOMB;


                    if(snd_controller)
                        snd_controller.SND_bomb_tap();

                    break;
                default:
                    break;
            }


            effectSquare_anim.SetTrigger("effect_death");

            if (tutorialSpawner)
            {
                tutorialSpawner.slow_mo_clicked();
            }
        }

        /// <summary>
        /// Runs both after the death animation and when the square falls below y -10, so the
        /// spawner flag is cleared in both cases.
        /// </summary>
        void OnDestroy()
        {
            if(spawner)
                spawner.special_square_active = false;
        }

        void DestroySelf()
        {
            Destroy(gameObject);
        }

        void spawnParticle(GameObject particle)
        {
            // Sets the colour on the passed particle prefab itself before instancing, so the new
            // copy inherits it.
            particle.GetComponent<ParticleSystem>().startColor = myColour;

            Instantiate(particle, transform.position, transform.rotation);
        }
    }
}
