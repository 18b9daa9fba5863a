/*
 * Picks, once at start, a random index into the spawner's colour array and exposes it for other
 * scripts to read.
 */
using UnityEngine;

namespace Squars
{
    public class chooseRandomColour : MonoBehaviour
    {

        Color[] random_colours_selection;

        public int my_chosen_colour = 0;

        void Start()
        {
            random_colours_selection = GameObject.Find("spawner").GetComponent<spawner>().square_colours;

            my_chosen_colour = Random.Range(0, random_colours_selection.Length);

        }

    }
}
