/*
 * Pre-creates InstanceCount floating labels under this object and hands them out from a stack.
 * Each Show pops one, places it, sets its text and sprite, starts one tween and schedules
 * DestroyToPool to return it after tweenTime seconds of real time. The all array lets HideAll
 * reach labels that are currently out of the pool. Initialize must run before any Show or HideAll,
 * because both the stack and the array are created there.
 */
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.Helper
{
	public class SpriteLabelPool : MonoBehaviour
	{
		public GameObject SpriteLabelObject;
		public int InstanceCount;

		private ArrayStack<SpriteLabelDescriptor> pool;
		/// <summary>
		/// Holds every instance, whether in the pool or showing, indexed by creation order.
		/// </summary>
		private SpriteLabelDescriptor[] all;

		public void Initialize()
		{
			pool = new ArrayStack<SpriteLabelDescriptor>(InstanceCount);
			all = new SpriteLabelDescriptor[InstanceCount];

			for (int i = 0; i < InstanceCount; i++) {
				var poolObject = (GameObject)Instantiate(SpriteLabelObject);
				poolObject.hideFlags = HideFlags.HideInHierarchy;
				poolObject.transform.parent = transform;
				pool.Push(all[i] = new SpriteLabelDescriptor(poolObject));
				poolObject.SetActive(false);
			}
		}

		public void Show(GameObject anchor, Vector3 localPosition, string text, string sprite, float scaleFrom,
						 float scaleTo, float tweenTime, TextAnchor textAnchor)
		{
			// An empty pool drops the label silently.
			if (pool.Count == 0) {
				return;
			}

			SpriteLabelDescriptor descriptor = pool.Pop();
			descriptor.InPool = false;
			descriptor.GameObject.SetActive(true);
			// The anchor's world position plus the offset is written to localPosition, so the
			// label lands on that world point only while this object sits at the origin unscaled.
			descriptor.GameObject.transform.localPosition = localPosition + anchor.transform.position;
			descriptor.GameObject.transform.localScale = new Vector3(scaleFrom, scaleFrom, 1f);
			descriptor.TextMesh.anchor = textAnchor;
			descriptor.TextMesh.text = text;
			descriptor.TextMesh.LineSpacing = 0;
			descriptor.Sprite.SetSprite(sprite);

			// The tween starts from the scale just set; with PingPong over half the time,
			// scaleFrom to scaleTo and back spans tweenTime, when DestroyToPool hides the label.
			TweenScale tweener = TweenScale.Begin(descriptor.GameObject, tweenTime / 2f, new Vector3(scaleTo, scaleTo, 1f));
			tweener.style = UITweener.Style.PingPong;
			// Turns off the position tween left from an earlier use of this label, so it does not
			// keep moving it.
			descriptor.TweenPosition.enabled = false;

			StartCoroutine(DestroyToPool(descriptor, tweenTime));
		}

		public void Show(GameObject anchor, string text, string sprite, Vector3 localFrom, Vector3 localTo, float scale,
						 float tweenTime, TextAnchor textAnchor)
		{
			if (pool.Count == 0) {
				return;
			}

			SpriteLabelDescriptor descriptor = pool.Pop();
			descriptor.InPool = false;
			descriptor.GameObject.SetActive(true);
			descriptor.GameObject.transform.localPosition = localFrom + anchor.transform.position;
			descriptor.GameObject.transform.localScale = new Vector3(scale, scale, 1f);
			descriptor.TextMesh.anchor = textAnchor;
			descriptor.TextMesh.text = text;
			descriptor.TextMesh.LineSpacing = 0;
			descriptor.Sprite.SetSprite(sprite);

			// The target is anchored to world space in the same way as the start point.
			TweenPosition tweener = TweenPosition.Begin(descriptor.GameObject, tweenTime, localTo + anchor.transform.position);
			tweener.style = UITweener.Style.Once;
			// Turns off the scale tween left from an earlier use, so the label keeps the fixed
			// scale set above.
			descriptor.TweenScale.enabled = false;

			StartCoroutine(DestroyToPool(descriptor, tweenTime));
		}

		public void ShowScore(GameObject anchor, Vector3 localPosition, int score)
		{
			// Peak scale is 1 plus 0.075 per point, capped at 2: a score of 10 gives 1.75, and any
			// score from 14 upward gives 2.
			Show(anchor, localPosition, StringPool.GetScoreNumber(score), "Coins", 0.5f, Mathf.Min(2f, 1f + 0.001f * score * 75f), 1.5f, TextAnchor.MiddleRight);
		}

		private IEnumerator DestroyToPool(SpriteLabelDescriptor descriptor, float time)
		{
			// Real time is used so that a changed time scale does not delay the label's return.
			float realTime = Time.realtimeSinceStartup + time;

			while (realTime > Time.realtimeSinceStartup) {
				yield return null;
			}

			// A label already back in the pool is not pushed again, which would put it in the pool
			// twice.
			if (descriptor.InPool) {
				yield break;
			}

			descriptor.GameObject.SetActive(false);
			descriptor.InPool = true;
			pool.Push(descriptor);
		}

		/// <summary>
		/// Returns every label still showing and stops their pending coroutines, so that a label
		/// shown again is not hidden by the coroutine of its earlier use.
		/// </summary>
		public void HideAll()
		{
			StopAllCoroutines();
			foreach (SpriteLabelDescriptor descriptor in all) {
				if (descriptor.InPool) {
					continue;
				}

				descriptor.GameObject.SetActive(false);
				descriptor.InPool = true;
				pool.Push(descriptor);
			}
		}
	}
}
