namespace GameModel
{
	/// <summary>
	/// Game item cell types.
	/// </summary>
	public enum CellType
	{
		// reserved zero value
		None      = 0,
		
		// current game cells
		Red       = 10,
		Orange    = 20,
		Yellow    = 30,
		Green     = 40,
		Cyan      = 50,
		Blue      = 60,
		Purple    = 70,
		White     = 80,

		HoleWood  = 1000,
		HoleIron  = 1010,
		HoleStone = 1020
	}
}
