/*
 * Runs a six-phase tutorial as a per-frame state machine. Update switches on m_state. Each *_INIT
 * case announces its phase with playIntro, spawns squares and enters the matching play state. That
 * play state watches the tap counters and the squares tagged "blue" to decide whether to pass,
 * restart or fall back. Each *_POST case plays the outro and waits two seconds before the next
 * INIT. The public clicked, bonus_clicked and slow_mo_clicked methods are the only writers of the
 * tap counters, and the INIT cases reset them. Progress is mirrored into the GameController found
 * at Start, and END clears its fields and loads the "Game" scene.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Squars
{
    public class tutorial_spawner : MonoBehaviour
    {

        // ARRAYS

        public GameObject[] squares;
        /// <summary>
        /// Indexed by each square's colour_id. Phase 1 picks any index from 0 to Length - 1 and
        /// phase 3 uses index 1, so at least two colours are required.
        /// </summary>
        public Color[] square_colours;
        /// <summary>
        /// Only bonus_squares[0] is ever spawned, in phase 3.
        /// </summary>
        public GameObject[] bonus_squares;
        /// <summary>
        /// Phase 4 spawns effect_squares[0] and phase 5 spawns effect_squares[1], so at least two
        /// entries are required.
        /// </summary>
        public GameObject[] effect_squares;
        /// <summary>
        /// Phases 2 to 6 spawn one square per entry, while phase 1 and every special square use
        /// positions[1], so at least two entries are required.
        /// </summary>
        public Vector2[] positions;

        /// <summary>
        /// Each numbered phase runs its INIT case for one frame, then its play state until it
        /// passes or restarts, then its POST state for a two-second outro.
        /// </summary>
        public enum TutorialState
        {
            START,
            PHASE_1_INIT, PHASE_1, PHASE_1_POST,
            PHASE_2_INIT, PHASE_2, PHASE_2_POST,
            PHASE_3_INIT, PHASE_3, PHASE_3_POST,
            PHASE_4_INIT, PHASE_4, PHASE_4_POST,
            PHASE_5_INIT, PHASE_5, PHASE_5_POST,
            PHASE_6_INIT, PHASE_6, PHASE_6_POST,
            END
        }
        /// <summary>
        /// START moves the GameController into its TUTORIAL state on the first Update and then
        /// hands over to phase 1.
        /// </summary>
        public TutorialState m_state = TutorialState.START;

        /// <summary>
        /// Overwritten on every spawn, so after a multi-square spawn it refers only to the last
        /// square created.
        /// </summary>
        squareController square_controller;
        bonusSquareController bonus_square_controller;
        effectSquareController effect_square_controller;

        /// <summary>
        /// Prefab for the phase 6 line; game_over_line_effect holds the live instance created from
        /// it.
        /// </summary>
        public GameObject game_over_line;
        GameObject game_over_line_effect;

        /// <summary>
        /// Holds Time.time at the moment a phase ended or failed; the POST states compare against
        /// it for their two-second wait.
        /// </summary>
        float m_timer;
        /// <summary>
        /// Incremented only by clicked(). Phases 2 to 6 reset it in their INIT cases and phase 1
        /// ignores it.
        /// </summary>
        int m_clicked_count;
        /// <summary>
        /// Incremented only by bonus_clicked() and read only in phase 3.
        /// </summary>
        int m_bonus_clicked;
        /// <summary>
        /// Incremented only by slow_mo_clicked(). Phases 4 and 5 both reset and read this one
        /// counter for their special square.
        /// </summary>
        int m_slow_mo_clicked;

        /// <summary>
        /// The single bonus or effect square of the current phase. Each INIT from phase 3 on
        /// destroys the previous one first, and Unity's implicit bool test on it is false once it
        /// has been destroyed.
        /// </summary>
        GameObject special_square;

        GameController game_controller;

        Animator phase_anim;
        Text phase_text;
        

        /// <summary>
        /// GameObject.Find returns null when no active object has that name, so a missing
        /// GameController, panel_phase or text_phase object makes these lines throw. Unity runs
        /// Start before the first Update, which relies on all three references.
        /// </summary>
        void Start()
        {
            m_timer = 0;

            game_controller = GameObject.Find("GameController").GetComponent<GameController>();
            phase_anim = GameObject.Find("panel_phase").GetComponent<Animator>();
            phase_text = GameObject.Find("text_phase").GetComponent<Text>();
        }

        /// <summary>
        /// Each case handles one state and only sets m_state, so a newly chosen state's case first
        /// runs on the next frame.
        /// </summary>
        void Update()
        {
            switch (m_state)
            {
                case TutorialState.START:
                    game_controller.m_state = GameController.GameState.TUTORIAL;
                    m_state = TutorialState.PHASE_1_INIT;
                    break;
                // Unlike later phases, this spawn picks a random colour_id instead of a fixed one.
                case TutorialState.PHASE_1_INIT:

                    playIntro("tap the square");

                    Vector2 squarePosition = positions[1];
                    Vector3 squareSpawnPosition = new Vector3(squarePosition.x, squarePosition.y, 10);

                    // Random.Range(0f, 0f) is the float overload and returns 0, so there is no
                    // sideways push. Random.Range(8, 11) is the int overload with an exclusive
                    // maximum, so the upward impulse is 8, 9 or 10.
                    float squareForceX = Random.Range(0f, 0f);
                    float squareForceY = Random.Range(8, 11);

                    int randNum = Random.Range(0, squares.Length);
                    // Spawned at z = 10 and rotated 45 degrees about z, like every square in this
                    // class.
                    GameObject spawnedSquare = Instantiate(squares[randNum], squareSpawnPosition, Quaternion.Euler(0, 0, 45));

                    square_controller = spawnedSquare.GetComponent<squareController>();

                    square_controller.colour_id = Random.Range(0, square_colours.Length);
                    spawnedSquare.GetComponent<SpriteRenderer>().color = square_colours[square_controller.colour_id];
                    
                    spawnedSquare.GetComponent<Rigidbody2D>().AddForce(new Vector2(squareForceX, squareForceY), ForceMode2D.Impulse);

                    m_state = TutorialState.PHASE_1;
                    break;
                case TutorialState.PHASE_1:

                    // Squares are found again each frame by their "blue" tag; any one whose
                    // has_been_clicked flag is set passes the phase.
                    GameObject[] squaresPresent = GameObject.FindGameObjectsWithTag("blue");

                    foreach (GameObject temp_square in squaresPresent)
                    {
                        squareController temp_square_script = temp_square.GetComponent<squareController>();
                        if (temp_square_script.has_been_clicked)
                        {
                            m_state = TutorialState.PHASE_1_POST;
                            m_timer = Time.time;
                        }

                    }

                    // With no tagged square left, the loop above finds nothing, and INIT replays
                    // the intro and spawns a fresh square.
                    if (squaresPresent.Length == 0)
                    {
                        // Try again
                        m_state = TutorialState.PHASE_1_INIT;
                    }

                    break;
                case TutorialState.PHASE_1_POST:

                    playOutro();

                    // Example: if m_timer is 10.0, the first frame with Time.time above 12.0 moves
                    // on. Until then playOutro sets its trigger on every frame.
                    if (m_timer + 2 < Time.time)
                    {
                        m_state = TutorialState.PHASE_2_INIT;
                    }
                    break;
                case TutorialState.PHASE_2_INIT:

                    playIntro("get the 3x combo");

                    for (int i = 0; i < positions.Length; i++)
                    {
                        Vector2 position = positions[i];
                        Vector3 spawnPosition = new Vector3(position.x, position.y, 10);

                        float forceX = Random.Range(0f, 0f);
                        float forceY = Random.Range(8, 11);

                        int squareIndex = Random.Range(0, squares.Length);
                        GameObject newSquare = Instantiate(squares[squareIndex], spawnPosition, Quaternion.Euler(0, 0, 45));

                        square_controller = newSquare.GetComponent<squareController>();

                        // Every square in this phase shares colour_id 0.
                        square_controller.colour_id = 0;
                        newSquare.GetComponent<SpriteRenderer>().color = square_colours[square_controller.colour_id];

                        newSquare.GetComponent<Rigidbody2D>().AddForce(new Vector2(forceX, forceY), ForceMode2D.Impulse);
                    }

                    // Cleared here so taps from an earlier phase or attempt do not count toward
                    // this one.
                    m_clicked_count = 0;
                    m_state = TutorialState.PHASE_2;

                    break;
                case TutorialState.PHASE_2:

                    GameObject[] squaresPresent2 = GameObject.FindGameObjectsWithTag("blue");

                    // Needs m_clicked_count to equal 3 exactly.
                    if (m_clicked_count == 3)
                    {
                        m_state = TutorialState.PHASE_2_POST;
                        m_timer = Time.time;
                    }

                    // This runs after the success check, so if the last squares vanish in the same
                    // frame as the third tap, the phase restarts instead of passing.
                    if (squaresPresent2.Length == 0)
                    {
                        // Try again
                        m_state = TutorialState.PHASE_2_INIT;
                    }

                    break;
                case TutorialState.PHASE_2_POST:

                    playOutro();

                    if (m_timer + 2 < Time.time)
                    {
                        m_state = TutorialState.PHASE_3_INIT;
                    }

                    break;
                case TutorialState.PHASE_3_INIT:

                    playIntro("use the colour bomb");

                    // Removes a special square left from an earlier phase or attempt before
                    // spawning a new one.
                    if (special_square)
                    {
                        Destroy(special_square);
                    }

                    for (int i = 0; i < positions.Length; i++)
                    {
                        Vector2 position = positions[i];
                        Vector3 spawnPosition = new Vector3(position.x, position.y, 10);

                        float forceX = Random.Range(0f, 0f);
                        float forceY = Random.Range(8, 11);

                        int squareIndex = Random.Range(0, squares.Length);
                        GameObject newSquare = Instantiate(squares[squareIndex], spawnPosition, Quaternion.Euler(0, 0, 45));

                        square_controller = newSquare.GetComponent<squareController>();

                        // Colour 1 matches the colour_id given to the bonus square below.
                        square_controller.colour_id = 1;
                        newSquare.GetComponent<SpriteRenderer>().color = square_colours[square_controller.colour_id];

                        newSquare.GetComponent<Rigidbody2D>().AddForce(new Vector2(forceX, forceY), ForceMode2D.Impulse);
                    }

                    Vector2 bonusPosition = positions[1];
                    Vector3 bonusSpawnPosition = new Vector3(bonusPosition.x, bonusPosition.y, 10);

                    float bonusForceX = Random.Range(0f, 0f);
                    // Random.Range(11, 11) is the int overload with equal bounds and returns 11.
                    // The special square therefore always gets a stronger impulse than the 8 to 10
                    // given to normal squares.
                    float bonusForceY = Random.Range(11, 11);

                    special_square = Instantiate(bonus_squares[0], bonusSpawnPosition, Quaternion.Euler(0, 0, 45));
                    bonus_square_controller = special_square.GetComponent<bonusSquareController>();

                    bonus_square_controller.colour_id = 1;

                    special_square.GetComponent<SpriteRenderer>().color = square_colours[bonus_square_controller.colour_id];

                    special_square.GetComponent<Rigidbody2D>().AddForce(new Vector2(bonusForceX, bonusForceY), ForceMode2D.Impulse);


                    m_clicked_count = 0;
                    m_bonus_clicked = 0;
                    m_state = TutorialState.PHASE_3;

                    break;
                case TutorialState.PHASE_3:

                    GameObject[] squaresPresent3 = GameObject.FindGameObjectsWithTag("blue");

                    // A tap counted on the bonus square passes the phase.
                    if (m_bonus_clicked > 0)
                    {
                        m_state = TutorialState.PHASE_3_POST;
                        m_timer = Time.time;
                    }

                    if (squaresPresent3.Length == 0)
                    {
                        // Try again
                        m_state = TutorialState.PHASE_3_INIT;
                    }

                    // A normal tap before any bonus tap fails the attempt: every square is cleared
                    // and the state falls back to PHASE_2_POST. That state's two-second outro then
                    // leads into PHASE_3_INIT again. Destroy takes effect at the end of the frame,
                    // so the state change is what stops further checks here.
                    if ((m_clicked_count > 0) && (m_bonus_clicked == 0))
                    {
                        GameObject[] squaresPresent4 = GameObject.FindGameObjectsWithTag("blue");

                        foreach (GameObject temp_square in squaresPresent4)
                        {
                            Destroy(temp_square);
                        }

                        if (special_square)
                        {
                            Destroy(special_square);
                        }

                        m_timer = Time.time;
                        m_state = TutorialState.PHASE_2_POST;

                    }

                    break;
                case TutorialState.PHASE_3_POST:

                    playOutro();

                    if (m_timer + 2 < Time.time)
                    {
                        m_state = TutorialState.PHASE_4_INIT;
                    }

                    break;
                case TutorialState.PHASE_4_INIT:

                    // Same layout as phase 3, but the normal squares get colour 0 and
                    // effect_squares[0] is the special square, with no colour assigned.
                    playIntro("use the time warp");

                    if (special_square)
                    {
                        Destroy(special_square);
                    }

                    for (int i = 0; i < positions.Length; i++)
                    {
                        Vector2 position = positions[i];
                        Vector3 spawnPosition = new Vector3(position.x, position.y, 10);

                        float forceX = Random.Range(0f, 0f);
                        float forceY = Random.Range(8, 11);

                        int squareIndex = Random.Range(0, squares.Length);
                        GameObject newSquare = Instantiate(squares[squareIndex], spawnPosition, Quaternion.Euler(0, 0, 45));

                        square_controller = newSquare.GetComponent<squareController>();

                        square_controller.colour_id = 0;
                        newSquare.GetComponent<SpriteRenderer>().color = square_colours[square_controller.colour_id];

                        newSquare.GetComponent<Rigidbody2D>().AddForce(new Vector2(forceX, forceY), ForceMode2D.Impulse);
                    }

                    Vector2 timeWarpPosition = positions[1];
                    Vector3 timeWarpSpawnPosition = new Vector3(timeWarpPosition.x, timeWarpPosition.y, 10);

                    float timeWarpForceX = Random.Range(0f, 0f);
                    float timeWarpForceY = Random.Range(11, 11);

                    special_square = Instantiate(effect_squares[0], timeWarpSpawnPosition, Quaternion.Euler(0, 0, 45));
                    effect_square_controller = special_square.GetComponent<effectSquareController>();

                    special_square.GetComponent<Rigidbody2D>().AddForce(new Vector2(timeWarpForceX, timeWarpForceY), ForceMode2D.Impulse);


                    m_clicked_count = 0;
                    m_slow_mo_clicked = 0;
                    m_state = TutorialState.PHASE_4;

                    break;
                case TutorialState.PHASE_4:

                    GameObject[] squaresPresent5 = GameObject.FindGameObjectsWithTag("blue");

                    // Passes on exactly three normal taps, provided the fallback below has not
                    // already fired because a normal tap came before any slow-mo tap.
                    if (m_clicked_count == 3)
                    {
                        m_state = TutorialState.PHASE_4_POST;
                        m_timer = Time.time;
                    }

                    if (squaresPresent5.Length == 0)
                    {
                        // Try again
                        m_state = TutorialState.PHASE_4_INIT;
                    }

                    // A normal tap before the time warp is tapped fails the attempt. The state
                    // falls back to PHASE_3_POST, which reaches PHASE_4_INIT again after two
                    // seconds.
                    if ((m_clicked_count > 0) && (m_slow_mo_clicked == 0))
                    {
                        GameObject[] squaresPresent6 = GameObject.FindGameObjectsWithTag("blue");

                        foreach (GameObject temp_square in squaresPresent6)
                        {
                            Destroy(temp_square);
                        }

                        if (special_square)
                        {
                            Destroy(special_square);
                        }

                        m_timer = Time.time;
                        m_state = TutorialState.PHASE_3_POST;

                    }

                    break;
                case TutorialState.PHASE_4_POST:

                    playOutro();

                    if (m_timer + 2 < Time.time)
                    {
                        m_state = TutorialState.PHASE_5_INIT;
                    }

                    break;
                case TutorialState.PHASE_5_INIT:

                    // Same spawn as phase 4, with effect_squares[1] as the special square.
                    // m_slow_mo_clicked is reset below because this phase reads the same counter.
                    playIntro("avoid the bomb");

                    if (special_square)
                    {
                        Destroy(special_square);
                    }

                    for (int i = 0; i < positions.Length; i++)
                    {
                        Vector2 position = positions[i];
                        Vector3 spawnPosition = new Vector3(position.x, position.y, 10);

                        float forceX = Random.Range(0f, 0f);
                        float forceY = Random.Range(8, 11);

                        int squareIndex = Random.Range(0, squares.Length);
                        GameObject newSquare = Instantiate(squares[squareIndex], spawnPosition, Quaternion.Euler(0, 0, 45));

                        square_controller = newSquare.GetComponent<squareController>();

                        square_controller.colour_id = 0;
                        newSquare.GetComponent<SpriteRenderer>().color = square_colours[square_controller.colour_id];

                        newSquare.GetComponent<Rigidbody2D>().AddForce(new Vector2(forceX, forceY), ForceMode2D.Impulse);
                    }

                    Vector2 bombPosition = positions[1];
                    Vector3 bombSpawnPosition = new Vector3(bombPosition.x, bombPosition.y, 10);

                    float bombForceX = Random.Range(0f, 0f);
                    float bombForceY = Random.Range(11, 11);

                    special_square = Instantiate(effect_squares[1], bombSpawnPosition, Quaternion.Euler(0, 0, 45));
                    effect_square_controller = special_square.GetComponent<effectSquareController>();

                    special_square.GetComponent<Rigidbody2D>().AddForce(new Vector2(bombForceX, bombForceY), ForceMode2D.Impulse);


                    m_clicked_count = 0;
                    m_slow_mo_clicked = 0;
                    m_state = TutorialState.PHASE_5;

                    break;
                case TutorialState.PHASE_5:

                    GameObject[] squaresPresent7 = GameObject.FindGameObjectsWithTag("blue");

                    // Phase 5 passes only once every square is gone, the bomb was never tapped and
                    // exactly three taps were counted; otherwise it tries again.
                    if (squaresPresent7.Length == 0)
                    {
                        // Try again
                        if (m_slow_mo_clicked > 0 || m_clicked_count != 3)
                        {
                            m_state = TutorialState.PHASE_5_INIT;
                        }
                        else if (m_clicked_count == 3)
                        {
                            m_state = TutorialState.PHASE_5_POST;
                            m_timer = Time.time;
                        }
                    }

                    // Any slow-mo tap ends the attempt at once, without waiting for squares to
                    // leave. Squares are cleared, and PHASE_4_POST leads back into PHASE_5_INIT
                    // after two seconds. This check runs after the one above, so it overrides a
                    // restart chosen in the same frame.
                    if (m_slow_mo_clicked != 0)
                    {
                        GameObject[] squaresPresent4 = GameObject.FindGameObjectsWithTag("blue");

                        foreach (GameObject temp_square in squaresPresent4)
                        {
                            Destroy(temp_square);
                        }

                        if (special_square)
                        {
                            Destroy(special_square);
                        }

                        m_timer = Time.time;
                        m_state = TutorialState.PHASE_4_POST;

                    }


                    break;
                case TutorialState.PHASE_5_POST:

                    playOutro();
                    
                    if (m_timer + 2 < Time.time)
                    {
                        m_state = TutorialState.PHASE_6_INIT;
                    }

                    break;
                case TutorialState.PHASE_6_INIT:

                    playIntro("keep the line up");

                    // Destroys the special square from phase 5 or the line from an earlier attempt
                    // of this phase.
                    if (special_square)
                    {
                        Destroy(special_square);
                    }

                    // Destroy the current Game Over Line Effect
                    Destroy(game_over_line_effect);
                    // Reset the Colour Factor
                    game_controller.game_over_factor = 0f;
                    // game_over_plus_factor is the pending upward push drained in PHASE_6.
                    // Clearing it keeps a leftover push from an earlier attempt off the new line.
                    game_controller.game_over_plus_factor = 0f;

                    for (int i = 0; i < positions.Length; i++)
                    {
                        Vector2 position = positions[i];
                        Vector3 spawnPosition = new Vector3(position.x, position.y, 10);

                        float forceX = Random.Range(0f, 0f);
                        float forceY = Random.Range(8, 11);

                        int squareIndex = Random.Range(0, squares.Length);
                        GameObject newSquare = Instantiate(squares[squareIndex], spawnPosition, Quaternion.Euler(0, 0, 45));

                        square_controller = newSquare.GetComponent<squareController>();

                        square_controller.colour_id = 0;
                        newSquare.GetComponent<SpriteRenderer>().color = square_colours[square_controller.colour_id];

                        newSquare.GetComponent<Rigidbody2D>().AddForce(new Vector2(forceX, forceY), ForceMode2D.Impulse);
                    }

                    // Spawned at y = -5 but repositioned from game_over_factor on the first
                    // PHASE_6 frame, at y = 5 when the factor is 0.
                    game_over_line_effect = Instantiate(game_over_line, new Vector2(0f, -5f), Quaternion.identity);

                    m_clicked_count = 0;
                    m_state = TutorialState.PHASE_6;

                    break;
                case TutorialState.PHASE_6:

                    // The phase advances only while the line instance exists.
                    if (game_over_line_effect != null)
                    {

                        // Progress Game Over Line 
                        // -------------------------
                        game_controller.game_over_factor += (game_controller.game_over_speed * Time.smoothDeltaTime);

                        // The factor grows by game_over_speed times the smoothed frame time. At
                        // most 0.01 of the pending push is applied per frame, and the same amount
                        // is removed from it further down. Example: a push of 0.025 lowers the
                        // factor by 0.01, then 0.01, then 0.005.
                        float plus = Mathf.Clamp(game_controller.game_over_plus_factor, 0f, 0.01f);
                        game_controller.game_over_factor -= plus;

                        // Convert the Game Over Factor to a Position for the GameOver Line
                        float linePos = Mathf.Lerp(5f, -5f, game_controller.game_over_factor);
                        // Lerp clamps its factor to 0..1, so 0 gives y = 5, 0.5 gives 0 and 1
                        // gives -5. The line sinks as the factor grows and stays at 5 if the
                        // factor goes negative.
                        game_over_line_effect.transform.position = new Vector2(0f, linePos);

                        // Fade the game over line effect
                        if (game_controller.game_over_factor > 0.8f)
                        {

                            // Above 0.8 the line pulses red: alpha eases from 0 to 1 over fadeTime
                            // and then back to 0, with startTime reset at each turn.
                            Color gameOverLineColour = Color.red;

                            if (game_controller.fadeIn)
                            {

                                // s is the fraction of fadeTime elapsed; SmoothStep clamps it, so
                                // alpha holds at 1 once s passes 1.
                                float s = (Time.time - game_controller.startTime) / game_controller.fadeTime;
                                float Alpha = Mathf.SmoothStep(0f, 1f, s);
                                gameOverLineColour = new Color(1f, 0f, 0f, Alpha);

                                // On reaching 1, the fade-out block below runs in the same frame
                                // with s2 = 0, so alpha stays at 1 with no visible jump.
                                if (Alpha >= 1f)
                                {
                                    game_controller.fadeIn = false;
                                    game_controller.startTime = Time.time;
                                }

                            }

                            if (!game_controller.fadeIn)
                            {

                                float s2 = (Time.time - game_controller.startTime) / game_controller.fadeTime;
                                float Alpha2 = Mathf.SmoothStep(1f, 0f, s2);
                                gameOverLineColour = new Color(1f, 0f, 0f, Alpha2);

                                if (Alpha2 <= 0f)
                                {
                                    game_controller.fadeIn = true;
                                    game_controller.startTime = Time.time;
                                }

                            }

                            // Color the game over line effect
                            game_over_line_effect.GetComponent<LineRenderer>().SetColors(gameOverLineColour, gameOverLineColour);

                        }

                        // Drains exactly what was applied above, keeping the pending push in step
                        // with the factor.
                        game_controller.game_over_plus_factor -= plus;

                        GameObject[] squaresPresent8 = GameObject.FindGameObjectsWithTag("blue");

                        // Once every square is gone, three or more counted taps pass the phase and
                        // fewer restart it.
                        if (squaresPresent8.Length == 0)
                        {
                            // Try again
                            if (m_clicked_count < 3)
                            {
                                m_state = TutorialState.PHASE_6_INIT;
                            }
                            else
                            {
                                m_state = TutorialState.PHASE_6_POST;
                                m_timer = Time.time;
                            }
                        }

                        // Reaching the bottom also leads to PHASE_6_POST, so the tutorial ends
                        // whether or not three taps were made. This check comes last and wins over
                        // a restart chosen above.
                        if (game_controller.game_over_factor >= 1f)
                        {
                            m_state = TutorialState.PHASE_6_POST;
                            m_timer = Time.time;
                        }

                    }

                    break;
                case TutorialState.PHASE_6_POST:

                    // Runs on every frame of the outro wait; the line is removed on the first.
                    Destroy(game_over_line_effect);

                    playOutro();

                    if (m_timer + 2 < Time.time)
                    {
                        m_state = TutorialState.END;
                    }

                    break;
                case TutorialState.END:

                    // Hands the GameController to WAIT_FOR_GAME_LEVEL and clears its target,
                    // active effect, colour run and score before the "Game" scene is loaded.
                    game_controller.m_state = GameController.GameState.WAIT_FOR_GAME_LEVEL;
                    game_controller.m_targetScore = 0;
                    game_controller.m_effect_active = GameController.Effect.NONE;
                    game_controller.m_colour_run = 0;

                    game_controller.m_currentScore = 0;

                    Application.LoadLevel("Game");

                    break;
            }

        }

        // Clicked 

        public void clicked()
        {
            // Phases 2 to 6 read this counter.
            m_clicked_count++;
        }

        public void bonus_clicked()
        {
            // Only phase 3 reads this counter.
            m_bonus_clicked++;
        }

        public void slow_mo_clicked()
        {
            // Phases 4 and 5 both read this counter.
            m_slow_mo_clicked++;
        }

        // Animate Functions

        void playIntro(string tutText)
        {
            phase_text.text = tutText;
            // The POST states set phase_outro every frame, so that trigger may still be pending;
            // resetting it stops it firing right after the intro.
            phase_anim.ResetTrigger("phase_outro");
            phase_anim.SetTrigger("phase_intro");
        }

        void playOutro()
        {
            // Called on every frame of a POST state, so the trigger is set repeatedly until the
            // next playIntro resets it.
            phase_anim.SetTrigger("phase_outro");
        }
    }
}
