/*
 * Caches, for a pooled label object, the text mesh and sprite found on it or its children and the
 * two tween components on the object itself. InPool starts true because SpriteLabelPool pushes
 * each new descriptor straight onto its stack.
 */
using UnityEngine;

namespace Assets.Scripts.Helper
{
	public class SpriteLabelDescriptor
	{
		public readonly tk2dTextMesh TextMesh;
		public readonly tk2dSprite Sprite;
		public readonly GameObject GameObject;
		public readonly TweenScale TweenScale;
		public readonly TweenPosition TweenPosition;
		public bool InPool;

		public SpriteLabelDescriptor(GameObject gameObject)
		{
			GameObject = gameObject;
			TextMesh = gameObject.GetComponentInChildren<tk2dTextMesh>();
			Sprite = gameObject.GetComponentInChildren<tk2dSprite>();
			TweenScale = gameObject.GetComponent<TweenScale>();
			TweenPosition = gameObject.GetComponent<TweenPosition>();
			InPool = true;
		}
	}
}
