/*
 * Spawns falling squares from a fixed set of positions every 0.5 s while the game controller is
 * PLAYING. Update alternates active phases with pauses. A phase ends once more than
 * active_square_count squares have spawned. After pause_time the next phase starts and the
 * controller's per-phase tap count is reset. Each spawn is a regular coloured square at the next
 * slot of a shuffled order, or, when no special square is alive, sometimes a bonus or effect
 * square at a random slot.
 */
using UnityEngine;

namespace Squars
{
    public class spawner : MonoBehaviour
    {
        public GameObject[] squares;
        /// <summary>
        /// Shared palette; squares store an index into it, and chooseRandomColour and
        /// getRandomColour read it as well.
        /// </summary>
        public Color[] square_colours;
        public GameObject[] bonus_squares;
        public GameObject[] effect_squares;
        /// <summary>
        /// Spawn slots; arrayOfids holds a permutation of their indices and id walks through that
        /// permutation.
        /// </summary>
        public Vector2[] positions;

        int id;
        int[] arrayOfids;

        bool active;

        /// <summary>
        /// Compared using &gt;, so a value of 10 ends the phase after the 11th spawn.
        /// </summary>
        public float active_square_count = 10.0f;

        float state_time;

        int square_count;
        public float pause_time = 2.0f;

        /// <summary>
        /// Percentages. Since 0.01 is below 0.1, the defaults give an effect square 1% of the time
        /// and a bonus square 9%.
        /// </summary>
        public float bonus_chance = 10.0f;
        public float effect_chance = 1.0f;
        public bool special_square_active = false;

        GameController game_controller;
        squareController square_controller;
        bonusSquareController bonus_square_controller;
        effectSquareController effect_square_controller;

        int phase_id;

        void Start()
        {
            // The first call comes after 0.5 s, once the rest of Start has built arrayOfids.
            InvokeRepeating("SpawnSquare", 0.5f, 0.5f);

            // Starts as the identity order 0..n-1 and is shuffled only after the first full pass.
            arrayOfids = new int[positions.Length];
            for (int i = 0; i < positions.Length; i++)
            {
                arrayOfids[i] = i;
            }

            active = true;
            state_time = Time.time;

            game_controller = GameObject.Find("GameController").GetComponent<GameController>();

            phase_id = 0;
        }

        void Update()
        {
            if (active == true)
            {
                // square_count counts every spawn, special ones included.
                if (square_count > active_square_count)
                {
                    active = false;
                    state_time = Time.time;

                    square_count = 0;
                    phase_id++;
                    

                    // This check runs at every phase end, so the achievement is reported at the
                    // tenth phase and each later one while m_authorised is true.
                    if (game_controller.m_authorised == true && phase_id >= 10)
                    {
                        Social.ReportProgress("YOUR_ACHIEVEMENT_ID_LOYAL", 100, success => { });
                    }

                }
            }
            else
            {
                // The pause ends once pause_time seconds have passed since the phase ended.
                if (state_time + pause_time < Time.time)
                {
                    active = true;
                    state_time = Time.time;

                    game_controller.square_count_this_phase = 0;
                }
            }
        }

        void SpawnSquare()
        {

            if (game_controller.m_state != GameController.GameState.PLAYING)
                return;

            bool spawn_bonus = false;
            bool spawn_effect = false;

            // A single draw feeds both tests, so the effect range sits inside the bonus range.
            float v = Random.value;

            if (!special_square_active)
            {
                if (v < (bonus_chance * 0.01f))
                {
                    //bonus
                    spawn_bonus = true;
                }
                if (v < (effect_chance * 0.01f))
                {
                    // When both tests pass, the effect square replaces the bonus square.
                    spawn_bonus = false;
                    spawn_effect = true;
                }
            }

            // Outside an active phase the chances are still drawn, but nothing spawns and id does
            // not advance.
            if (active)
            {
                int i = Random.Range(0, squares.Length);
                int bonus_id = Random.Range(0, bonus_squares.Length);
                int effect_id = Random.Range(0, effect_squares.Length);

                Vector2 my_pos = positions[arrayOfids[id]];
                Vector3 SpawnLocation = new Vector3(my_pos.x, my_pos.y, 10);

                GameObject square = null;
                GameObject bonus_square = null;
                GameObject effect_square = null;

                // A range from 0 to 0 always yields 0, so squares get no sideways push.
                float x_force = Random.Range(0.0f, 0.0f);

                // The integer overload excludes the upper bound, so the force is 8, 9 or 10.
                float y_force = Random.Range(8, 11);

                if (spawn_bonus == true)
                {
                    //spawn bonus
                    int random_pos_id = Random.Range(0, positions.Length);
                    Vector2 my_pos_bonus = positions[random_pos_id];
                    Vector3 SpawnLocation_bonus = new Vector3(my_pos_bonus.x, my_pos_bonus.y, 10);

                    bonus_square = Instantiate(bonus_squares[bonus_id], SpawnLocation_bonus, Quaternion.Euler(0, 0, 45));
                    bonus_square_controller = bonus_square.GetComponent<bonusSquareController>();
                    int colour_id = Random.Range(0, square_colours.Length);
                    bonus_square_controller.colour_id = colour_id;


                    SpriteRenderer[] allSpriteRenderers = bonus_square.GetComponentsInChildren<SpriteRenderer>();
                    for (int j = 0; j < allSpriteRenderers.Length; j++)
                    {
                        allSpriteRenderers[j].color = square_colours[bonus_square_controller.colour_id];
                    }

                    bonus_square.GetComponent<SpriteRenderer>().color = square_colours[bonus_square_controller.colour_id];
                    // Blocks further special spawns until the special square's OnDestroy clears
                    // the flag.
                    special_square_active = true;

                    // Special squares use a fixed upward impulse of 11 instead of y_force.
                    bonus_square.GetComponent<Rigidbody2D>().AddForce(new Vector2(x_force, 11), ForceMode2D.Impulse);

                    if (arrayOfids[id] == random_pos_id)
                    {
                        y_force = Random.Range(8, 9);
                    }


                }
                else if (spawn_effect == true)
                {
                    //spawn effect
                    int random_pos_id = Random.Range(0, positions.Length);
                    Vector2 my_pos_effect = positions[random_pos_id];
                    Vector3 SpawnLocation_effect = new Vector3(my_pos_effect.x, my_pos_effect.y, 10);

                    effect_square = Instantiate(effect_squares[effect_id], SpawnLocation_effect, Quaternion.Euler(0, 0, 45));
                    effect_square_controller = effect_square.GetComponent<effectSquareController>();

                    effect_square.GetComponent<Rigidbody2D>().AddForce(new Vector2(x_force, 11), ForceMode2D.Impulse);
                    special_square_active = true;

                    if (arrayOfids[id] == random_pos_id)
                    {
                        y_force = Random.Range(8, 9);
                    }

                }
                else
                {
                    //spawn regular
                    square = Instantiate(squares[i], SpawnLocation, Quaternion.Euler(0, 0, 45));
                    square_controller = square.GetComponent<squareController>();
                    int colour_id = Random.Range(0, square_colours.Length);
                    square_controller.colour_id = colour_id;

                    square.GetComponent<SpriteRenderer>().color = square_colours[square_controller.colour_id];
                    square.GetComponent<Rigidbody2D>().AddForce(new Vector2(x_force, y_force), ForceMode2D.Impulse);
                }



                id++;
                // Reshuffling after each pass means each slot index comes up once per pass.
                if (id >= positions.Length)
                {
                    id = 0;
                    ShuffleArray(arrayOfids);
                }

                square_count++;

            }

        }

        /// <summary>
        /// Shuffles in place. Random.Range(0, i) with ints excludes i, so each step swaps arr[i]
        /// with an earlier element. For [0,1,2], i=2 swaps with index 0 or 1, then i=1 swaps with
        /// index 0.
        /// </summary>
        public static void ShuffleArray<T>(T[] arr)
        {
            for (int i = arr.Length - 1; i > 0; i--)
            {
                int r = Random.Range(0, i);
                T tmp = arr[i];
                arr[i] = arr[r];
                arr[r] = tmp;
            }
        }
    }
}
