/*
 * Places a particle effect beside an anchor and restarts each ParticleSystem listed in Systems
 * from time zero at PlaybackSpeed. Reset gives the inspector defaults when the component is added.
 */
using UnityEngine;

namespace Assets.Scripts.Helper
{
    [RequireComponent(typeof(ParticleSystem))]
    public class ParticleSystemController : MonoBehaviour
    {
        public float PlaybackSpeed;
        public float Duration;
        public ParticleSystem[] Systems;

        private void Reset()
        {
            PlaybackSpeed = 1;
            Duration = 0;
            Systems = new ParticleSystem[0];
        }

        public void Activate(GameObject anchor, Vector3 localPosition)
        {
            // The anchor's world position plus localPosition is set relative to this object's
            // parent.
            transform.localPosition = localPosition + anchor.transform.position;
            gameObject.SetActive(true);

            foreach(var system in Systems)
            {
                system.time = 0;
                system.playbackSpeed = PlaybackSpeed;
                // Passing false plays only this system and not its children, so every system that
                // should play must be listed in Systems.
                system.Play(false);
            }
        }
    }
}
