/*
 * References to the sprites and texts that make up one level button.
 */
using UnityEngine;

namespace Assets.Scripts.Model
{
	public class LevelButton : MonoBehaviour
	{
		public tk2dSprite SpriteBackground;
		public tk2dTextMesh TextLevel;
		public tk2dSprite SpriteGold;
		public tk2dTextMesh TextGold;
	}
}
