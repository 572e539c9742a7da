/*
 * Pairs a pooled object with its cached sprite component and an InPool flag, which starts true.
 */
using UnityEngine;

namespace Assets.Scripts.Helper
{
	public class SpriteDescriptor
	{
		public readonly tk2dSprite Sprite;
		public readonly GameObject GameObject;
		public bool InPool;

		public SpriteDescriptor(GameObject gameObject)
		{
			Sprite = gameObject.GetComponent<tk2dSprite>();
			GameObject = gameObject;
			InPool = true;
		}
	}
}
