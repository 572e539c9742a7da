/*
 * Booster kinds a player can own or activate, numbered in steps of 100.
 */
namespace GameModel
{
	public enum BoosterType
	{
		None       = 0,
		Shuffle    = 100,
		Moves      = 200,
		RemoveItem = 300,
		Hypercolor = 400,
		Horizontal = 500,
		Vertical   = 600,
		BothLines  = 700,
	}
}
