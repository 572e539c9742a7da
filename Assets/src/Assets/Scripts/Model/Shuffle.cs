/*
 * Shuffles the grid's item cells in place and leaves non-item cells where they are. It first
 * copies every cell whose CellType is an item into buffer, so buffer must have room for all of
 * them. It then swaps descriptors between grid slots and exchanges the X and Y stored on their
 * ItemControllers. Finally, each item is sent to the world position of its new slot through
 * RestorePosition.
 */
using UnityEngine;

namespace Assets.Scripts.Model
{
    public static class Shuffle
    {
        public static void Do(CellDescriptor[][] cells, CellDescriptor[] buffer)
        {
            int count = 0;

            foreach (var row in cells)
            {
                foreach (var cell in row)
                {
                    if (!cell.CellType.IsItem()) continue;

                    buffer[count++] = cell;
                }
            }

            // Fisher–Yates: Random.Range with ints excludes the upper bound, so target is picked
            // from i to count-1.
            for (var i = 0; i < count; i++)
            {
                var target = Random.Range(i, count);

                if (i == target) continue;

                // Coordinates come from the ItemControllers, not the buffer index, because earlier
                // swaps may already have moved these cells. The buffer itself is never reordered.
                var leftItem = buffer[i].ItemController;
                int leftY = leftItem.Y;
                int leftX = leftItem.X;
                var rightItem = buffer[target].ItemController;
                int rightY = rightItem.Y;
                int rightX = rightItem.X;

                var leftDescriptor = cells[leftY][leftX];
                cells[leftY][leftX] = cells[rightY][rightX];
                cells[rightY][rightX] = leftDescriptor;

                // Keeps each controller's X/Y in step with the slot its descriptor now occupies.
                leftItem.X = rightX;
                leftItem.Y = rightY;
                rightItem.X = leftX;
                rightItem.Y = leftY;
            }

            // Runs only after all the swaps, so each item moves once, to its final slot. The
            // second argument, 20, is passed through as is.
            for (var i = 0; i < count; i++)
            {
                var item = buffer[i].ItemController;

                item.RestorePosition(GridModel.GetPosition(item.X, item.Y), 20);
            }
        }
    }
}
