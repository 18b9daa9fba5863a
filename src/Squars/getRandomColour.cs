/*
 * At start, colours a UI Image with the spawner colour whose index the play button's
 * chooseRandomColour picked. The index is still 0 if that script's Start has not run yet.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Squars
{
    public class getRandomColour : MonoBehaviour
    {

        Color[] random_colours_selection;

        int my_given_colour;

        // Use this for initialization
        void Start()
        {
            random_colours_selection = GameObject.Find("spawner").GetComponent<spawner>().square_colours;

            my_given_colour = GameObject.Find("button_play").GetComponent<chooseRandomColour>().my_chosen_colour;
            Debug.Log(my_given_colour);
            GetComponent<Image>().color = random_colours_selection[my_given_colour];

        }

    }
}
