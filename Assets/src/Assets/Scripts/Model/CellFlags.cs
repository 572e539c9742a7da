using System;

namespace Assets.Scripts.Model
{
    /// <summary>
    /// Flags of current cell type
    /// One cell can have more then one flag
    /// </summary>
    [Flags]
    public enum CellFlags : int
    {
        /// <summary>
        /// Each value is its own bit, so flags combine with bitwise OR.
        /// </summary>
        None = 0,
        Destroy = 1,
        Swapped = 2,
        Blocked = 4,
        MarkedByEffect = 8
    }
}
