/*
 * Holds scene references for the play screen: the item and block prefabs, per-style settings, the
 * playfield root, and the swap, score, progress, time, resource, hint and selection widgets. It
 * has no behaviour of its own.
 */
using UnityEngine;

namespace Assets.Scripts.Model
{
	public class LevelModel: MonoBehaviour
	{
		public GameObject ItemPrefab;
		public GameStyleSpecific[] GameStyles;

		public GameObject PlayFieldRoot;
		
		public UILabel LabelSwapLimit;

		public GameObject ButtonPause;
		public UILabel LabelScore;
		
		public GameObject ProgressBarRoot;
		public GameObject ProgressBarBackground;
		public UISprite LevelProgress;
		public UISprite TimeProgress;
		public UILabel LabelTime;

		public tk2dSprite SpriteFirstResource;
		public tk2dTextMesh TextFirstResource;

		public tk2dSprite SpriteSecondResource;
		public tk2dTextMesh TextSecondResource;

		public GameObject SpriteHint;
		public GameObject SpriteSelection;
		
		public GameObject BlockPrefab;
		
		private void Start()
		{
		}
	}
}
