/*
 * Read-only board view: its dimensions and the cell at row y, column x.
 */
namespace GameModel
{
	public interface IGridModel
	{
		int Height { get; }
		int Width { get; }
		SerializedCell this[int y, int x] { get; }
	}
}
