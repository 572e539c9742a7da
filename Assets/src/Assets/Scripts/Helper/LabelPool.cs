/*
 * Pool of tk2d text labels that appear at a point, pulse in scale and vanish. Initialize creates
 * every instance at once and must run before ShowMessage. Each shown label is returned by a
 * DestroyToPool coroutine after its tween time, or by HideAll together with every other label in
 * use. The all array holds every descriptor so HideAll can find the ones in use, and InPool keeps
 * a label from being pushed twice when both paths return it.
 */
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.Helper
{
    public class LabelPool : MonoBehaviour
    {
        public GameObject LabelObject;
        public int InstanceCount;

        private ArrayStack<LabelDescriptor> pool;
        /// <summary>
        /// Every descriptor, in use or not; the stack alone can't reach labels that are out.
        /// </summary>
        private LabelDescriptor[] all;

        public void Initialize()
        {
            pool = new ArrayStack<LabelDescriptor>(InstanceCount);
            all = new LabelDescriptor[InstanceCount];

            for(int i = 0; i<InstanceCount; i++)
            {
                GameObject poolObject = (GameObject)Instantiate(LabelObject);
                poolObject.SetActive(false);
                poolObject.hideFlags = HideFlags.HideInHierarchy;
                poolObject.transform.parent = transform;

                pool.Push(all[i] = new LabelDescriptor(poolObject));
            }
        }

        public void ShowMessage(GameObject anchor, Vector3 localPosition, string text, 
            float scaleFrom, float scaleTo, float tweenTime, TextAnchor textAnchor)
        {
            // An empty pool drops the message without a warning.
            if(pool.Count == 0)
                return;

            var descriptor = pool.Pop();
            descriptor.InPool = false;
            descriptor.GameObject.SetActive(true);

            var mesh = descriptor.TextMesh;
            mesh.anchor = textAnchor;
            mesh.transform.localPosition = localPosition + anchor.transform.position;
            mesh.transform.localScale = new Vector3(scaleFrom, scaleFrom, 1);
            mesh.text = text;
            mesh.LineSpacing = 0;

            // PingPong over half the tween time grows the label from scaleFrom to scaleTo and
            // shrinks it back; DestroyToPool hides it after the full tweenTime, so one
            // out-and-back is seen.
            var tweener = TweenScale.Begin(descriptor.GameObject, tweenTime / 2, new Vector3(scaleTo, scaleTo, 1));
            tweener.style = UITweener.Style.PingPong;

            StartCoroutine(DestroyToPool(descriptor, tweenTime));
        }

        public void ShowScore(GameObject anchor, Vector3 localPosition, int score)
        {
            // Scores pulse from 0.5 up to 1 + score/1000, capped at 2, over 1.5 s; 500 peaks at
            // 1.5, and 1000 or more at 2.
            ShowMessage(anchor, localPosition, StringPool.GetScoreNumber(score), 0.5f, Mathf.Min(2, 1 + 0.001f * score), 1.5f, TextAnchor.MiddleCenter);
        }

        private IEnumerator DestroyToPool(LabelDescriptor descriptor, float time)
        {
            // Real time is used, so a label's lifetime ignores Time.timeScale.
            float realTime = Time.realtimeSinceStartup + time;
            while(realTime > Time.realtimeSinceStartup)
                yield return null;

            // A label already back in the stack is not pushed again, which would put a duplicate in
            // it.
            if(descriptor.InPool)
                yield break;

            descriptor.GameObject.SetActive(false);
            descriptor.InPool = true;
            pool.Push(descriptor);
        }

        /// <summary>
        /// Returns every label in use at once and stops their pending coroutines, so that a label
        /// shown again is not hidden by the coroutine of its earlier use.
        /// </summary>
        public void HideAll()
        {
            StopAllCoroutines();
            foreach(var poolObject in all)
            {
                if(poolObject.InPool)
                    continue;

                poolObject.GameObject.SetActive(false);
                poolObject.InPool = true;
                pool.Push(poolObject);
            }
        }
    }
}
