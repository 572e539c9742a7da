/*
 * Lists the seven booster types a player can hold. It maps the four line and color boosters to the
 * cell effect they apply.
 */
namespace GameModel
{
	public static class BoosterTools
	{
		public static BoosterType[] All = new BoosterType[]{
			BoosterType.Shuffle, BoosterType.Moves, BoosterType.RemoveItem, BoosterType.Hypercolor,
			BoosterType.Horizontal, BoosterType.Vertical, BoosterType.BothLines
		};
		public static EffectType GetEffect(BoosterType boosterType)
		{
			switch (boosterType)
			{
				case BoosterType.Hypercolor: return EffectType.HyperColor;
				case BoosterType.Horizontal: return EffectType.Horizontal;
				case BoosterType.Vertical: return EffectType.Vertical;
				case BoosterType.BothLines: return EffectType.BothLines;
			}
			// Shuffle, Moves, RemoveItem and None have no cell effect.
			return EffectType.None;
		}
	}
}
