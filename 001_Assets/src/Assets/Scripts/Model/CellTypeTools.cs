using UnityEngine;

namespace Assets.Scripts.Model
{
    /// <summary>
    /// Classifies cell types and gives each item color its tint.
    /// </summary>
    public static class CellTypeTools
    {
        /// <summary>
        /// Only the eight colored item types count as items; every other cell type returns false.
        /// </summary>
        public static bool IsItem(GameModel.CellType cellType)
        {
            switch (cellType)
            {
                case GameModel.CellType.ItemBlue:
                case GameModel.CellType.ItemGreen:
                case GameModel.CellType.ItemOrange:
                case GameModel.CellType.ItemPurple:
                case GameModel.CellType.ItemPink:
                case GameModel.CellType.ItemTurq:
                case GameModel.CellType.ItemWhite:
                case GameModel.CellType.ItemYellow:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Tint per item type, with white for any type not listed.
        /// </summary>
        public static Color GetColor(GameModel.CellType cellType)
        {
            switch (cellType)
            {
                default:
                    return Color.white;

                case GameModel.CellType.ItemYellow:
                    return new Color32(255, 255, 59, 255);
                // ItemBlue returns a reddish tint; the name and the color do not agree.
                case GameModel.CellType.ItemBlue:
                    return new Color32(255, 131, 131, 255);
                case GameModel.CellType.ItemPurple:
                    return new Color32(145, 148, 255, 255);
                case GameModel.CellType.ItemPink:
                    return new Color32(255, 53, 218, 255);
                case GameModel.CellType.ItemWhite:
                    return new Color32(240, 240, 240, 255);
                case GameModel.CellType.ItemGreen:
                    return new Color32(44, 255, 114, 255);
                case GameModel.CellType.ItemOrange:
                    return new Color32(253, 164, 66, 255);
                case GameModel.CellType.ItemTurq:
                    return new Color32(0, 200, 200, 255);
            }
        }
    }
}
