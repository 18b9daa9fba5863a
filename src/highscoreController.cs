/*
 * Plays the filled and hollow particle systems on SpawnParticles and destroys its own object on
 * DestroySelf.
 */
using UnityEngine;

public class highscoreController : MonoBehaviour
{

    public ParticleSystem filledParticles;
    public ParticleSystem hollowParticles;

    void SpawnParticles()
    {
        filledParticles.Play();
        hollowParticles.Play();

    }

    void DestroySelf()
    {
        Destroy(gameObject);
    }
}
