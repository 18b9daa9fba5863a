/*
 * Holds handlers that fire named triggers on the menu buttons' animators and start the game or the
 * tutorial through the game controller. Nothing in this file calls them. Each handler looks up its
 * target by name at call time, so a missing object throws on GetComponent. The fields only keep
 * the result of the latest lookup.
 */
using UnityEngine;

namespace Squars
{
    public class showIconTriggers : MonoBehaviour
    {

        Animator twitterIcon_anim;
        Animator continueIcon_anim;
        Animator tutorialIcon_anim;
        GameController game_controller;
        Animator playButton_anim;
        Animator leaderboardsIcon_anim;
        Animator achievementsIcon_anim;

        /// <summary>
        /// show_button reveals a button; the Outro variants fire hide_button on the same animator.
        /// </summary>
        void startTwitterAnim()
        {
            twitterIcon_anim = GameObject.Find("button_twitter").GetComponent<Animator>();
            twitterIcon_anim.SetTrigger("show_button");
        }

        void startContinueAnim()
        {
            continueIcon_anim = GameObject.Find("button_continue").GetComponent<Animator>();
            continueIcon_anim.SetTrigger("show_button");
        }

        void startAchievementsAnim()
        {
            achievementsIcon_anim = GameObject.Find("button_achievements").GetComponent<Animator>();
            achievementsIcon_anim.SetTrigger("show_button");
        }

        void startAchievementsAnimOutro()
        {
            achievementsIcon_anim = GameObject.Find("button_achievements").GetComponent<Animator>();
            achievementsIcon_anim.SetTrigger("hide_button");
        }

        void startLeaderboardsAnim()
        {
            leaderboardsIcon_anim = GameObject.Find("button_leaderboards").GetComponent<Animator>();
            leaderboardsIcon_anim.SetTrigger("show_button");
        }

        void startLeaderboardsAnimOutro()
        {
            leaderboardsIcon_anim = GameObject.Find("button_leaderboards").GetComponent<Animator>();
            leaderboardsIcon_anim.SetTrigger("hide_button");
        }

        void startTutorialAnim()
        {
            tutorialIcon_anim = GameObject.Find("button_tutorial").GetComponent<Animator>();
            tutorialIcon_anim.SetTrigger("show_button");
        }

        void startTutorialAnimOutro()
        {
            tutorialIcon_anim = GameObject.Find("button_tutorial").GetComponent<Animator>();
            tutorialIcon_anim.SetTrigger("hide_button");
        }

        /// <summary>
        /// The play button has separate outro triggers for the play path and the tutorial path.
        /// </summary>
        void startPlayButtonOutro_play()
        {
            playButton_anim = GameObject.Find("button_play").GetComponent<Animator>();
            playButton_anim.SetTrigger("play_outro_play");
        }

        void startPlayButtonOutro_tutorial()
        {
            playButton_anim = GameObject.Find("button_play").GetComponent<Animator>();
            playButton_anim.SetTrigger("play_outro_tutorial");
        }

        /// <summary>
        /// The controller is looked up here because this component caches nothing at start.
        /// </summary>
        void goToGame()
        {
            game_controller = GameObject.Find("GameController").GetComponent<GameController>();
            game_controller.startGame();
        }

        void goToTutorial()
        {
            game_controller = GameObject.Find("GameController").GetComponent<GameController>();
            game_controller.loadTutorialLevel();
        }

    }
}
