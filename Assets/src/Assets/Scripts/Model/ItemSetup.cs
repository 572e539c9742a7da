/*
 * Holds the style-specific entries for items, blocks and effects. Each Find method scans its array
 * in order and returns the first entry matching the given style (and cell or effect type), or null
 * when none does.
 */
using UnityEngine;

namespace Assets.Scripts.Model
{
	public class ItemSetup : MonoBehaviour
	{
		public GameStyleItem[] Items;
		public GameStyleItem[] Blocks;
		public GameStyleItem[] Effects;


		public GameStyleItem FindItem(GameModel.GameStyle gameStyle, GameModel.CellType cellType)
		{
			foreach (GameStyleItem gameStyleItem in Items)
			{
				if (gameStyleItem.GameStyle == gameStyle && gameStyleItem.CellType == cellType)
				{
					return gameStyleItem;
				}
			}
			return null;
		}

		/// <summary>
		/// Blocks are matched on style alone.
		/// </summary>
		public GameStyleItem FindBlock(GameModel.GameStyle gameStyle)
		{
			foreach (GameStyleItem gameStyleItem in Blocks)
			{
				if (gameStyleItem.GameStyle == gameStyle)
				{
					return gameStyleItem;
				}
			}
			return null;
		}

		public GameStyleItem FindEffect(GameModel.GameStyle gameStyle, GameModel.EffectType effectType)
		{
			foreach (GameStyleItem gameStyleItem in Effects)
			{
				if (gameStyleItem.GameStyle == gameStyle && gameStyleItem.EffectType == effectType)
				{
					return gameStyleItem;
				}
			}
			return null;
		}

	}
}
