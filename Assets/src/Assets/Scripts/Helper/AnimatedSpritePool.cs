/*
 * Pool of pre-made tk2d animated sprites that play once at a requested spot and then return
 * themselves. Initialize creates the stack, so it must finish (IsReady true) before any
 * SafeActivate call. Each activation pops an animator, places and plays it, and starts
 * DestroyToPool, which pushes it back after one run of its current clip. CheckPoolSize, called
 * when no effects are running, reports instances that never came back.
 */
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.Helper
{
    public class AnimatedSpritePool : BaseParticleSystemPool
    {
        public GameObject Sprite;
        public int InstanceCount;
        public float Rotation;
        public AudioClip Sound;

        private ArrayStack<tk2dSpriteAnimator> pool;

        public override IEnumerator Initialize()
        {
            pool = new ArrayStack<tk2dSpriteAnimator>(InstanceCount);
            for(int i = 0; i<InstanceCount; i++)
            {
                var poolObject = (GameObject)Instantiate(Sprite);
                poolObject.transform.localRotation = Quaternion.Euler(0, 0, Rotation);
                poolObject.hideFlags = HideFlags.HideInHierarchy;
                poolObject.SetActive(false);
                poolObject.transform.parent = transform;
                pool.Push(poolObject.GetComponent<tk2dSpriteAnimator>());

                // Yields after instances 0, 5, 10 and so on, spreading creation over frames; 12
                // instances take three yields.
                if(i % 5 == 0)
                    yield return null;
            }

            IsReady = true;
        }

        public override void CheckPoolSize()
        {
            if(pool.Count != InstanceCount)
                Debug.LogWarning(name + ": pool.Count != InstanceCount");
        }

        public override void SafeActivate(GameObject anchor, Vector3 localPosition)
        {
            // Uses the inspector Rotation as the default angle.
            SafeActivate(anchor, localPosition, Rotation);
        }

        public override void SafeActivate(GameObject anchor, Vector3 localPosition, float rotationZ)
        {
            if(pool.Count <= 0)
            {
                Debug.LogWarning(name + ": pool.Count <= 0");
                return;
            }

            var sprite = pool.Pop();
            sprite.transform.localRotation = Quaternion.Euler(0, 0, rotationZ);
            // The anchor's world position plus localPosition is set as a position relative to this
            // pool's transform, which every instance is parented to.
            sprite.transform.localPosition = localPosition + anchor.transform.position;
            sprite.gameObject.SetActive(true);
            sprite.Play();

            StartCoroutine(DestroyToPool(sprite));
        }

        /// <summary>
        /// Unlike the rotation overload, this keeps whatever rotation the instance had from its
        /// last use, and the tint stays on the sprite after it returns.
        /// </summary>
        public override void SafeActivate(GameObject anchor, Vector3 localPosition, Color color)
        {
            if(pool.Count <= 0)
            {
                Debug.LogWarning(name + ": pool.Count <= 0");
                return;
            }

            var sprite = pool.Pop();
            sprite.transform.localPosition = localPosition + anchor.transform.position;
            sprite.Sprite.color = color;
            sprite.gameObject.SetActive(true);
            sprite.Play();

            StartCoroutine(DestroyToPool(sprite));
        }

        public override AudioClip GetSound()
        {
            return Sound;
        }

        private IEnumerator DestroyToPool(tk2dSpriteAnimator animator)
        {
            // One run of the clip lasts frames/fps seconds, so 12 frames at 24 fps gives 0.5 s;
            // real time is used, so Time.timeScale doesn't stretch the wait.
            float realTime = Time.realtimeSinceStartup + (animator.CurrentClip.frames.Length / animator.CurrentClip.fps);

            while(realTime > Time.realtimeSinceStartup)
                yield return null;

            animator.Stop();
            animator.gameObject.SetActive(false);
            pool.Push(animator);
        }
    }
}
