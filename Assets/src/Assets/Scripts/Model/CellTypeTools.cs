/*
 * Classifies cell types and gives each one a tint. IsItem is an extension method that is true for
 * exactly the eight colored types, and GetColor returns a Color32 tint for each of those eight and
 * white for any other type.
 */
using UnityEngine;

namespace Assets.Scripts.Model
{
    public static class CellTypeTools
    {
        /// <summary>
        /// Being an extension, it can be called as cellType.IsItem() as well as through the class
        /// name.
        /// </summary>
        public static bool IsItem(this GameModel.CellType cellType)
        {
            switch (cellType)
            {
                case GameModel.CellType.Blue:
                case GameModel.CellType.Green:
                case GameModel.CellType.Orange:
                case GameModel.CellType.Purple:
                case GameModel.CellType.Red:
                case GameModel.CellType.Cyan:
                case GameModel.CellType.White:
                case GameModel.CellType.Yellow:
                    return true;
            }
            return false;
        }

        public static Color GetColor(GameModel.CellType cellType)
        {
            switch (cellType)
            {
                // Any type outside the eight listed, including types with no sprite color, falls
                // back to white.
                default:
                    return Color.white;

                case GameModel.CellType.Yellow:
                    // Color32 converts implicitly to Color by dividing each channel by 255, so 59
                    // becomes about 0.23.
                    return new Color32(255, 255, 59, 255);
                // Blue returns a reddish tint; the name and the color do not agree.
                case GameModel.CellType.Blue:
                    return new Color32(255, 131, 131, 255);
                case GameModel.CellType.Purple:
                    return new Color32(145, 148, 255, 255);
                case GameModel.CellType.Red:
                    return new Color32(255, 53, 218, 255);
                case GameModel.CellType.White:
                    return new Color32(240, 240, 240, 255);
                case GameModel.CellType.Green:
                    return new Color32(44, 255, 114, 255);
                case GameModel.CellType.Orange:
                    return new Color32(253, 164, 66, 255);
                case GameModel.CellType.Cyan:
                    return new Color32(0, 200, 200, 255);
            }
        }
    }
}
