/*
 * Destroys its own object delayTime seconds after it starts.
 */
using UnityEngine;

public class destroy_delay : MonoBehaviour
{
    public float delayTime;

    void Start()
    {
        Destroy(gameObject, delayTime);
    }
}
