/*
 * Pairs a pooled label GameObject with its tk2dTextMesh, looked up once here, and an InPool flag
 * that LabelPool keeps true while the object sits in its stack.
 */
using UnityEngine;

namespace Assets.Scripts.Helper
{
    public class LabelDescriptor
    {
        public readonly tk2dTextMesh TextMesh;
        public readonly GameObject GameObject;
        public bool InPool;

        public LabelDescriptor(GameObject gameObject)
        {
            GameObject = gameObject;
            TextMesh = gameObject.GetComponent<tk2dTextMesh>();
            InPool = true;
        }
    }
}
