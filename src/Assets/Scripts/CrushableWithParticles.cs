/*
 * Implements crushing by spawning a particle effect at this object's position, scheduling that
 * effect's removal after its system's duration, starting it, and then destroying this object.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class CrushableWithParticles : MonoBehaviour, ICrushable
    {
        [SerializeField]
        private GameObject crushParticlesPrefab;

        public void Crush(GameObject crusher)
        {
            GameObject p = Instantiate(crushParticlesPrefab, transform.position, Quaternion.identity);
            ParticleSystem ps = p.GetComponent<ParticleSystem>();
            // The effect has its own destroy timer, so it keeps playing after the crushed object
            // is gone.
            Destroy(p, ps.duration);
            ps.Play();

            Destroy(this.gameObject);
        }
    }
}
