using UnityEngine;


//RestartScript attached to the game over screen.
//When the screen is clicked the game will restart from the beginning.
public class RestartScript : MonoBehaviour
{
  // Use this for initialization
  void Start ()
  {
  }
  
  // Update is called once per frame
  void Update ()
  {
    // Any left click or touch on this screen restarts through the game controller's restart.
    if (Input.GetMouseButtonDown(0))
    {
        GameObject.Find("GameController").GetComponent<Squars.GameController>().restart_game();
    }
  }
}
