/*
 * Abstract base for effect pools. Subclasses create their instances in the Initialize coroutine
 * and set IsReady when done, then place effects through the SafeActivate overloads and give their
 * sound through GetSound.
 */
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.Helper
{
    public abstract class BaseParticleSystemPool : MonoBehaviour
    {
        public bool IsReady { get; protected set; }

        public abstract IEnumerator Initialize();
        public abstract void CheckPoolSize();
        public abstract void SafeActivate(GameObject anchor, Vector3 localPosition);
        public abstract void SafeActivate(GameObject anchor, Vector3 localPosition, float rotationZ);
        public abstract void SafeActivate(GameObject anchor, Vector3 localPosition, Color color);
        public abstract AudioClip GetSound();
    }
}
