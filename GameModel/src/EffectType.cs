namespace GameModel
{
	/// <summary>
	/// Effect type can be stored in cell to describe power-up effect.
	/// </summary>
	/// Zero value is reserved.
	public enum EffectType
	{
		// reserved zero value
		None       = 0,
		
		// one line
		NineCells  = 1,		// 1
		Horizontal = 2,		// 1 << 1
		Random     = 7,		// 1 | 1 << 1 | 1 << 2
		Vertical   = 8,		// 1 << 3
		BothLines  = 10,	// 1 << 1 | 1 << 3
		
		// strongest
		HyperColor = 100,
	}
}
