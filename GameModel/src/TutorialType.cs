/*
 * Tutorials a player can complete, tracked in PlayerModel.CompletedTutorials; values step by 100
 * and skip 300.
 */
namespace GameModel
{
	public enum TutorialType
	{
		None              = 0,
		Swap              = 100,
		PowerUp           = 200,
		Hyperstar         = 400,
		BoosterRemove     = 500,
		BoosterShuffle    = 600,
		BoosterMoves      = 700,
		Shop              = 800,
		Block             = 900,
		Collect           = 1000,
		PreGameBoosters   = 1100,
		Welcome           = 1200,
	}
}
