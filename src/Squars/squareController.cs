/*
 * Controls a regular square. Start caches scene objects and tints the two child sprites with the
 * square's own colour. A tap removes the collider, plays animations and scores a combo against the
 * game controller's last tapped colour. The tap is then reported to the controller and, in the
 * tutorial, to the tutorial spawner. The controller's last_square, m_last_colour_click and
 * m_colour_run are shared by every square and carry the combo from tap to tap.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Squars
{
    public class squareController : MonoBehaviour
    {
        GameController game_controller;
        tutorial_spawner tutorialSpawner;

        SoundController snd_controller;

        /// <summary>
        /// Index into the spawner's square_colours, assigned right after Instantiate and before
        /// Start runs.
        /// </summary>
        public int colour_id = 0;

        public Animator square_anim;
        Animator scorePanel_anim;
        public bool add_score = true;

        public float pause_duration = 1.0f;
        float pause_start = -1.0f;

        Color myColour;

        GameObject myHollow;
        GameObject myBorder;

        Transform HUDTransform;
        RectTransform scoreTextPosition;

        float m_score_to_add;

        public bool has_been_clicked = false;

        public destroy_comboText combo_text;

        // Use this for initialization
        void Start()
        {

            game_controller = GameObject.Find("GameController").GetComponent<GameController>();
            square_anim = GetComponent<Animator>();
            snd_controller = GameObject.Find("SoundController").GetComponent<SoundController>();

            GameObject tutorialSpawnerObj = GameObject.Find("Tutorial_Spawner");

            if (tutorialSpawnerObj)
            {
                tutorialSpawner = tutorialSpawnerObj.GetComponent<tutorial_spawner>();
            }

            GameObject scorePanelObj = GameObject.Find("panel_score");

            if (scorePanelObj)
            {
                scorePanel_anim = scorePanelObj.GetComponent<Animator>();

            }



            // Reads the colour the spawner set after Instantiate, so the children match the chosen
            // palette entry.
            myColour = GetComponent<SpriteRenderer>().color;

            //set hollow and border sprites to same colour
            myHollow = transform.GetChild(0).gameObject;
            myHollow.GetComponent<SpriteRenderer>().color = myColour;

            myBorder = transform.GetChild(1).gameObject;
            myBorder.GetComponent<SpriteRenderer>().color = myColour;

            GameObject hudObject = GameObject.Find("HUDCanvas");

            if (hudObject)
            {
                HUDTransform = hudObject.GetComponent<RectTransform>();

            }

            GameObject canvas = GameObject.Find("Canvas");

            if (canvas)
            {
                // When both canvases exist, Canvas wins because it is checked second.
                HUDTransform = canvas.GetComponent<RectTransform>();

            }

            GameObject scoreTextObject = GameObject.Find("ScoreText");

            if (scoreTextObject)
            {
                scoreTextPosition = scoreTextObject.GetComponent<RectTransform>();

            }

            snd_controller = GameObject.Find("SoundController").GetComponent<SoundController>();


        }

        // Update is called once per frame
        void Update()
        {

            // Removes squares that fall below y -10 without being tapped.
            if (transform.position.y < -10)
                Destroy(gameObject);

        }

        void OnMouseDown()
        {

            clicked();
        }

        public void clicked()
        {
            // Removing the collider first prevents a second tap from scoring again.
            Destroy(GetComponent<BoxCollider2D>());

            square_anim.SetTrigger("square_death");

            if (scorePanel_anim)
            {
                scorePanel_anim.SetTrigger("score_addScore");
            }

            // Must run before last_square is overwritten, because a null last_square is how it
            // detects a broken chain.
            comboScoreCalc();

            game_controller.last_square = gameObject;

            game_controller.square_count_this_phase++;

            has_been_clicked = true;

            if (tutorialSpawner)
            {
                tutorialSpawner.clicked();
            }

            if (snd_controller)
                snd_controller.SND_DestroySquare();
        }

        void comboScoreCalc()
        {
            // last_square becomes null once the previously tapped square is destroyed, so the run
            // restarts at 0 and a matching colour then scores 50.
            if (game_controller.last_square == null)
            {
                game_controller.m_colour_run = 0;
            }
            else
            {
                Debug.Log("STILL ACTIVE");
            }

            // A matching colour scores 50 at run 0 or 1 and run×100 from run 2 up. Any other
            // colour scores 10 and sets the run to 1. Three same-colour taps while the chain holds
            // score 10, 50 and 200.
            if (game_controller.m_last_colour_click == colour_id)
            {
                if (game_controller.m_colour_run >= 2)
                {
                    m_score_to_add = game_controller.m_colour_run * 100;
                }
                else
                {
                    m_score_to_add = 50;
                }

                game_controller.m_colour_run++;

                // Tested after the increment, so this needs the fourth matching tap or later.
                if(game_controller.m_colour_run >= 4 && game_controller.game_over_factor > 0.8f)
                {
                    Social.ReportProgress("YOUR_ACHIEVEMENT_ID_LUCKY", 100, success => { });
                }

            }
            else
            {
                game_controller.m_colour_run = 1;

                m_score_to_add = 10;
            }

            game_controller.m_last_colour_click = colour_id;

            //set final colour runs and add score
            if (game_controller.m_colour_run > 1)
            {
                destroy_comboText combo_text_spawned = Instantiate(combo_text, transform.position, transform.rotation);
                combo_text_spawned.GetComponent<Text>().text = game_controller.m_colour_run + "x";

                RectTransform combo_text_rectTransform = combo_text_spawned.GetComponent<RectTransform>();
                // SetParent keeps the world transform by default, so local scale and rotation are
                // copied back from the prefab afterwards.
                combo_text_spawned.transform.SetParent(HUDTransform);
                combo_text_rectTransform.transform.localScale = combo_text.transform.localScale;
                combo_text_rectTransform.transform.localRotation = combo_text.transform.localRotation;


            }

            // Reached at a run of six or more.
            if (game_controller.m_colour_run > 5)
            {
                Social.ReportProgress("YOUR_ACHIEVEMENT_ID_FLOW", 100, success => { });
            }

            // add_score lets a square skip scoring while the rest of the tap still runs.
            if(add_score)
                game_controller.add_score(m_score_to_add);
        }



        void DestroySelf()
        {
            Destroy(gameObject);
        }

        /// <summary>
        /// Turns the square and both child sprites red; it needs myHollow and myBorder, which are
        /// set in Start.
        /// </summary>
        void bomb_colour_change()
        {
            GetComponent<SpriteRenderer>().color = Color.red;
            myHollow.GetComponent<SpriteRenderer>().color = Color.red;
            myBorder.GetComponent<SpriteRenderer>().color = Color.red;

        }

        void OnDestroy()
        {
            // Clearing this reference is what breaks the combo once the last tapped square is
            // gone.
            if (game_controller.last_square == gameObject)
                game_controller.last_square = null;
        }

        void spawnParticle(GameObject particle)
        {
            // Tints the particle prefab itself, so the spawned copy takes this square's colour.
            particle.GetComponent<ParticleSystem>().startColor = myColour;

            Instantiate(particle, transform.position, transform.rotation);
        }
    }
}
