using UnityEngine;

/// <summary>
/// Empty behaviour; it has no effect.
/// </summary>
public class tutorial_button_controller : MonoBehaviour
{

	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}
