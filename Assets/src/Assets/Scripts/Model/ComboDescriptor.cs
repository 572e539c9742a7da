/*
 * Describes a combo by its type and level, which are fixed once built, and a Position that stays
 * writable after construction.
 */
using GameModel;
using UnityEngine;

namespace Assets.Scripts.Model
{
    public struct ComboDescriptor
    {
        public readonly ComboType Type;
        public readonly int ComboLevel;

        public Vector3 Position;

        /// <summary>
        /// Leaves Position at zero, for callers that set it later or do not need it.
        /// </summary>
        public ComboDescriptor(ComboType type, int comboLevel)
        {
            Type = type;
            ComboLevel = comboLevel;
            Position = Vector3.zero;
        }

        public ComboDescriptor(ComboType type, int comboLevel, Vector3 position)
        {
            Type = type;
            ComboLevel = comboLevel;
            Position = position;
        }
    }
}
