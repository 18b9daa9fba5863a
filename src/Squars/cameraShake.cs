/*
 * Moves the camera in two ways. With idle_shake set, Update drives a continuous wobble from
 * accumulated time. shakeCamera instead starts a burst of random offsets that repeats every 0.01
 * s, ends it after 0.1 s and restores the position captured in Start. The burst is skipped while
 * the game controller reports the slow-motion effect.
 */
using UnityEngine;

namespace Squars
{
    public class cameraShake : MonoBehaviour
    {

        /// <summary>
        /// Captured once in Start; StopShaking snaps back to it, so the end of a burst discards any
        /// movement made after Start.
        /// </summary>
        Vector3 originalCameraPosition;

        public bool idle_shake = false;

        private float index = 0;

        public float shakeAmount = 0.5f;

        //idle shake parameters
        public float amplitudeX = 5f;
        public float amplitudeY = 5f;
        public float omegaX = 1.0f;
        public float omegaY = 5f;

        // Use this for initialization
        void Start()
        {

            originalCameraPosition = transform.position;

        }

        public void Update()
        {

            if (idle_shake)
            {
                index += Time.deltaTime;


                float x = amplitudeX * Mathf.Cos(omegaX * index);
                // Abs keeps the vertical offset non-negative, so the camera only bobs upward. With
                // amplitudeY 5, omegaY 5 and index 0.5 this gives |5·sin 2.5| ≈ 2.99.
                float y = Mathf.Abs(amplitudeY * Mathf.Sin(omegaY * index));
            
                // Z is forced to -1 on every idle frame.
                transform.localPosition = (new Vector3(x, y, -1));

            }
        }

        public void shakeCamera()
        {
            if(GameObject.Find("GameController").GetComponent<GameController>().m_effect_active != GameController.Effect.SLOW_MO)
            {
                // Each tick adds a fresh random offset until the 0.1 s Invoke cancels the repeat.
                InvokeRepeating("boomShakeShakeTheRoom", 0f, 0.01f);
                Invoke("StopShaking", 0.1f);
            }         
        }

        void boomShakeShakeTheRoom()
        {

            // Maps Random.value in 0..1 onto -shakeAmount..+shakeAmount; with 0.5, a value of 0.8
            // gives 0.3.
            float quakeAmt = Random.value * shakeAmount * 2 - shakeAmount;
            Vector3 pp = transform.position;
            // The second argument adds quakeAmt to pp.x before Lerp runs. Lerp clamps t, so once
            // Time.time is at least 1 it returns the shifted value, and offsets build up until
            // StopShaking resets the position.
            pp.x = Mathf.Lerp(pp.x, pp.x += quakeAmt, Time.time);
            pp.y = Mathf.Lerp(pp.y, pp.y += quakeAmt, Time.time);
            transform.position = pp;

        }

        void StopShaking()
        {
            CancelInvoke("boomShakeShakeTheRoom");
            transform.position = originalCameraPosition;
        }
    }
}
