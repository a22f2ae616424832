/*
 * Each time the object is enabled, plays one of two footstep sounds, chosen at random.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class WalkingAudioAnimationHelper : MonoBehaviour
    {
        public AudioSource stepLeft;
        public AudioSource stepRight;
        public void OnEnable()
        {
            // Integer Random.Range excludes its upper bound, so it yields 1 to 99; 49 of those
            // values pick the left step.
            if (Random.Range(1, 100) < 50) stepLeft.Play(); else stepRight.Play();
        }
    }
}
