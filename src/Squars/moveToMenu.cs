/*
 * Exposes splashToMenu, which switches the game controller's state to LOAD_MENU; Start must run
 * first to cache the controller.
 */
using UnityEngine;

namespace Squars
{
    public class moveToMenu : MonoBehaviour
    {

        GameController game_controller_script;

        // Use this for initialization
        void Start()
        {
            game_controller_script = GameObject.Find("GameController").GetComponent<GameController>();
        }

        public void splashToMenu()
        {
            game_controller_script.m_state = GameController.GameState.LOAD_MENU;
        }
    }
}
