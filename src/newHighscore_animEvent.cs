/*
 * Plays both assigned particle systems together when SpawnParticles is called.
 */
using UnityEngine;

public class newHighscore_animEvent : MonoBehaviour
{

    public ParticleSystem filledParticles;
    public ParticleSystem hollowParticles;

    void SpawnParticles()
    {
        filledParticles.Play();
        hollowParticles.Play();

    }
}
