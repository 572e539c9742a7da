/*
 * Game style choices, numbered in steps of 100 with None as zero.
 */
namespace GameModel
{
	public enum GameStyle
	{
		None				= 0,
        Fruits				= 100,
        Vegetables			= 200,
        BuildingResources	= 300,
		Bugs				= 400,
	}
}
