/*
 * Match shapes: none, horizontal or vertical lines, T, L.
 */
namespace Assets.Scripts.Model
{
    public enum ComboType
    {
        None,
        HorizontalLine,
        VerticalLine,
        T,
        L
    }
}
