/*
 * Pool of tk2d sprites that wait for a delay, glide between two points near an anchor and then
 * vanish. Initialize is a coroutine that spreads instance creation over frames and then sets
 * IsReady. SafeActivateMovement pops a descriptor and starts MoveAndHide, which shows, tweens,
 * hides and pushes it back. HideAll returns every sprite in use, and the InPool checks after each
 * wait stop MoveAndHide from handling a sprite HideAll has already returned.
 */
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.Helper
{
    public class MovingSpritePool : MonoBehaviour
    {
        public GameObject Sprite;
        public int InstanceCount;

        private ArrayStack<SpriteDescriptor> pool;
        /// <summary>
        /// Every descriptor; lets HideAll reach sprites that are out of the stack.
        /// </summary>
        private SpriteDescriptor[] all;

        public bool IsReady { get; private set; }

        public IEnumerator Initialize()
        {
            pool = new ArrayStack<SpriteDescriptor>(InstanceCount);
            all = new SpriteDescriptor[InstanceCount];

            for(int i = 0; i<InstanceCount; i++)
            {
                GameObject poolObject = (GameObject)Instantiate(Sprite);
                poolObject.hideFlags = HideFlags.HideInHierarchy;
                poolObject.SetActive(false);
                poolObject.transform.parent = transform;

                SpriteDescriptor spriteDescriptor = new SpriteDescriptor(poolObject);
                pool.Push(all[i] = spriteDescriptor);

                // Yields after instances 0, 5, 10 and so on, so creation is spread over several
                // frames.
                if(i % 5 == 0)
                    yield return null;
            }

            IsReady = true;
        }

        /// <summary>
        /// Warns when some sprites are still out, which only means something when no moves are
        /// running.
        /// </summary>
        public void CheckPoolSize()
        {
            if(pool.Count != InstanceCount)
                Debug.LogWarning(name + ": pool.Count != InstanceCount");
        }

        public void SafeActivateMovement(GameObject anchor, string spriteName, 
            Vector3 from, Vector3 to, float delay, float duration)
        {
            if(pool.Count <= 0)
            {
                Debug.LogWarning(name + ": pool.Count <= 0");
                return;
            }

            var descriptor = pool.Pop();
            descriptor.InPool = false;
            // The sprite stays inactive here; MoveAndHide activates it only after the delay.
            descriptor.Sprite.SetSprite(spriteName);

            // Both end points are fixed from the anchor's position at call time, so the sprite
            // doesn't follow the anchor if it moves later.
            Vector3 pos = anchor.transform.position;
            descriptor.GameObject.transform.localPosition = pos + from;

            StartCoroutine(MoveAndHide(descriptor, pos + to, delay, duration));
        }

        public void HideAll()
        {
            // Stops the pending moves too, so that a sprite started again is not hidden by the
            // coroutine of its earlier use.
            StopAllCoroutines();
            foreach(var descriptor in all)
            {
                if(descriptor.InPool)
                    continue;

                descriptor.GameObject.SetActive(false);
                descriptor.InPool = true;
                pool.Push(descriptor);
            }
        }

        private IEnumerator MoveAndHide(SpriteDescriptor descriptor, Vector3 toPosition, 
            float delay, float duration)
        {
            float realTime = Time.realtimeSinceStartup + delay;
            while(realTime > Time.realtimeSinceStartup)
                yield return null;

            // A sprite already back in the stack stops here without being pushed again.
            if(descriptor.InPool)
                yield break;

            descriptor.GameObject.SetActive(true);
            var tweener = TweenPosition.Begin(descriptor.GameObject, duration, toPosition);
            // The tween runs on scaled time, while the waits in this coroutine use real time.
            tweener.ignoreTimeScale = false;

            realTime = Time.realtimeSinceStartup + duration;
            while(realTime > Time.realtimeSinceStartup)
                yield return null;

            if(descriptor.InPool)
                yield break;

            // Reached only if HideAll didn't return the sprite during either wait.
            descriptor.GameObject.SetActive(false);
            descriptor.InPool = true;
            pool.Push(descriptor);
        }
    }
}
