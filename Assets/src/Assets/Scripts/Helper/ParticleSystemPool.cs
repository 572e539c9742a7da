/*
 * Keeps a fixed set of particle effect instances on a stack so that effects play without being
 * instantiated at play time. Initialize runs as a coroutine, fills the stack and sets IsReady, and
 * it must run before any SafeActivate because the stack is created there. Each SafeActivate pops
 * an instance, activates it at the anchor and starts DestroyToPool. DestroyToPool waits the
 * controller's Duration in real time, clears and stops its systems, hides the instance and pushes
 * it back.
 */
using System.Collections;
using GameModel;
using UnityEngine;

namespace Assets.Scripts.Helper
{
	public class ParticleSystemPool : BaseParticleSystemPool
	{
		public GameStyle GameStyle;
		public GameObject Effect;
		public int InstanceCount;
		public AudioClip Sound;

		private ArrayStack<ParticleSystemController> pool;

		public override IEnumerator Initialize()
		{
			pool = new ArrayStack<ParticleSystemController>(InstanceCount);

			for (int i = 0; i < InstanceCount; i++) {
				var poolObject = (GameObject)Instantiate(Effect);
				poolObject.transform.localRotation = Effect.transform.localRotation;
				poolObject.hideFlags = HideFlags.HideInHierarchy;
				poolObject.SetActive(false);
				poolObject.transform.parent = transform;
				pool.Push(poolObject.GetComponent<ParticleSystemController>());

				// Yields a frame after instances 0, 5, 10 and so on, which splits creation over
				// frames; 12 instances give three pauses.
				if (i % 5 == 0) {
					yield return null;
				}
			}

			IsReady = true;
		}

		public override void SafeActivate(GameObject anchor, Vector3 localPosition)
		{
			// An empty pool drops the request with a warning; the pool never grows.
			if (pool.Count <= 0) {
				Debug.LogWarning(name + ": pool.Count <= 0");
				return;
			}

			ParticleSystemController item = pool.Pop();
			item.Activate(anchor, localPosition);
			StartCoroutine(DestroyToPool(item));
		}

		public override void SafeActivate(GameObject anchor, Vector3 localPosition, float rotationZ)
		{
		}

		public override void SafeActivate(GameObject anchor, Vector3 localPosition, Color color)
		{
			if (pool.Count <= 0) {
				Debug.LogWarning(name + ": pool.Count <= 0");
				return;
			}

			ParticleSystemController item = pool.Pop();
			foreach (var system in item.Systems) {
				system.startColor = color;
			}

			item.Activate(anchor, localPosition);
			StartCoroutine(DestroyToPool(item));
		}

		public override AudioClip GetSound()
		{
			return Sound;
		}

		public override void CheckPoolSize()
		{
			// Differs only while instances are still out playing, since each one popped is pushed
			// back after its Duration.
			if (pool.Count != InstanceCount) {
				Debug.LogWarning(name + ": pool.Count != InstanceCount");
			}
		}

		private IEnumerator DestroyToPool(ParticleSystemController controller)
		{
			float realTime = Time.realtimeSinceStartup + controller.Duration;

			while (realTime > Time.realtimeSinceStartup) {
				yield return null;
			}

			foreach (var system in controller.Systems) {
				system.Clear();
				system.Stop(false);
			}

			controller.gameObject.SetActive(false);
			pool.Push(controller);
		}
	}
}
